/*
 * Door that starts a chain with the girl door. Opening it marks the first mind Ready, and Update
 * then fades in and shows the Minds group. Each MindSource object that enters the trigger fades
 * out and is destroyed while the camera looks at the girl door. One second later the girl door is
 * rotated to a set angle and its matching OpenNN runs, which readies further minds. The first step
 * also starts the owner's ending.
 */
using UnityEngine;
using System.Collections;

public class MenDoorController : OpenableObject
{
    public GameObject GirlDoorTransform;
    public GameObject Minds;
    public CarriableMind FirstMind;


    GirlDoorController GirlDoor;

    public EventGround GroundOwner;

    // Use this for initialization
    void Start()
    {
        ObjectSFX = GetComponent<AudioSource>();
        // GirlDoorTransform must carry a GirlDoorController on itself or a parent. The step
        // methods use both the transform and the controller.
        GirlDoor = GirlDoorTransform.GetComponentInParent<GirlDoorController>();
        this.Anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Minds is activated in the same frame, so this block runs once per opening unless Minds
        // is disabled again.
        if (IsOpen && !Minds.activeInHierarchy)
        {
            StartCoroutine(GameUtility.GraduallyAppearAllLightsInChildren(Minds, 0.7f, 2.2f));
            Minds.SetActive(true);
            Invoke("StartHearBeat", 2.2f);
        }


    }

    void DoorOpen()
    {
        Anim.SetBool("Open", true);
    }
    public override void TryOpen()
    {
        ObjectSFX.clip = GlobalAudioManager.GetSFX("door_handle");
        ObjectSFX.pitch = 1.0f;
        // The handle sound plays at 0.375 s. The door animation starts at about 0.54 s and the
        // open sound at about 1.04 s.
        float workingTime = 0.375f;
        ObjectSFX.PlayDelayed(workingTime);

        // When WillOpen is false, only the handle sound plays.
        if (WillOpen)
        {
            IsOpen = true;

            FirstMind.Ready = true;
            float secondsToOpen = 0.1666f;
            Invoke("PlayOpenSound", 0.6666f + workingTime);
            Invoke("DoorOpen", secondsToOpen + workingTime);
        }
    }

    void PlayOpenSound()
    {
        ObjectSFX.clip = GlobalAudioManager.GetSFX("door_open_1");
        ObjectSFX.pitch = 1.0f;
        ObjectSFX.Play();
    }

    void StartHearBeat()
    {

    }

    void OnTriggerEnter(Collider other)
    {

        if (other.name == "Player")
        {
            PlayerInFront = true;
        }

        // Runs for every collider, not only the player, so carried minds are detected here.
        MindCheck(other);


    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "Player")
        {
            PlayerInFront = false;
        }
    }

    /// <summary>
    /// The three cases differ in camera timings (0.5/3.6, 0.5/2.6, 0.9/2.6) and in which
    /// OpenDoorStep is invoked after 1 s.
    /// </summary>
    void MindCheck(Collider other)
    {
        if (other.name == "MindSource1")
        {
            StartCoroutine(GameUtility.GraduallyDisappearOneLightInChildren(other.gameObject, 0.5f));
            StartCoroutine(this.GraduallyDisappearOpacity(other.gameObject, 0.7f));
            GlobalCamera.LookAtObjectAndComeback(GirlDoor.CameraTarget, 0.5f, 3.6f);
            Invoke("OpenDoorStep01", 1.0f);
        }
        else if (other.name == "MindSource2")
        {
            StartCoroutine(GameUtility.GraduallyDisappearOneLightInChildren(other.gameObject, 0.5f));
            StartCoroutine(this.GraduallyDisappearOpacity(other.gameObject, 0.7f));
            GlobalCamera.LookAtObjectAndComeback(GirlDoor.CameraTarget, 0.5f, 2.6f);
            Invoke("OpenDoorStep02", 1.0f);
        }
        else if (other.name == "MindSource3")
        {

            StartCoroutine(GameUtility.GraduallyDisappearOneLightInChildren(other.gameObject, 0.5f));
            StartCoroutine(this.GraduallyDisappearOpacity(other.gameObject, 0.7f));
            GlobalCamera.LookAtObjectAndComeback(GirlDoor.CameraTarget, 0.9f, 2.6f);
            Invoke("OpenDoorStep03", 1.0f);
        }
    }

    /// <summary>
    /// rotateLocal goes to an absolute local Y angle, not an added one. The door ends at -78, -27
    /// or -15, whichever step ran last.
    /// </summary>
    void OpenDoorStep03()
    {

        Vector3 rot = new Vector3(0.0f, -15.0f, 0.0f);
        LeanTween.rotateLocal(GirlDoorTransform, rot, 0.7f).setEase(LeanTweenType.easeOutQuad);
        GirlDoor.Open03();
    }
    void OpenDoorStep02()
    {
        Vector3 rot = new Vector3(0.0f, -27.0f, 0.0f);
        LeanTween.rotateLocal(GirlDoorTransform, rot, 1.0f).setEase(LeanTweenType.easeOutQuad);
        GirlDoor.Open02();
    }

    void OpenDoorStep01()
    {
        Vector3 rot = new Vector3(0.0f, -78.0f, 0.0f);
        LeanTween.rotateLocal(GirlDoorTransform, rot, 1.45f).setEase(LeanTweenType.easeOutQuad);
        GroundOwner.EndingObj.InitEnding();
        GirlDoor.Open01();
    }


    /// <summary>
    /// Each frame progress grows by deltaTime * damping, and opacity is lerped from 1 to 0. With
    /// damping 0.7 it reaches 0 after about 1.43 s (1 / 0.7), and then the object is destroyed. The
    /// material must have an _Opacity property. If the value starts at 0 or below, the object is
    /// destroyed at once.
    /// </summary>
    IEnumerator GraduallyDisappearOpacity(GameObject Object, float damping)
    {
        Material material = Object.GetComponent<Renderer>().material;
        float progress = 0.0f;
        while (material.GetFloat("_Opacity") > 0.0f)
        {
            progress += Time.deltaTime * damping;
            material.SetFloat("_Opacity", Mathf.Lerp(1.0f, 0.0f, progress));
            yield return null;
        }

        DestroyImmediate(Object);
    }
}
