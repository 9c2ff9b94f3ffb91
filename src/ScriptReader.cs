/*
 * Runs an opening sequence of sentences, each paired with the Query at the same index. ShowWord
 * fades the sentence in and enables Space when the fade completes. Space advances only once the
 * current Query has a selection. GotoNextSentence then fades out, hides the choices and schedules
 * the next ShowWord after TransitionTime plus that sentence's PostDelayTime. After the last
 * sentence the screen fades, the music eases to silence, and scene 2 loads 6 seconds later.
 */
using UnityEngine;
using System.Collections;

public class ScriptReader : MonoBehaviour 
{
	public Sentence[] Script;
	public Query[] Queries;
	public AudioClip[] SFXs;
	public AudioSource SFXSource;
	int CurrentScriptID;
	TextMesh Display;
	bool AllowInput;
	public GameObject ScreenFadeOut;
	public GameObject ScreenFadeIn;
	float TransitionTime = 2.5f;
	// Use this for initialization
	void Start ()
	{
		Cursor.visible = false;
		ScreenFadeOut.GetComponent<ScreenFader>().FadeOut();
		Display = GetComponent<TextMesh>();
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		if(AllowInput)
		{
			if(Input.GetKeyUp(KeyCode.Space))
			{
				if(Queries[CurrentScriptID].SelectedQueryID == -1)
				{
					return;
				}

				SFXSource.clip = SFXs[0];
				SFXSource.Play();

				DisableInput();
				GotoNextSentence();
			}
		}
	}

	void Init ()
	{ 	
		LeanTween.alpha (Display.gameObject, 0f, TransitionTime).setEase(LeanTweenType.easeInOutSine);
		CurrentScriptID = 0;
		// An empty Script shows nothing. Queries needs at least as many entries as Script, since
		// both are indexed by CurrentScriptID.
		if(Script.Length >= CurrentScriptID + 1)
		{
			Invoke("ShowWord", TransitionTime + Script[CurrentScriptID].PostDelayTime);
		}
	}

	void GotoNextSentence ()
	{
		SFXSource.clip = SFXs[2];
		SFXSource.Play();
		LeanTween.alpha (Display.gameObject, 0f, TransitionTime).setEase(LeanTweenType.easeInOutSine);
		Queries[CurrentScriptID].HideQueries(TransitionTime);
		CurrentScriptID += 1;
		if(Script.Length >= CurrentScriptID + 1)
		{
			Invoke("ShowWord", TransitionTime + Script[CurrentScriptID].PostDelayTime);
			// A Query with one choice is auto-selected after 6.9 seconds, so Space can advance
			// without any A or D press.
			if(Queries[CurrentScriptID].Selections.Length == 1)
			{
				StartCoroutine(DelayedExecute(Queries[CurrentScriptID], 6.9f));
			}
		}
		else
		{
			EndOpening();
		}
	}

	IEnumerator DelayedExecute(Query query,float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		query.SelectedQueryID = 0;
		query.Select(0);
	}

	void ShowWord ()
	{
		Display.text = Script[CurrentScriptID].Content;
		LeanTween.alpha (Display.gameObject, 1f, TransitionTime).setEase(LeanTweenType.easeInOutExpo).setOnComplete(EnableInput);
		SFXSource.clip = SFXs[1];
		SFXSource.Play();
		Queries[CurrentScriptID].gameObject.SetActive(true);
		Queries[CurrentScriptID].ShowQueries(TransitionTime);
	}

	void EnableInput ()
	{
		AllowInput = true;
	}

	void DisableInput ()
	{
		AllowInput = false;
	}

	void GoToNextScene ()
	{
		Application.LoadLevel(2);
	}

	void EndOpening ()
	{
		ScreenFadeIn.GetComponent<ScreenFader>().FadeIn();
		Invoke("GoToNextScene", 6f);

		AudioSource audio = GetComponent<AudioSource>();
		
		StartCoroutine(VolumeSmoothRoutine(audio,0.5f,0f));
	}

	private IEnumerator VolumeSmoothRoutine(AudioSource audio,float damping,float target)
	{
		float progress = 0;
		float startVolume = audio.volume;
		// Progress rises by damping per second, so with damping 0.5 the volume reaches the target
		// after about 2 seconds. The last assignment pins the exact target.
		while (audio.volume > target)
		{
			progress += Time.deltaTime * damping;
			audio.volume = Mathf.Lerp(startVolume, target, progress);
			yield return null;
		}
		audio.volume = target;
	}
}
