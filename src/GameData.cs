using UnityEngine;
using System.IO;

/// <summary>
/// The saved game. One instance is made in the menu scene and kept across scenes; the save is
/// GameCacheData as JSON in Application.persistentDataPath.
/// </summary>
public class GameData : MonoBehaviour {
	public static GameData Instance;

	[HideInInspector]
	public bool IsDataLoaded;
	[HideInInspector]
	public GameCacheData LocalCopyOfData = new GameCacheData ();
	[HideInInspector]
	public int CurrentProgressID;
	[HideInInspector]
	public bool DebuggingPuzzle;

	string SavePath {
		get { return Path.Combine (Application.persistentDataPath, "savegame.json"); }
	}

	void Awake () {
		if (Instance && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void LoadData () {
		if (!File.Exists (SavePath)) {
			return;
		}
		LocalCopyOfData = JsonUtility.FromJson<GameCacheData> (File.ReadAllText (SavePath));
		DebuggingPuzzle = false;
		IsDataLoaded = true;
	}

	public void SaveData () {
		LocalCopyOfData.SceneID = Application.loadedLevel;
		LocalCopyOfData.ProgressID = CurrentProgressID;

		ThirdPersonCharacter boy = FindObjectOfType<ThirdPersonCharacter> ();
		if (boy) {
			Vector3 p = boy.transform.position;
			LocalCopyOfData.BoyPosX = p.x;
			LocalCopyOfData.BoyPosY = p.y;
			LocalCopyOfData.BoyPosZ = p.z;
		}
		GhostGirl girl = FindObjectOfType<GhostGirl> ();
		if (girl) {
			Vector3 p = girl.transform.position;
			LocalCopyOfData.GirlPosX = p.x;
			LocalCopyOfData.GirlPosY = p.y;
			LocalCopyOfData.GirlPosZ = p.z;
		}
		CameraFollow cam = FindObjectOfType<CameraFollow> ();
		if (cam) {
			Vector3 p = cam.transform.position;
			LocalCopyOfData.CameraPositionX = p.x;
			LocalCopyOfData.CameraPositionY = p.y;
			LocalCopyOfData.CameraPositionZ = p.z;
		}

		Directory.CreateDirectory (Application.persistentDataPath);
		File.WriteAllText (SavePath, JsonUtility.ToJson (LocalCopyOfData));
	}

	public void ResetData () {
		if (File.Exists (SavePath)) {
			File.Delete (SavePath);
		}
		IsDataLoaded = false;
		LocalCopyOfData = new GameCacheData ();
		CurrentProgressID = 0;
		DebuggingPuzzle = false;
	}
}
