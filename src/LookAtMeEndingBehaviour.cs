/*
 * Ending for the look-at-me puzzle: InitEnding fades in a light under this object after one second
 * and swings the camera to the ending target. PlayEnding plays the appear sound, shows the event
 * girl and mask walking slightly faster than in the other endings, destroys her after 1.5 s, fades
 * the light, runs the base ending and then resets the puzzle system's texture.
 */
using UnityEngine;

public class LookAtMeEndingBehaviour : EndingBehaviour {
	public GameObject EventGirlMask;
	public LookAtMeSystem PuzzleSystem;

	public override void InitEnding () {
		base.InitEnding ();
		Invoke ("LightOnDoor0", 1f);
		GlobalCamera.LookAtObjectAndComeback (EndingCameraTarget, 0.5f, 4.2f);
	}

	public override void PlayEnding (int NextStageID) {
		AudioSource aud = GetComponent<AudioSource> ();
		aud.clip = GlobalAudioManager.GetSFX ("Appear1");
		aud.pitch = 1f;
		aud.volume = 0.4f;
		aud.PlayDelayed (0.22f);

		EventGirl.SetActive (true);
		EventGirlMask.SetActive (true);
		EventGirl.GetComponent<Animator> ().SetFloat ("Forward", 0.6f);
		Invoke ("DestroyEventGirl", 1.5f);
		StartCoroutine (GameUtility.GraduallyDisappearOneLightInChildrenNocheck (gameObject, 0.5f));
		base.PlayEnding (NextStageID);

		PuzzleSystem.ResetTexture ();
	}

	void LightOnDoor0 () {
		StartCoroutine (GameUtility.GraduallyAppearOneLightInChildren (gameObject, 3.5f, 4.2f));
	}

	void DestroyEventGirl () {
		DestroyImmediate (EventGirl);
	}
}
