/*
 * Runs a one-time butterfly scene when the object named Player first enters the trigger: a sting
 * sound plays and the camera turns to the character's high target. After 3.2 seconds, each
 * particle cloud in butterflies stops looping, thins its emission to zero and speeds up along its
 * paired ParticleSurfCurve. At 6.8 seconds the camera goes back to following and the tree light is
 * turned off.
 */
using UnityEngine;
using System.Collections;

public class ButterFlyController : MonoBehaviourHelper {

    public ParticleSystem[] butterflies;
    public ParticleSurfCurve[] vels;
    bool activated = false;

	void Start () 
    {
        SoundSting = GetComponent<AudioSource>();
        // The tree's own source (first in the list) is the sting; the butterflies' one is below it.
        SoundFX = GetComponentsInChildren<AudioSource>()[1];
	}
    
    AudioSource SoundSting;

    public PulseLight TreeLight;
    AudioSource SoundFX;
    void OnTriggerEnter(Collider other)
    {
        if (activated)
            return;

        if (other.name == "Player")
        {
            // Never cleared, so the sequence plays only once per object.
            activated = true;
            if (!SoundSting.isPlaying)
                SoundSting.Play();
            Invoke("StartButterflies", 3.2f);

            GlobalCamera.LookAtObject(GlobalGameCharacter.HighCameraTarget, 1.2f);
            Invoke("DeActivateCamera", 6.8f);
        }
    }
    void DeActivateCamera()
    {
        GlobalCamera.ResetCameraFollow();
        TreeLight.DeActivate();
    }

    void FltVel(ParticleSurfCurve vel)
    {
        float val = Random.Range(1f, 1.6f);
        float damp = Random.Range(0.3f, 1f);
        StartCoroutine(FlyButterfly(damp, vel, val));
        
    }
    /// <summary>
    /// vels must have at least as many entries as butterflies. Each cloud starts 0.08 seconds after
    /// the previous one, so the fourth waits 0.24 seconds.
    /// </summary>
    public void StartButterflies()
    {
        for (int i = 0; i < butterflies.Length; i++)
        {
            StartCoroutine(WaitAndFly(i * 0.08f, butterflies[i], vels[i]));
        }
        if (!SoundFX.isPlaying)
            SoundFX.Play();
    }
    IEnumerator WaitAndFly(float waitTime, ParticleSystem cloud,ParticleSurfCurve vel)
    {
        yield return new WaitForSeconds(waitTime);
        var main = cloud.main;
        main.loop = false;
        var emit = cloud.emission;
        // Emission fades out over 1/val seconds, here about 1.7 to 3.3 seconds.
        var val = Random.Range(0.3f, 0.6f);
        StartCoroutine(EmitLessGradually(val, emit));
        var module = cloud.textureSheetAnimation;
        module.cycleCount = 100;
      
        val = Random.Range(1f, 1.6f);
        var damp = Random.Range(0.3f,1.0f);
        StartCoroutine(FlyButterfly(damp,vel,val));
        
    }

    /// <summary>
    /// Lerp clamps, so the last step before the loop ends sets CurveVelMulti exactly to value.
    /// </summary>
    IEnumerator FlyButterfly(float damping, ParticleSurfCurve comp, float value)
    {
        float i = 0.0f;
        float endTime = 1.0f;

        while (i < endTime)
        {
            i += Time.deltaTime * damping;
            comp.CurveVelMulti = Mathf.Lerp(0f, value,i);
            yield return null;
        }
    }
    /// <summary>
    /// The emission module is a handle on the particle system, so writing rateOverTime through this
    /// copy changes the live system.
    /// </summary>
    IEnumerator EmitLessGradually(float damping, ParticleSystem.EmissionModule emit)
    {
        float i = 0.0f;
        float endTime = 1.0f;
        var startcount = emit.rateOverTime.constant;

        while (i < endTime)
        {
            i += Time.deltaTime * damping;
            emit.rateOverTime = Mathf.Lerp(startcount, 0f, i);
            yield return null;
        }
    }
}
