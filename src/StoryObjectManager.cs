/*
 * Holds the story objects and screen faders. At start it fades the screen out and blocks character
 * input for the fade's length, and at the ending it fades the audio source to silence.
 */
using UnityEngine;
using System.Collections;

public class StoryObjectManager : MonoBehaviour {

    public StoryObject[] StoryObjects;
    public ScreenFader fadein;
    public ScreenFader fadeout;
    public ThirdPersonCharacter gamecharacter;
    public AudioSource audio;

	// Use this for initialization
	void Start () 
    {
        fadeout.FadeOut();
        gamecharacter.StopInputAndResetIn(fadeout.FadeOutTime);
	}

    public void StartVolumeDown()
    {
        // Damping 0.4 brings the volume to zero after 2.5 seconds.
        StartCoroutine(GraduallyDisappearAudio(0.4f));
    }
    public IEnumerator GraduallyDisappearAudio(float damping)
    {
        float progress = 0f;
        float startvolume = audio.volume;
        while (audio.volume > 0f)
        {
            progress += Time.deltaTime * damping;
            audio.volume = Mathf.Lerp(startvolume, 0f, progress);

            yield return null;
        }
    }
}
