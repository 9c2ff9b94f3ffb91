/*
 * Slides the highway doors along z while the character stands in the highway trigger. Each frame
 * adds an eighth of the character's trigger value to an accumulated offset, playing the doors'
 * ground particles and the move sound while that step is nonzero and stopping them when it is
 * zero. Doors move only while the offset stays strictly between MovementXLow and MovementXHigh.
 */
using UnityEngine;

public class Highway : MonoBehaviourHelper {
	public EventGround GroundOwner;

	private ThirdPersonUserControl CharacterControl;

	private float MovementX;
	public float MovementXLow, MovementXHigh;

	[HideInInspector]
	public AudioSource SoundFX;

	void Start () {
		CharacterControl = GlobalGameCharacter.GetComponent<ThirdPersonUserControl> ();

		SoundFX = GetComponent<AudioSource> ();
	}

	void Update () {
		if (CharacterControl.InHighwayTrigger) {
			float movement = CharacterControl.HighwayTriggerValue * 0.125f;
			MovementX += movement;

			if (movement != 0f) {
				foreach(OpenableObject obj in GroundOwner.Openables){
					HighwayDoor door = obj as HighwayDoor;
					if(door.groundParticle && !door.groundParticle.isPlaying){
						door.groundParticle.Play ();
					}
				}

				if(!SoundFX.isPlaying){
					SoundFX.Play ();
				}
			} else {
				foreach(OpenableObject obj in GroundOwner.Openables){
					HighwayDoor door = obj as HighwayDoor;
					if(door.groundParticle && door.groundParticle.isPlaying){
						door.groundParticle.Stop ();
					}
				}

				SoundFX.Stop ();
			}

			// With a high bound of 10, an offset of 9.9 plus a step of 0.125 gives 10.025, which
			// is clamped to 10, and that frame's step isn't applied to the doors.
			if (MovementX >= MovementXHigh) {
				MovementX = MovementXHigh;
			} else if (MovementX <= MovementXLow) {
				MovementX = MovementXLow;
			} else {
				foreach(OpenableObject obj in GroundOwner.Openables){
					// Moves each door's parent, so anything sharing that parent moves along with
					// it.
					obj.transform.parent.position += new Vector3(0f, 0f, movement);
				}
			}
		}
	}
	
	public void Move (float amount) {
		
	}
}
