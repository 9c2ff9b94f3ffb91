/*
 * Shows the TextMesh choices for one sentence of a ScriptReader and lets A and D move a highlight
 * between them. ShowQueries fades the choices to a dim alpha and only enables input once each fade
 * completes. HideQueries blocks input at once and deactivates the object when the fades finish.
 * SelectedQueryID stays -1 until the first key press, and keys play the owner's sounds.
 */
using UnityEngine;

public class Query : MonoBehaviour {

	public TextMesh[] Selections;
	[HideInInspector]
	public int SelectedQueryID = -1;
	[HideInInspector]
	public bool AllowSelection;
	public ScriptReader Owner;

	// Use this for initialization
	void Start () 
	{
		foreach (TextMesh t in Selections) 
		{
			// A near-zero duration fade makes every choice start invisible.
			LeanTween.alpha (t.gameObject, 0f, 0.001f).setEase (LeanTweenType.easeInOutExpo);
		}
	}

	public void HideQueries(float TransitionTime)
	{
		AllowSelection = false;

		foreach (TextMesh t in Selections) 
		{
			LeanTween.alpha (t.gameObject, 0f, TransitionTime).setEase (LeanTweenType.easeInOutExpo).setOnComplete(DisableThisObject);
		}
	}

	public void ShowQueries(float TransitionTime)
	{
		foreach (TextMesh t in Selections) 
		{
			LeanTween.alpha (t.gameObject, 0.2f, TransitionTime + 0.4f).setEase (LeanTweenType.easeInOutExpo).setOnComplete(EnableInput);
		}
	}

	public void Select(int number)
	{
		for(int i = 0; i < Selections.Length; i++)
		{
			// The chosen index fades to full alpha and every other choice to 0.1.
			float target = 0.1f;
			if(number == i)
			{
				target = 1f;
				
			}
			LeanTween.alpha (Selections[i].gameObject, target, 0.5f).setEase (LeanTweenType.easeInOutExpo);
		}
	}

	void Update ()
	{
		if(AllowSelection)
		{
			if(Input.GetKeyUp(KeyCode.A))
			{
				// The first A press selects index 0 instead of stepping left; later presses stop
				// at 0.
				if(SelectedQueryID == -1)
				{
					SelectedQueryID = 0;
					Owner.SFXSource.clip = Owner.SFXs[4];
					Owner.SFXSource.Play();
					Select(SelectedQueryID);
				}
				else if(SelectedQueryID > 0)
				{
					SelectedQueryID -= 1;
					Owner.SFXSource.clip = Owner.SFXs[4];
					Owner.SFXSource.Play();
					Select(SelectedQueryID);
				}
			}
			else if(Input.GetKeyUp(KeyCode.D))
			{
				if(SelectedQueryID == -1)
				{
					// The first D press selects index 1, or 0 when there is a single choice; later
					// presses stop at the last index.
					if(Selections.Length > 1)
					{
						SelectedQueryID = 1;
					}
					else
					{
						SelectedQueryID = 0;
					}
					Owner.SFXSource.clip = Owner.SFXs[3];
					Owner.SFXSource.Play();
					Select(SelectedQueryID);
				}
				else if(SelectedQueryID < Selections.Length - 1)
				{
					SelectedQueryID += 1;
					Owner.SFXSource.clip = Owner.SFXs[3];
					Owner.SFXSource.Play();
					Select(SelectedQueryID);
				}
			}	
		}
	}

	void EnableInput()
	{
		AllowSelection = true;
	}

	void DisableThisObject()
	{
		gameObject.SetActive(false);
	}
}
