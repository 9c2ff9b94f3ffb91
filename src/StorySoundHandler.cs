/*
 * Fades a story-zone sound in when the player enters this trigger, and out when they leave or come
 * within DistThreshold of the door, until the door's story event is finished. TurnOnSound picks a
 * clip from GlobalGameState.StoryZoneSound by stingID and starts the TurnOn fade; TurnOffSound
 * starts the TurnOff fade, which stops the source at zero volume. Each fade first stops any
 * running coroutine, so only one fade runs at a time.
 */
using UnityEngine;
using System.Collections;

public class StorySoundHandler : MonoBehaviourHelper {

	private bool PlayerInZone;

    public Story01 Door;
	
    private int stingID = 0;

    private float dist;

    private AudioSource source;
    private float DistThreshold = 5;
	
	void Start () {

        source = GetComponent<AudioSource>();
	}
	
	
	void Update () {

        if (Door.StoryEventFinished || !PlayerInZone)
        {
            return;
        }

        if(stingID != 0)
        {
           return;
        }

        
        dist = Vector3.Distance(Door.transform.position, GlobalGameCharacter.transform.position);

        if (dist < DistThreshold)
        {
            TurnOffSound();
            // Any non-zero stingID ends the distance check, so this fade-out happens once per
            // visit until OnTriggerEnter resets it.
            stingID = 1;
        } 
       
	}

    public void VolumedownSting(float delaySec)
    {
        // Invoke finds the method by its name string, so this must match TurnOffSound's name.
        Invoke("TurnOffSound", delaySec);
    }


    public void SetStingID(int id)
    {
        stingID = id;
    }

    public void TurnOffSoundImmediatly()
    {
        source.Stop();
    }

    public void TurnOnSound()
    {
        if (source.isPlaying)
            return;

        //danger all doors are behind this gate here! - Make sure stories are triggered only after ghost is ready !!!
        if (stingID == 0 && !GlobalGhostGirl.IsReadyForStoryDoor())
            return;

        source.clip = GlobalGameState.StoryZoneSound[stingID];

        // A new fade stops the one still running (the handler runs no other), so a fade-out does
        // not stop the sound that this fade-in starts.
        StopAllCoroutines();
        StartCoroutine(TurnOn(1.25f));

    }


    public void TurnOffSound()
    {
        StopAllCoroutines();
        StartCoroutine(TurnOff(0.48f));
    }

    void OnTriggerEnter(Collider other)
    {


        if (Door.StoryEventFinished)
        {
            return;
        }

        if (other.name == "Player")
        {
            PlayerInZone = true;

            if (!source.isPlaying)
            {
                // Entering always restarts from clip 0, the one TurnOnSound holds back until the
                // ghost is ready.
                stingID = 0;
                TurnOnSound();
            }
           
        }
    }

  


    void OnTriggerExit(Collider other)
    {
        if (Door.StoryEventFinished)
        {
            return;
        }

        if (other.name == "Player")
        {
            PlayerInZone = false;
            TurnOffSound();
        }
          
    }

	IEnumerator TurnOn(float damping)
	{
        float i = 0.0f;
        source.volume = 0.0f;
        source.Play();
			
        while(i < 1) {
            // damping is a rate per second: at 1.25 the fade-in takes 0.8 s; at 0.48 the fade-out
            // takes about 2.1 s.
            i += Time.deltaTime * damping;
            source.volume = i;
            yield return null;
        }
            
        source.volume = 1;	
			
	}
	
	IEnumerator TurnOff(float damping)
	{
        float i = 0.0f;
			
        while(i < 1) {
            i += Time.deltaTime * damping;
            source.volume = 1 - i;
            yield return null;
        }

        source.volume = 0;
        // Stopping clears isPlaying, which TurnOnSound and OnTriggerEnter need before they start
        // the sound again.
        source.Stop();
			
		
			
	}
}
