/*
 * Story object with a HUD panel: its indicator pulses until the player activates it, then the
 * panel appears and the indicator hides. Leaving the trigger hides the panel again after a short
 * delay. As the final object with all others completed, it changes the last screen's text and runs
 * the ending: an audio and screen fade, a timed series of glitch camera switches, and then loading
 * the next scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HUDStoryObject : StoryObject
{
    public InterfaceAnimManager IAM;
    public InterfaceAnimManager IAMIndicator;

    public Sprite FinishSprite;
    public Animator MsgAnimator;
    bool Activated;

    public ThirdPersonCharacter player;
    public GlitchManager glitchManager;

    //for last screen
    public Text DynamicText1;
    public Image DynamicImage1;

    void Start()
    {
        if (IAMIndicator && IAMIndicator.GetComponentInChildren<Image>())
        {
            Image imgObj = IAMIndicator.GetComponentInChildren<Image>();
            if (imgObj)
            {
                // Pulses the indicator image's alpha between 0.02 and 0.5, with each half-cycle
                // lasting 0.4 seconds.
                LeanTween.value(imgObj.gameObject, 0.02f, 0.5f, 0.4f).setOnUpdate((float val) =>
                {
                    imgObj.color = new Color(0.6f, 0.6f, 3f, val);
                }
                           ).setLoopPingPong(0);
            }
        }
    }
    protected override void Update()
    {
        base.Update();
    }

    public override void ShowDialogue()
    {
        // The base Update calls this every frame while Space is held. The flag lets it run only
        // once until the player leaves the trigger.
        if (Activated)
            return;

        Activated = true;       
        if (IsStoryObjectsCompleted() && IsFinal)
        {
            DynamicImage1.color = new Color(0.2f, 0.9f, 0.76f);
            DynamicText1.text = "Bed Is Ready\nGoing to Sleep..";
        }

        IAM.startAppear(false);
        IAMIndicator.startDisappear(false);
        base.ShowDialogue();
    }
    void SwitchToGlitchCam()
    {
        glitchManager.SelectGlitchCam();
    }
    void BackToMainCam()
    {
        glitchManager.BackToMainCam();
    }
    void TextChange()
    {
        DynamicImage1.color = new Color(0.9f, 0.3f, 0.2f);
        DynamicText1.text = "Someone is\nconnecting..";
    }
    /// <summary>
    /// Delays count from this call, which DoEnding makes 2.2 seconds in: the text changes at 3.6
    /// seconds, and the last switch back to the main camera falls at 7.4 seconds, before the scene
    /// loads at 9.
    /// </summary>
    void StartGlitch()
    {
        Invoke("SwitchToGlitchCam", 2.2f);
        Invoke("BackToMainCam", 2.56f);
        Invoke("TextChange", 1.4f);
        Invoke("SwitchToGlitchCam", 3.35f);
        Invoke("SwitchToGlitchCam", 3.5f);
        Invoke("BackToMainCam", 3.7f);
        Invoke("SwitchToGlitchCam", 4.5f);
        Invoke("SwitchToGlitchCam", 4.9f);
        Invoke("BackToMainCam", 5.2f);
    }

    void EnableMainCamGlitch()
    {
        glitchManager.GlitchMainCam();
    }
    void HidePlayer()
    {
        player.gameObject.SetActive(false);
    }

    public override void DoEnding()
    {
        base.DoEnding();
        ObjManager.gamecharacter.StopInputAndResetIn(6f);
        Invoke("StartGlitch", 2.2f);
        Invoke("SceneFade", 0.2f);
        Invoke("LoadNextScene", 9f);
    }
    void SceneFade()
    {
        ObjManager.StartVolumeDown();
        ObjManager.fadein.FadeIn();
    }

    protected override void OnTriggerEnter(Collider obj)
    {
        base.OnTriggerEnter(obj);
    }
    protected override void OnTriggerExit(Collider obj)
    {
        base.OnTriggerExit(obj);
        StartCoroutine(TestTriggerOffScreen(0.75f));
        Activated = false;
    }
    /// <summary>
    /// Ends once the player is in front again. After maxtime it hides the panel only if the panel
    /// is still shown.
    /// </summary>
    IEnumerator TestTriggerOffScreen(float maxtime)
    {
        float currTime = 0f;
        while (!IsPlayerFront)
        {
            currTime += Time.deltaTime;
            if (currTime > maxtime)
            {
                if (IAM.currentState == CSFHIAnimableState.appeared)
                {
                    IAM.startDisappear(false);
                    IAMIndicator.startAppear(false);
                }
            }
            yield return null;
        }
    }
    
}
