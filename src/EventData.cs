/*
 * Maps a WorldCoordinate to its tile centre at y 0, and back again. GetPuzzleID and GetEventID
 * search the scene's PuzzleData arrays for the first entry whose centre has exactly the given x
 * and z, and return its index, or -1 when no entry matches.
 */
using UnityEngine;

/// <summary>
/// Tile arithmetic for events: a coordinate's tile centre is coord x 40 on x and z.
/// </summary>
public static class EventData {
	const float TileSize = 40f;

	public static Vector3 GetEventWorldPosition (WorldCoordinate coord) {
		return new Vector3 (coord.X * TileSize, 0f, coord.Z * TileSize);
	}

	public static PlaceBound GetEventPlaceBound (WorldCoordinate coord, float ratio) {
		// With a ratio of 0.5 the half-size is 20, so the square spans the whole 40-unit tile
		// around the centre.
		return new PlaceBound { Center = GetEventWorldPosition (coord), HalfSize = ratio * TileSize };
	}

	public static int GetPuzzleID (Vector3 position) {
		EventInfo[] infos = Object.FindObjectOfType<PuzzleData> ().EventInfos;
		for (int i = 0; i < infos.Length; i++) {
			if (IsTileAt (infos[i].Coord, position)) return i;
		}
		return -1;
	}

	public static int GetEventID (Vector3 position) {
		WorldCoordinate[] coords = Object.FindObjectOfType<PuzzleData> ().EventGroundCoords;
		for (int i = 0; i < coords.Length; i++) {
			if (IsTileAt (coords[i], position)) return i;
		}
		return -1;
	}

	static bool IsTileAt (WorldCoordinate coord, Vector3 position) {
		Vector3 centre = GetEventWorldPosition (coord);
		return centre.x == position.x && centre.z == position.z;
	}
}
