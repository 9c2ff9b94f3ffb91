/*
 * Runs one door of a footstep puzzle whose doors sit in the ground owner's Openables and must be
 * opened in DoorID order. A correct door schedules its open animation and sound, starts its
 * footstep generator unless it is the ending door (ID 9), and that ending door starts the stage
 * ending. A wrong door schedules closing every open door, also stopping and clearing their
 * footstep particles, unless the ending is already ready.
 */
using UnityEngine;

public class FootstepDoor : OpenableObject {
	public int DoorID;
	public FootstepGenerator FootStepComp;
	public EventGround GroundOwner;

	private bool IsPlayingBGM;

	private int EndingDoorID = 9;

	// Use this for initialization
	void Start () {
		ObjectSFX = GetComponent<AudioSource> ();
		Anim = GetComponent<Animator> ();
	}

	/// <summary>
	/// DoorID 0 always passes; any other ID passes only if all earlier Openables are open, so ID 3
	/// needs indices 0 to 2 open.
	/// </summary>
	bool CheckWillOpen () {
		if (DoorID == 0) return true;

		for (int i = 0; i < DoorID; i++) {
			if (!GroundOwner.Openables[i].IsOpen) {
				return false;
			}
		}

		return true;
	}

	void OpenDoor () {
		Anim.SetBool ("Open", true);
	}

	void CloseDoors () {
		for (int i = 0; i < GroundOwner.Openables.Length; i++) {
			if(GroundOwner.Openables[i].IsOpen)
			{
				// Every Openables entry is expected to be a FootstepDoor here.
				FootstepDoor door = GroundOwner.Openables[i] as FootstepDoor;
				door.Close ();
				if(door.FootStepComp && door.FootStepComp.PS){
					door.FootStepComp.IsPlayingFootstep = false;
					door.FootStepComp.PS.Stop ();
					door.FootStepComp.PS.Clear ();
				}
			}
		}
	}


	public override void TryOpen () {
		ObjectSFX.clip = GlobalAudioManager.GetSFX ("door_handle");
		ObjectSFX.pitch = 1f;
		float WaitForAnim = 0.1f;
		ObjectSFX.PlayDelayed (WaitForAnim);

		// Open sound and animation start about 0.77 s after the attempt, after the 0.1 s handle
		// sound delay.
		float WaitForDoorOpen = 0.6666f + WaitForAnim;
		if (CheckWillOpen ()) {
			IsOpen = true;
			Invoke ("PlayOpenSound", WaitForDoorOpen);
			Invoke ("OpenDoor", WaitForDoorOpen);

			if(DoorID < EndingDoorID){
				FootStepComp.StartAnimation ();
			}

			if(DoorID == EndingDoorID){
				GroundOwner.EndingObj.InitEnding ();
			}
		} else {
			// Once the ending is ready, a wrong attempt only plays the handle sound and the open
			// doors stay open.
			if(GroundOwner.IsEndingReady){
				return;
			}
			Invoke ("CloseDoors", WaitForDoorOpen);
		}
	}



	void LightOnDoor0 () {
		StartCoroutine (GameUtility.GraduallyAppearOneLightInChildren (GroundOwner.Openables[0].gameObject, 0.75f, 4.2f));
	}

	void OnTriggerEnter (Collider other) {
		if (other.name == "Player") {
			PlayerInFront = true;
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.name == "Player") {
			PlayerInFront = false;
		}
	}


	public void PlayOpenSound () {
		ObjectSFX.clip = GlobalAudioManager.GetSFX ("door_open_0");
		ObjectSFX.pitch = 1f;
		ObjectSFX.Play ();
	}

	public void PlayCloseSound () {
		ObjectSFX.clip = GlobalAudioManager.GetSFX ("Door_ClosingAutomatic");
		ObjectSFX.pitch = 1f;
		ObjectSFX.Play ();
	}



	public void Close () {
		PlayCloseSound ();
		Anim.SetBool ("Open", false);
		IsOpen = false;
	}

}
