/*
 * Runs one door of a puzzle whose doors must be opened in index order: a door opens only if every
 * door with a lower ID in the puzzle system's Doors array is already open. A wrong attempt
 * schedules every open door to shut and, at once, shuffles all IDs so the required order changes.
 * While the character is in range and the stage isn't finished, each frame asks the puzzle system
 * to change its texture to this door's ID. Opening the door with ID 5 starts the stage ending.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoorLookAtMe : OpenableObject {
	public int ID;
	public EventGround GroundOwner;
	public LookAtMeSystem PuzzleSystem;

	public float DistThreshold = 2f;

	/// <summary>
	/// True when the puzzle system's character renderer is closer than DistThreshold; at the
	/// default 2, a distance of 1.5 counts as near and 2.0 does not.
	/// </summary>
	bool IsNearBy () {
		return DistThreshold > Vector3.Distance (PuzzleSystem.CharacterRenderer.gameObject.transform.position, transform.position);
	}

	// Use this for initialization
	void Start () {
		Anim = GetComponent<Animator> ();
	}

	void Update () {
		ObjectSFX = GetComponent<AudioSource> ();

		// Repeats every frame while in range, so the texture keeps being set for as long as the
		// player stays close.
		if (IsNearBy () && !GroundOwner.StageFinished) {
			PuzzleSystem.ChangeTexture (ID);
		}
	}

	bool CheckWillOpen () {
		if (ID == 0) return true;
		
		for (int i = 0; i < ID; i++) {
			if (!PuzzleSystem.Doors[i].IsOpen) {
				return false;
			}
		}

		return true;
	}
	
	void DoorOpen () {
		Anim.SetBool ("Open", true);
	}

	public override void TryOpen () {
		ObjectSFX.clip = GlobalAudioManager.GetSFX ("door_handle");
		ObjectSFX.pitch = 1f;
		// The handle sound starts 0.22 s after the call, and the open sound and animation wait a
		// further 0.5 s, so 0.72 s in total.
		float WaitForAnim = 0.22f;
		ObjectSFX.PlayDelayed (WaitForAnim);

		float WaitForDoorOpen = 0.5f + WaitForAnim;
		if (CheckWillOpen ()) {
			IsOpen = true;
			Invoke ("PlayOpenSound", WaitForDoorOpen);
			Invoke ("DoorOpen", WaitForDoorOpen);
			
			if(ID == 5){
				GroundOwner.EndingObj.InitEnding ();
			}
		} else {
			Invoke ("Closedoors", WaitForDoorOpen);
			// Runs immediately while the close is only scheduled, so IDs are already reshuffled
			// when the doors shut.
			ReorderDoors ();
		}
	}

	void Closedoors () {
		for (int i = 0; i < PuzzleSystem.Doors.Length; i++) {
			if(PuzzleSystem.Doors[i].IsOpen)
			{
				DoorLookAtMe door = PuzzleSystem.Doors[i];
				door.Close ();
			}
		}
	}

	/// <summary>
	/// Builds a random permutation by picking and removing entries from a shrinking key list. Door
	/// copy[i] then gets ID rand[i] and is stored at that slot, so each door's ID again equals its
	/// array index. With three doors and rand {2,0,1}, the old first door becomes ID 2 at slot 2.
	/// The copy keeps the old order readable while Doors is overwritten.
	/// </summary>
	void ReorderDoors () {
		int length = PuzzleSystem.Doors.Length;
		List<int> keys = new List<int> ();
		for (int i = 0; i < length; i++) {
			keys.Add (i);
		}
		
		int[] rand = new int[length];
		for (int i = 0; i < length; i++) {
			int index = Random.Range(0, length - i);
			rand[i] = keys[index];
			keys.RemoveAt(index);
		}
		
		DoorLookAtMe[] copy = new DoorLookAtMe[length];
		System.Array.Copy (PuzzleSystem.Doors, copy, length);
		
		for(int i = 0; i < length; i++){
			int index = rand[i];
			copy[i].ID = index;
			PuzzleSystem.Doors[index] = copy[i];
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
