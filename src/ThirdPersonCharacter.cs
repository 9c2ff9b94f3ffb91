using UnityEngine;

/// <summary>
/// The player's character: walks and turns, and carries the points the camera follows.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Animator))]
public class ThirdPersonCharacter : MonoBehaviour {
	public GameObject CameraTarget;
	public GameObject HighCameraTarget;
	public GameObject LowCameraTarget;

	public float MoveSpeed = 4f;
	public float TurnSpeed = 10f;

	Animator Anim;

	void Awake () {
		Anim = GetComponent<Animator> ();
	}

	public void Move (Vector3 direction) {
		if (direction.magnitude > 1f) {
			direction.Normalize ();
		}
		transform.position += direction * MoveSpeed * Time.deltaTime;
		if (direction.magnitude > 0f) {
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (direction), TurnSpeed * Time.deltaTime);
		}
		Anim.SetFloat ("Forward", direction.magnitude);
	}

	/// <summary>
	/// Blocks the player's input for the given time and stops the walk.
	/// </summary>
	public void StopInputAndResetIn (float time) {
		StartCoroutine (GameUtility.StopUserInputForTime (time));
		Move (Vector3.zero);
	}
}
