using UnityEngine;

/// <summary>
/// Reads the player's keys while input is allowed. W/A/S/D walk, or A/D drive the highway while
/// on its switch. Space drops what is carried, else opens the door in front, else picks up what
/// the character touches.
/// </summary>
[RequireComponent(typeof(ThirdPersonCharacter))]
public class ThirdPersonUserControl : MonoBehaviour {
	[HideInInspector]
	public bool InHighwayTrigger;
	[HideInInspector]
	public float HighwayTriggerValue;

	ThirdPersonCharacter Character;
	CarriableObject Touched;
	CarriableObject Carried;

	void Awake () {
		Character = GetComponent<ThirdPersonCharacter> ();
	}

	void Update () {
		if (!GameUtility.AllowUserInput) {
			return;
		}

		float h = 0f;
		float v = 0f;
		if (Input.GetKey (KeyCode.W)) v += 1f;
		if (Input.GetKey (KeyCode.S)) v -= 1f;
		if (InHighwayTrigger) {
			HighwayTriggerValue = Input.GetKey (KeyCode.A) ? -1f : Input.GetKey (KeyCode.D) ? 1f : 0f;
		} else {
			if (Input.GetKey (KeyCode.A)) h -= 1f;
			if (Input.GetKey (KeyCode.D)) h += 1f;
		}
		Character.Move (new Vector3 (h, 0f, v));

		if (Input.GetKeyDown (KeyCode.Space)) {
			Interact ();
		}
	}

	void Interact () {
		// A carried object that was destroyed counts as dropped.
		if (Carried) {
			Carried.transform.parent = null;
			Carried.StopCarrying ();
			Carried = null;
			return;
		}

		foreach (OpenableObject openable in FindObjectsOfType<OpenableObject> ()) {
			if (openable.PlayerInFront) {
				StartCoroutine (GameUtility.LookAtInteraction (openable.InteractionLookTarget, 8f, gameObject));
				StartCoroutine (GameUtility.StopUserInputForTime (0.5f));
				openable.TryOpen ();
				return;
			}
		}

		CarriableMind mind = Touched as CarriableMind;
		if (Touched && (!mind || mind.Ready)) {
			Carried = Touched;
			Carried.transform.parent = transform;
			Carried.StartCarrying ();
		}
	}

	void OnTriggerEnter (Collider other) {
		CarriableObject carriable = other.GetComponent<CarriableObject> ();
		if (carriable) {
			Touched = carriable;
		}
	}

	void OnTriggerExit (Collider other) {
		if (Touched && other.gameObject == Touched.gameObject) {
			Touched = null;
		}
	}
}
