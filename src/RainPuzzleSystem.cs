/*
 * Runs the storm of the rain-door puzzle, which PuzzleHelper switches on and off. While IsRaining
 * is true, Update fires lightning every DurationLightning seconds and a distant blast sound
 * DurationSoundFX seconds after each strike. A strike emits the storm sky, blows wind through the
 * rain, fog and ground water, and triggers the character's WindPush animation. 0.24 s later it
 * shakes the camera, pushes the character, slams the doors shut one after another and plays
 * thunder. Closing clears each door's IsOpen, so the door sequence must be done again.
 */
using UnityEngine;
using System.Collections;

public class RainPuzzleSystem : MonoBehaviourHelper
{
    [Space(10)]
    public DoorRain[] doors;
    [Space(10)]
    public Animator[] LightAnims;
    [Space(10)]
    public ParticleSystem[] Rains; //rain array for wind push
    public ParticleSystem StormSky;
    public ParticleSystem Fog;
    public ParticleSystem GroundWater;
    [Space(10)]
    public ParticleSystem[] Effects;

    public AudioSource SFXThunder;
    public AudioSource SFXDistbomb;
    public AudioSource SFXRaining;
    public AudioSource SFXDoorShatters;

    public EventGround GroundOwner;

    [Space(10)]
    public float DurationLightning = 15.0f;
    public float DurationSoundFX = 3.0f;
    bool LightningSoundReady = true;
    [HideInInspector]
    public bool IsRaining;

    private float elapsed = 0.0f;
    private float elapsedSoundFX = 0.0f;

    Animator GlobalLightAnim;
    Animator CharacterAnim;
    Rigidbody CharacterRigidBody;

    /// <summary>
    /// GlobalLight needs an Animator, and GlobalGameCharacter needs an Animator and a Rigidbody,
    /// before this runs.
    /// </summary>
    void Start()
    {
        GlobalLightAnim = GlobalLight.GetComponent<Animator>();
        CharacterAnim = GlobalGameCharacter.GetComponent<Animator>();
        CharacterRigidBody = GlobalGameCharacter.GetComponent<Rigidbody>();
    }

    void Update()
    {
        // elapsed grows even while dry, so a strike can fire on the first raining frame. Example
        // with zeroed counters and rain on: blast at 3 s, strike at 15 s, blast again at 18 s,
        // because elapsedSoundFX only counts while LightningSoundReady is set.
        elapsed += Time.deltaTime;
        if (elapsed > DurationLightning && IsRaining)
        {
            elapsed = 0.0f;
            ShootLightning();
            LightningSoundReady = true;
        }
        if (LightningSoundReady)
        {
            elapsedSoundFX += Time.deltaTime;
        }
        if (elapsedSoundFX > DurationSoundFX && IsRaining)
        {
            elapsedSoundFX = 0.0f;
            SFXDistbomb.Play();
            LightningSoundReady = false;
        }
    }

    public void TurnOffRainSounds()
    {
        SFXDistbomb.Stop();
        SFXThunder.Stop();
        SFXRaining.Stop();
        SFXDoorShatters.Stop();
    }

    void ActivateParticles()
    {
        foreach (var p in Effects)
        {
            p.Play();
        }
    }

    void DeactivateParticles()
    {
        foreach (var p in Effects)
        {
            p.Stop();
        }
    }


    public void StartDarken()
    {
        GlobalLightAnim.SetBool("Raining", true);
    }

    public void StopDarken()
    {
        GlobalLightAnim.SetBool("Raining", false);
    }



    public void StartRaining()
    {
        ActivateParticles();
        IsRaining = true;
    }

    public void StopRaining()
    {
        DeactivateParticles();
        IsRaining = false;
    }

    /// <summary>
    /// Closes one door after waitTime with the WindPush trigger. Clearing IsOpen makes the sequence
    /// check fail for later doors.
    /// </summary>
    IEnumerator DelayedAction(DoorRain raindoor, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        raindoor.Anim.SetTrigger("WindPush");
        raindoor.Anim.SetBool("Open", false);
        raindoor.IsOpen = false;

    }

    /// <summary>
    /// Plays the clip only if it is still raining once waitTime has passed.
    /// </summary>
    IEnumerator DelayedSoundPlay(AudioSource audio, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (IsRaining)
        {
            audio.Play();
        }

    }

