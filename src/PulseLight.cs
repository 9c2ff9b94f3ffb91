using UnityEngine;

/// <summary>
/// Makes its light pulse until it is deactivated, then fades it out.
/// </summary>
public class PulseLight : MonoBehaviour {
	public float MinIntensity = 1f;
	public float MaxIntensity = 3f;
	public float Speed = 2f;

	Light PulsingLight;
	bool Active = true;

	void Awake () {
		PulsingLight = GetComponent<Light> ();
	}

	void Update () {
		if (Active) {
			PulsingLight.intensity = Mathf.Lerp (MinIntensity, MaxIntensity, (Mathf.Sin (Time.time * Speed) + 1f) * 0.5f);
		}
	}

	public void DeActivate () {
		Active = false;
		StartCoroutine (GameUtility.GraduallyDisappearOneLight (gameObject, 0.5f));
	}
}
