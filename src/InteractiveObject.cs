/*
 * Base for objects the player can interact with: it requires a box collider, holds a look target
 * and a player-in-front flag, and Interact does nothing unless overridden.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class InteractiveObject : MonoBehaviourHelper {
	public GameObject InteractionLookTarget;

	[HideInInspector]
	public bool PlayerInFront;

	public virtual void Interact () {
		// To be overridden
	}
}
