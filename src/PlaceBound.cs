using UnityEngine;

/// <summary>
/// Square area on the ground around an event.
/// </summary>
public class PlaceBound {
	public Vector3 Center;
	public float HalfSize;

	public bool Contains (Vector3 position) {
		return Mathf.Abs (position.x - Center.x) <= HalfSize && Mathf.Abs (position.z - Center.z) <= HalfSize;
	}
}
