/*
 * Runs one door of the highway puzzle, opened in ID order across the ground owner's Openables. A
 * correct attempt marks the door open, runs the open animation about 0.66 s later, turns its
 * shadow casting on and hides its number object, with the open sound 0.36 s after that; ID 5 also
 * starts the ending. A wrong attempt schedules closing every open door, which restores the number
 * object and turns shadows off again.
 */
using UnityEngine;

public class HighwayDoor : OpenableObject {
	public int ID;
	public EventGround GroundOwner;
	public ParticleSystem groundParticle;
	public GameObject NumberGO;

	// Use this for initialization
	void Start () {
		Anim = GetComponent<Animator> ();
		ObjectSFX = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// ID 0 always passes; any higher ID needs every earlier entry open.
	/// </summary>
	bool CheckWillOpen () {
		if (ID == 0) return true;

		for (int i = 0; i < ID; i++) {
			if (!GroundOwner.Openables[i].IsOpen) {
				return false;
			}
		}

		return true;
	}

	void OpenDoor () {
		Anim.SetBool ("Open", true);
		// Only the first MeshRenderer found on this object or its children changes; Close turns it
		// back off.
		transform.GetComponentInChildren<MeshRenderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
		NumberGO.SetActive (false);
	}

	void CloseDoors () {
		for (int i = 0; i < GroundOwner.Openables.Length; i++) {
			if(GroundOwner.Openables[i].IsOpen)
			{
				HighwayDoor door = GroundOwner.Openables[i] as HighwayDoor;
				door.Close ();
			}
		}
	}

	public override void TryOpen () {
		ObjectSFX.clip = GlobalAudioManager.GetSFX ("door_handle");
		ObjectSFX.pitch = 1f;
		float WaitForAnim = 0.333f;
		ObjectSFX.PlayDelayed (WaitForAnim);

		float WaitForDoorOpen = 0.33f + WaitForAnim;
		if (CheckWillOpen ()) {
			IsOpen = true;
			// The extra 0.36 s delays the open sound until after the animation has begun.
			Invoke ("PlayOpenSound", WaitForDoorOpen + 0.36f);
			Invoke ("OpenDoor", WaitForDoorOpen);

			if(ID == 5){
				GroundOwner.EndingObj.InitEnding ();
			}
		} else {
			Invoke ("CloseDoors", WaitForDoorOpen);
		}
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
		ObjectSFX.clip = GlobalAudioManager.GetSFX ("door_open_1");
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
		transform.GetComponentInChildren<MeshRenderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		NumberGO.SetActive (true);
		IsOpen = false;
	}

}
