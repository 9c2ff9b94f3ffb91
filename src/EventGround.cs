using UnityEngine;

/// <summary>
/// A puzzle or event ground; its doors sit in Openables in ID order.
/// </summary>
public class EventGround : MonoBehaviour {
	public enum State {
		Puzzle,
		Flashback,
		RainPuzzle
	}

	public State EventGroundState;
	public OpenableObject[] Openables;
	public EndingBehaviour EndingObj;

	[HideInInspector]
	public bool StageFinished;
	[HideInInspector]
	public bool IsEndingReady;
}
