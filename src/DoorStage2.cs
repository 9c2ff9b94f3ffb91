/*
 * Sequenced door for an EventGround group. A door opens only if every Openables entry before its
 * ID is open, and a try out of order closes all open doors in the group. Sounds and the animation
 * are scheduled with Invoke after the handle sound, with automatic-door clips at a raised pitch.
 * IsOpen is set at once, before the animation plays. Opening the door with ID 5 starts the owner's
 * ending.
 */
using UnityEngine;

public class DoorStage2 : OpenableObject
{
    public int ID;
    //each stage should hold its bundle of doors
    public EventGround GroundOwner;

    // Use this for initialization
    void Start()
    {
        Anim = GetComponent<Animator>();
        ObjectSFX = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Example: ID 2 opens only if Openables[0] and [1] are open, so the Openables order must match
    /// the door IDs.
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

    void CloseDoors()
    {
        for (int i = 0; i < GroundOwner.Openables.Length; i++)
        {
            if (GroundOwner.Openables[i].IsOpen == true)
            {
                // The cast requires every open door in the group to be a DoorStage2.
                DoorStage2 door = GroundOwner.Openables[i] as DoorStage2;
                door.Close();
            }
        }
    }

    public override void TryOpen()
    {
        this.ObjectSFX.clip = GlobalAudioManager.GetSFX("door_handle");
        this.ObjectSFX.pitch = 1.0f;
        float delay = 0.1f;
        // The handle sound plays at 0.1 s. On success the open sound plays at 0.4 s and the
        // animation at 0.8 s. On failure the group closes at 0.7 s.
        float delayed = 0.3f + delay;
        ObjectSFX.PlayDelayed(delay);

        if (CheckWillOpen())
        {
            IsOpen = true;

            Invoke("PlayOpenSound", delayed);
            Invoke("OpenDoor", delayed + 0.4f);


            if (ID == 5)
            {
                GroundOwner.EndingObj.InitEnding();
            }
        }
        else
        {
            Invoke("CloseDoors", delayed+0.3f);
        }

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

    public void PlayOpenSound()
    {
        ObjectSFX.clip = GlobalAudioManager.GetSFX("Door_OpeningAutomatic");
        // Automatic-door clips play at pitch 1.4, while the handle clip plays at 1.0.
        ObjectSFX.pitch = 1.4f;
        ObjectSFX.Play();
    }

    public void PlayCloseSound()
    {
        ObjectSFX.clip = GlobalAudioManager.GetSFX("Door_ClosingAutomatic");
        ObjectSFX.pitch = 1.4f;
        ObjectSFX.Play();
    }

    /// <summary>
    /// Clearing IsOpen blocks the doors with later IDs until this door is opened again.
    /// </summary>
    public void Close()
    {
        PlayCloseSound();
        Anim.SetBool("Open", false);
        IsOpen = false;
    }
}
