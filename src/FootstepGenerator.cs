using UnityEngine;

/// <summary>
/// The footsteps that lead from an opened footstep door.
/// </summary>
public class FootstepGenerator : MonoBehaviour {
	public ParticleSystem PS;
	[HideInInspector]
	public bool IsPlayingFootstep;

	public void StartAnimation () {
		IsPlayingFootstep = true;
		PS.Play ();
	}
}
