using UnityEngine;

/// <summary>
/// Something the player can pick up with Space and carry.
/// </summary>
public abstract class CarriableObject : MonoBehaviour {
	public abstract void StartCarrying ();
	public abstract void StopCarrying ();
}
