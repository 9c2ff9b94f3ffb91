/*
 * Turns a floor switch on and off as the player enters or leaves it. Entering plays a switch sound
 * and runs a coroutine that raises the material's rim power to 35 and fades a light up; only when
 * that finishes does it set the character's InHighwayTrigger flag, which Highway reads to move the
 * doors. Leaving clears the flag at once, stops the move sound a tenth of a second later and fades
 * back to rim power 2 with the light dimming.
 */
using UnityEngine;
using System.Collections;

public class HighwayTrigger : MonoBehaviourHelper {
	private ThirdPersonUserControl CharacterControl;
	private Material mat;
	public Light shadowmaker;
	public Highway HighwayComp;

	// Sounds
	public AudioClip TurnOnSwitchClip;
	private AudioSource TriggerSFX;

	// Use this for initialization
	void Start () {
		CharacterControl = GlobalGameCharacter.GetComponent<ThirdPersonUserControl> ();
		mat = GetComponent<Renderer> ().material;
		TriggerSFX = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!CharacterControl.InHighwayTrigger) {
			return;
		}
		if (Input.GetKey (KeyCode.A)) {
			HighwayComp.Move (CharacterControl.HighwayTriggerValue * -1.0f);
		} else if (Input.GetKey (KeyCode.D)) {
			HighwayComp.Move (CharacterControl.HighwayTriggerValue * -1.0f);
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player") {
			PlayTurnOnSound ();
			// Stops a fade still running from the previous enter or exit, so two coroutines don't
			// both drive the material and light.
			StopAllCoroutines ();
			StartCoroutine (ChangeColor (3f, 35f, true));
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject.name == "Player") {
			CharacterControl.InHighwayTrigger = false;
			Invoke ("StopMoveSound", 0.1f);
			StopAllCoroutines ();
			StartCoroutine (ChangeColor (3f, 2f, false));
		}
	}

	void StopMoveSound () {
		HighwayComp.SoundFX.Stop ();
	}

	void PlayTurnOnSound () {
		TriggerSFX.loop = false;
		TriggerSFX.clip = TurnOnSwitchClip;
		TriggerSFX.Play ();
	}

	/// <summary>
	/// damping sets the speed: at 3, progress i reaches 1 after about a third of a second while the
	/// light moves between 0 and 5 intensity.
	/// </summary>
	IEnumerator ChangeColor (float damping, float target, bool activate) {
		float i = 0.0f;
		float org = mat.GetFloat ("_RimPower");
		while (i < 1.0f) {
			i += Time.deltaTime * damping;
			mat.SetFloat ("_RimPower", Mathf.Lerp(org, target, i));
			if(activate){
				shadowmaker.intensity = i * 5f;
			} else {
				shadowmaker.intensity = (1f - i) * 5f;
			}
			
			yield return null;
		}

		// On exit the flag was already cleared, so this only sets it again to false once the fade
		// is done.
		if (activate) {
			CharacterControl.InHighwayTrigger = true;
		} else {
			CharacterControl.InHighwayTrigger = false;
		}
	}
}
