/*
 * Ending for stage one. InitEnding starts the base ending, fades in a light among this object's
 * children after 1 s, and sends the camera to EndingCameraTarget and back. PlayEnding plays an
 * appear sound, shows the event girl walking with her mask, and destroys her after 1.5 s. It also
 * fades the light out, then runs the base ending for the next stage.
 */
using UnityEngine;

public class Stage1EndingBehaviour : EndingBehaviour
{
    public GameObject EventGirlMask;
    public override void InitEnding()
    {
        base.InitEnding();
        Invoke("LightOnDoor0", 1.0f);
        GlobalCamera.LookAtObjectAndComeback(EndingCameraTarget, 0.5f, 4.2f);
    }

    public override void PlayEnding(int NextStageID)
    {
        AudioSource sfx = GetComponent<AudioSource>();
        sfx.clip = GlobalAudioManager.GetSFX("Appear1");
        sfx.pitch = 1.0f;
        sfx.volume = 0.4f;
        sfx.PlayDelayed(0.22f);
        EventGirl.SetActive(true);

        EventGirlMask.SetActive(true);
        EventGirl.GetComponent<Animator>().SetFloat("Forward", 0.6f);

        Invoke("DestroyEventGirl",1.5f);
        

        StartCoroutine(GameUtility.GraduallyDisappearOneLightInChildrenNocheck(this.gameObject,0.5f));

        base.PlayEnding(NextStageID);
    }

    void LightOnDoor0()
    {
        
        StartCoroutine(GameUtility.GraduallyAppearOneLightInChildren(this.gameObject, 2.0f, 4.2f));
    }

    void DestroyEventGirl()
    {
        DestroyImmediate(this.EventGirl);

    }

}
