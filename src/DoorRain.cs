/*
 * Door in a sequence owned by an EventGround. A door opens only when every entry before its ID in
 * the owner's Openables is already open. A try out of order closes every open door in the group,
 * so the sequence starts over. TryOpen plays the handle sound, then uses Invoke to schedule either
 * the open sound and animation or the group close. IsOpen is set at once, so the next door's check
 * already counts this door as open. Opening the door with ID 5 starts the owner's ending.
 */
using UnityEngine;

public class DoorRain : OpenableObject
{
    public int ID;
    //each stage should hold its bundle of doors
    public EventGround GroundOwner;
    public RainPuzzleSystem PuzzleSystem;

    // Use this for initialization
    void Start()
    {

        Anim = GetComponent<Animator>();

    }

    void Update()
    {
        ObjectSFX = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Example: ID 3 returns true only if Openables[0], [1] and [2] are open. This relies on the
    /// Openables order matching the door IDs and on ID not exceeding the array length.
    /// </summary>
    bool CheckWillOpen()
    {
        if (ID == 0)
        {
            return true;
        }

        for (int i = 0; i < ID; i++)
        {
            if (GroundOwner.Openables[i].IsOpen == false)
            {
                return false;
            }
        }
        return true;
    }

    void OpenDoor()
    {
        Anim.SetBool("Open", true);
    }


    /// <summary>
    /// Every open entry is cast to DoorRain, so all open doors in the group must be DoorRain
    /// instances.
    /// </summary>
    void CloseDoors()
    {
        for (int i = 0; i < GroundOwner.Openables.Length; i++)
        {
            if (GroundOwner.Openables[i].IsOpen == true)
            {
                DoorRain door = GroundOwner.Openables[i] as DoorRain;
                door.Close();
            }
        }
    }



    public override void TryOpen()
    {
        ObjectSFX.clip = GlobalAudioManager.GetSFX("door_handle");
        ObjectSFX.pitch = 1.0f;
        float delay = 0.2f;
        ObjectSFX.PlayDelayed(delay);


        // The handle sound starts after 0.2 s. The open sound and animation, or the group close,
        // follow at 0.55 s (0.35 + 0.2).
        float seconds = 0.35f;
        float delayed = seconds + delay;
        if (CheckWillOpen())
        {
            IsOpen = true;

            Invoke("PlayOpenSound", delayed);
            Invoke("OpenDoor", delayed);

            if (ID == 5)
            {
                GroundOwner.EndingObj.InitEnding();
            }
        }
        else
        {
            Invoke("CloseDoors", delayed);
        }
    }

    /// <summary>
    /// Only a collider named exactly Player changes PlayerInFront.
    /// </summary>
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

    public void PlayOpenSound()
    {
        ObjectSFX.clip = GlobalAudioManager.GetSFX("door_open_1");
        ObjectSFX.pitch = 1.0f;
        ObjectSFX.Play();
    }

    public void PlayCloseSound()
    {
        ObjectSFX.clip = GlobalAudioManager.GetSFX("Door_ClosingAutomatic");
        ObjectSFX.pitch = 1.0f;
        ObjectSFX.Play();
    }

    /// <summary>
    /// CloseDoors calls this on each open door in the group. Clearing IsOpen makes CheckWillOpen
    /// fail for later IDs until this door is opened again.
    /// </summary>
    public void Close()
    {
        PlayCloseSound();
        Anim.SetBool("Open", false);
        IsOpen = false;
    }
}
