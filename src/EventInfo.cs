/*
 * Serializable pair of an event's WorldCoordinate and its MapState.
 */
using UnityEngine;
[System.Serializable]
public class EventInfo {
	public WorldCoordinate Coord;
	public MapState State;
}
