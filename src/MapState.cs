/// <summary>
/// Whether a map's puzzle has been beaten.
/// </summary>
public enum MapState {
	NotBeated,
	Beated
}
