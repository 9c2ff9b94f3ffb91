/*
 * Final ending for the rain stage. InitEnding lights a door, moves the camera, lowers the volume,
 * and turns off the rain, the darkening and their sounds. PlayEnding shows the event girl, hides
 * the ghost girl's model, and starts a timed chain. That chain hides this object, fades in the
 * screen and end text, and loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RainEndingBehaviour : EndingBehaviour
{
    public GameObject EventGirlMask;
    public RainPuzzleSystem PuzzlePointer;

    public Text EndText;
    public override void InitEnding()
    {
        base.InitEnding();
        Invoke("LightOnDoor0", 1.0f);
        GlobalCamera.LookAtObjectAndComeback(EndingCameraTarget, 0.5f, 4.2f);
        GlobalAudioManager.ToggleVolumeDown(0.5f);
        TurnOffPhenomenon();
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

        Invoke("DestroyEventGirl", 1.5f);


        StartCoroutine(GameUtility.GraduallyDisappearOneLightInChildrenNocheck(this.gameObject, 0.5f));

        base.PlayEnding(NextStageID);

        GlobalGhostGirl.ModelRenderer.enabled = false;

        // Times measured from PlayEnding: TEMPEND at 10 s, HIDEGHOST at 10.4 s, SHOWENDTEXT at
        // 20.5 s and the scene load at 27.2 s.
        Invoke("TEMPEND", 10.0f);
    }

    void TEMPEND()
    {
        Invoke("HIDEGHOST", 0.4f);
        Invoke("SHOWENDTEXT", 10.5f);
        Invoke("TEMPENDING", 17.2f);
    }
    void SHOWENDTEXT()
    {
        GlobalGameState.ScreenFadeIn.GetComponent<ScreenFader>().FadeIn();
        // Tweens the end text's alpha up to 1 over 2.2 s.
        LeanTween.textAlpha(EndText.rectTransform, 1.0f, 2.2f);
    }
    void HIDEGHOST()
    {
        // Deactivating this object stops its coroutines, not the Invokes still pending on it, so
        // SHOWENDTEXT and TEMPENDING still run.
        this.gameObject.SetActive(false);
    }
    void TEMPENDING()
    {
        Application.LoadLevel(0);
    }
    void TurnOffPhenomenon()
    {
        PuzzlePointer.StopDarken();
        PuzzlePointer.StopRaining();
        PuzzlePointer.TurnOffRainSounds();
    }

    void LightOnDoor0()
    {

        StartCoroutine(GameUtility.GraduallyAppearOneLightInChildren(this.gameObject, 0.75f, 4.2f));
    }

    void DestroyEventGirl()
    {
        DestroyImmediate(this.EventGirl);

    }
}
