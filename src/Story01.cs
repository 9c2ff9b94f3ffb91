using UnityEngine;

/// <summary>
/// The story door of a story zone: it opens as any door does, and opening it finishes the story
/// event.
/// </summary>
public class Story01 : OpenableObject {
	[HideInInspector]
	public bool StoryEventFinished;

	void Start () {
		Anim = GetComponent<Animator> ();
		ObjectSFX = GetComponent<AudioSource> ();
	}

	public override void TryOpen () {
		base.TryOpen ();
		if (IsOpen) {
			StoryEventFinished = true;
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
}
