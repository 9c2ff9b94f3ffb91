using UnityEngine;

/// <summary>
/// Where the maps and event grounds lie. EventInfos holds one entry per map (index = map ID =
/// puzzle pool prefab index); EventGroundCoords holds one per event ground (index = event pool
/// prefab index).
/// </summary>
public class PuzzleData : MonoBehaviour {
	public EventInfo[] EventInfos;
	public WorldCoordinate[] EventGroundCoords;
}
