using UnityEngine;

/// <summary>
/// The ghost that guides the player: she points towards the current map's event, and rests once
/// the player is there. Each call replaces the other's pending change.
/// </summary>
public class GhostGirl : MonoBehaviourHelper {
	public Renderer ModelRenderer;

	Animator Anim;
	bool Pointing;

	void Awake () {
		Anim = GetComponent<Animator> ();
	}

	public void StartPointing (float delay) {
		CancelInvoke ();
		Invoke ("Point", delay);
	}

	public void StartResting (float delay) {
		CancelInvoke ();
		Invoke ("Rest", delay);
	}

	public bool IsReadyForStoryDoor () {
		return Pointing;
	}

	void Point () {
		Vector3 target = EventData.GetEventWorldPosition (GlobalPuzzleData.EventInfos[GlobalGameState.CurrentMapID].Coord);
		Vector3 direction = target - transform.position;
		direction.y = 0f;
		transform.rotation = Quaternion.LookRotation (direction);
		Pointing = true;
		Anim.SetBool ("Pointing", true);
	}

	void Rest () {
		Pointing = false;
		Anim.SetBool ("Pointing", false);
	}
}
