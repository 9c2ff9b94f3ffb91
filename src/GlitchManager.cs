/*
 * Plays a glitch sound and swaps which of two alternate cameras is enabled. BackToMainCam disables
 * both cameras and pauses the sound, and GlitchMainCam only enables the maincam effect.
 */
using UnityEngine;

public class GlitchManager : MonoBehaviour
{
	AudioSource glitchSFX;
	public GlitchEffect maincam;
	public Camera cam1;
	public Camera cam2;

	// Use this for initialization
	void Start ()
	{
		glitchSFX = GetComponent<AudioSource>();
	}
	
	public void SelectGlitchCam ()
	{
		if(!glitchSFX.isPlaying)
		{
			glitchSFX.Play();
		}

		// With both cameras off, Random.Range(0,2) returns 0 or 1 and picks one to enable;
		// otherwise each camera flips state.
		if(!cam1.enabled && !cam2.enabled)
		{
			int rand = Random.Range(0,2);
			if(rand == 0)
			{
				cam1.enabled = true;
				cam2.enabled = false;
			}
			else
			{
				cam1.enabled = false;
				cam2.enabled = true;
			}
		}
		else
		{
			cam1.enabled = !cam1.enabled;
			cam2.enabled = !cam2.enabled;
		}
	}

	public void BackToMainCam ()
	{
		cam1.enabled = false;
		cam2.enabled = false;
		glitchSFX.Pause();
	}

	public void GlitchMainCam ()
	{
		maincam.enabled = true;
	}
}
