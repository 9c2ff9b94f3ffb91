using UnityEngine;

/// <summary>
/// Ending of a puzzle ground. It sits at door 0 with a trigger: once the ending is ready, the
/// player entering it plays the ending and sets the next map, when its own ground is the current
/// map's: a beaten map's puzzle played again moves nothing on.
/// </summary>
public class EndingBehaviour : MonoBehaviourHelper {
	public GameObject EndingCameraTarget;
	public GameObject EventGirl;
	public EventGround GroundOwner;

	public virtual void InitEnding () {
		GroundOwner.IsEndingReady = true;
	}

	public virtual void PlayEnding (int NextStageID) {
		GroundOwner.StageFinished = true;
		GlobalGameState.SetNextStage (NextStageID, 2.5f);
	}

	void OnTriggerEnter (Collider other) {
		if (other.name == "Player" && GroundOwner.IsEndingReady && !GroundOwner.StageFinished
			&& EventData.GetPuzzleID (GroundOwner.transform.position) == GlobalGameState.CurrentMapID) {
			PlayEnding (GlobalGameState.CurrentMapID + 1);
		}
	}
}
