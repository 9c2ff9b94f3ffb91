/*
 * Stage ending for the footstep puzzle: InitEnding fades in a light under this object after one
 * second and swings the camera to the ending target, and PlayEnding plays an appear sound, shows
 * the event girl and mask walking, fades the light out and removes the girl after two seconds.
 */
using UnityEngine;

public class FootstepEndingBehaviour : EndingBehaviour {
	public GameObject EventGirlMask;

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
		EventGirl.GetComponent<Animator> ().SetFloat ("Forward", 0.5f);
		Invoke ("DestroyEventGirl", 2f);
		StartCoroutine (GameUtility.GraduallyDisappearOneLightInChildrenNocheck (gameObject, 0.5f));
		base.PlayEnding (NextStageID);
	}

	void LightOnDoor0 () {
		StartCoroutine (GameUtility.GraduallyAppearOneLightInChildren (gameObject, 0.75f, 4.2f));
	}

	void DestroyEventGirl () {
		DestroyImmediate (EventGirl);
	}
}
