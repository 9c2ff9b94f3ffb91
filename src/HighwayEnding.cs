/*
 * Ending for the highway stage. InitEnding acts only while the ground owner's ending isn't ready,
 * so calls made after that are ignored; it fades in a light under this object and swings the
 * camera to the ending target. PlayEnding plays the appear sound, shows the event girl and mask
 * walking, fades the light out, destroys the girl after two seconds and then runs the base ending.
 */
using UnityEngine;

public class HighwayEnding : EndingBehaviour {
	public GameObject EventGirlMask;
	
	public override void InitEnding () {
		if (!GroundOwner.IsEndingReady) {
			base.InitEnding ();
			LightOnDoor0 ();
			GlobalCamera.LookAtObjectAndComeback (EndingCameraTarget, 0.6f, 3.2f);
		}
	}
	
	public override void PlayEnding (int NextStageID)
	{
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
		StartCoroutine (GameUtility.GraduallyAppearOneLightInChildren (gameObject, 3f, 4.2f));
	}
	
	void DestroyEventGirl () {
		DestroyImmediate (EventGirl);
	}
}
