using UnityEngine;

public class AnimalSound : MonoBehaviourHelper {
	AudioSource Source;

	void Awake () {
		Source = GetComponent<AudioSource> ();
	}

	/// <summary>
	/// Plays a random animal clip from its start.
	/// </summary>
	public void RestartAnimalSound () {
		AudioClip[] clips = GlobalAudioManager.AnimalSounds;
		Source.Stop ();
		Source.clip = clips[Random.Range (0, clips.Length)];
		Source.Play ();
	}
}
