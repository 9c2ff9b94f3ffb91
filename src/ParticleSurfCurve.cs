using UnityEngine;

/// <summary>
/// Scales its particle system's velocity over lifetime by CurveVelMulti each frame.
/// </summary>
public class ParticleSurfCurve : MonoBehaviour {
	public float CurveVelMulti;

	ParticleSystem PS;
	Vector3 BaseVelocity;

	void Awake () {
		PS = GetComponent<ParticleSystem> ();
		ParticleSystem.VelocityOverLifetimeModule vel = PS.velocityOverLifetime;
		BaseVelocity = new Vector3 (vel.x.constant, vel.y.constant, vel.z.constant);
	}

	void Update () {
		ParticleSystem.VelocityOverLifetimeModule vel = PS.velocityOverLifetime;
		vel.x = BaseVelocity.x * CurveVelMulti;
		vel.y = BaseVelocity.y * CurveVelMulti;
		vel.z = BaseVelocity.z * CurveVelMulti;
	}
}