    void CloseAllDoorsWithWind()
    {
        // Door i closes after 0.05 * i seconds, so the doors slam in array order.
        float delay = 0.0f;
        foreach (var door in this.doors)
        {
            StartCoroutine(DelayedAction(door, delay));
            delay += 0.05f;
        }
    }

    void ShootLightning()
    {
        // The shake, force, door closing and thunder follow the flash by 0.24 s through
        // ShootShakeCamera.
        Invoke("ShootShakeCamera", 0.24f);
        StormSky.Emit(1);
        foreach (var rain in this.Rains)
        {
            StartCoroutine(BlowWindToRain(rain, 2.0f, 16.0f));
        }
        StartCoroutine(BlowWindToStaticFX(Fog, 2.0f, -12.0f));
        StartCoroutine(BlowWindToStaticFX(GroundWater, 1.2f, -6.0f));

        CharacterAnim.SetTrigger("WindPush");

        foreach (var a in LightAnims)
        {
            a.SetTrigger("ShootLightning");
        }

        GlobalLightAnim.SetTrigger("ShootLightning");

    }

    void ShootShakeCamera()
    {
        StartCoroutine(ShakeCamera(0.4f, 0.56f));
        // One AddForce call along -Z with the default force mode.
        CharacterRigidBody.AddForce(new Vector3(0.0f, 0.0f, -900.0f));
        CloseAllDoorsWithWind();
        SFXDoorShatters.Play();
        SFXThunder.Play();
    }
    /// <summary>
    /// Moves the camera only in x and y around its start position. The damper stays 1 for the first
    /// 75% and then falls to 0; at 87.5% it is 0.5 (1 - (3.5 - 3)). On the last frame the damper is
    /// 0, so the camera ends at its original x and y. This local elapsed is separate from the
    /// lightning timer field.
    /// </summary>
    IEnumerator ShakeCamera(float duration, float magnitude)
    {
        float elapsed = 0.0f;
        Vector3 originalCamPos = Camera.main.transform.position;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map noise to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            Camera.main.transform.position =
                new Vector3(originalCamPos.x + x, originalCamPos.y + y, Camera.main.transform.position.z);

            yield return null;
        }
    }

    /// <summary>
    /// Scales the system's original Z velocity range by the remaining fraction times magnitude,
    /// then restores the original. Example: range (-2, -1) with magnitude 16, 0.5 s into 2 s, gives
    /// 0.75 * 16 = 12, so (-24, -12).
    /// </summary>
    IEnumerator BlowWindToRain(ParticleSystem rain, float duration, float magnitude)
    {
        float elapsed = 0.0f;
        ParticleSystem.VelocityOverLifetimeModule module = rain.velocityOverLifetime;
        Vector2 originZ = new Vector2(module.z.constantMin, module.z.constantMax);
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentCompleteReverse = ((duration - elapsed) / duration);
            percentCompleteReverse *= magnitude;

            VelocitySet(rain, new Vector2(originZ.x * percentCompleteReverse, originZ.y * percentCompleteReverse));

            yield return null;
        }

        VelocitySet(rain, originZ);

    }


    /// <summary>
    /// Sets both Z limits directly to the remaining fraction times magnitude; for fog this starts
    /// near -12. Afterwards it leaves the range at 0, 0, whatever it was before.
    /// </summary>
    IEnumerator BlowWindToStaticFX(ParticleSystem fog, float duration, float magnitude)
    {
        float elapsed = 0.0f;
        Vector2 originZ = new Vector2(0.0f, 0.0f);
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float percentCompleteReverse = ((duration - elapsed) / duration);
            percentCompleteReverse *= magnitude;
            VelocitySet(fog, new Vector2(percentCompleteReverse, percentCompleteReverse));

            yield return null;
        }

        VelocitySet(fog, originZ);
    }

    /// <summary>
    /// The module is a handle onto the live system, but MinMaxCurve is a copy, so it is edited and
    /// then assigned back. The mode is always forced to TwoConstants.
    /// </summary>
    void VelocitySet(ParticleSystem particles, Vector2 z)
    {
        ParticleSystem.VelocityOverLifetimeModule module = particles.velocityOverLifetime;
        ParticleSystem.MinMaxCurve curve = module.z;
        curve.mode = ParticleSystemCurveMode.TwoConstants;
        curve.constantMin = z.x;
        curve.constantMax = z.y;
        module.z = curve;
    }

}
