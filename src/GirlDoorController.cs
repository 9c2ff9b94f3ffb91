/*
 * Door that MenDoorController opens in three steps, not the player. Start clears WillOpen, so the
 * inherited TryOpen only plays the handle sound. Each OpenNN method plays its own clip. Open02
 * marks Mind3 Ready and Open03 marks Mind2 Ready.
 */
using UnityEngine;

public class GirlDoorController : OpenableObject
{
    [HideInInspector]
    public bool IsReadyForEvent = false;
    public GameObject CameraTarget;
    bool StageFinished = false;

    public AudioClip door0;
    public AudioClip door1;
    public AudioClip door2;

    public CarriableMind Mind2;
    public CarriableMind Mind3;

    // Use this for initialization
    void Start()
    {
        ObjectSFX = GetComponent<AudioSource>();
        this.WillOpen = false;
    }

    // Update is called once per frame

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            PlayerInFront = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.name == "Player")
        {
            PlayerInFront = false;
        }
    }

    public void Open01()
    {
        ObjectSFX.clip = this.door0;
        ObjectSFX.Play();
    }

    public void Open02()
    {
        Mind3.Ready = true;
        ObjectSFX.clip = this.door1;
        ObjectSFX.Play();
    }

    public void Open03()
    {
        Mind2.Ready = true;
        ObjectSFX.clip = this.door2;
        ObjectSFX.Play();
    }


}
