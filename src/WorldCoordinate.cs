/// <summary>
/// Grid cell of one 40-unit ground tile.
/// </summary>
[System.Serializable]
public class WorldCoordinate {
	public int X;
	public int Z;
}
