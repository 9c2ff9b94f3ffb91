/// <summary>
/// Serializable pair of a text Content and a float PostDelayTime, so Unity and JsonUtility can
/// store it.
/// </summary>
[System.Serializable]
public class Sentence {
	public string Content;
	public float PostDelayTime;
}
