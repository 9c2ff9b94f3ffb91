using UnityEngine;

/// <summary>
/// Sets how fast the energy particles of the story props emit: on the journey, near an event, and
/// in the rain.
/// </summary>
public class EnergyManager : MonoBehaviourHelper {
	[SerializeField]
	float JourneyEmissionRate = 4f;
	[SerializeField]
	float EventDistEmissionRate = 12f;
	[SerializeField]
	float RainEmissionRate = 0f;

	public void ApplyJourneyVariables () {
		SetEmissionRate (JourneyEmissionRate);
	}

	public void ApplyEventDistVariables () {
		SetEmissionRate (EventDistEmissionRate);
	}

	public void ApplyRainVariables () {
		SetEmissionRate (RainEmissionRate);
	}

	void SetEmissionRate (float rate) {
		foreach (GameObject prop in GlobalGameState.PropEnergyArray) {
			foreach (ParticleSystem ps in prop.GetComponentsInChildren<ParticleSystem> ()) {
				ParticleSystem.EmissionModule emission = ps.emission;
				emission.rateOverTime = rate;
			}
		}
	}
}
