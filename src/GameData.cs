/*
 * Keeps one save record alive across scenes, and Awake destroys any later copy. LoadData replaces
 * LocalCopyOfData from the JSON file. SaveData writes the loaded scene index, CurrentProgressID
 * and three positions into the record before writing it out. ResetData deletes the file and
 * returns all four public fields to their defaults.
 */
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
		// Instance is a Unity object, so a destroyed earlier instance tests false and this one
		// takes over; if another live instance exists, this object is removed instead.
		if (Instance && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void LoadData () {
		// Without a file, LocalCopyOfData and IsDataLoaded stay as they were, so IsDataLoaded
		// staying false marks a fresh start.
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

		// The character, the ghost girl and the camera must all be in the scene, because each
		// one's transform is read.
		KeepPosition (FindObjectOfType<ThirdPersonCharacter> (), ref LocalCopyOfData.BoyPosX, ref LocalCopyOfData.BoyPosY, ref LocalCopyOfData.BoyPosZ);
		KeepPosition (FindObjectOfType<GhostGirl> (), ref LocalCopyOfData.GirlPosX, ref LocalCopyOfData.GirlPosY, ref LocalCopyOfData.GirlPosZ);
		KeepPosition (FindObjectOfType<CameraFollow> (), ref LocalCopyOfData.CameraPositionX, ref LocalCopyOfData.CameraPositionY, ref LocalCopyOfData.CameraPositionZ);

		// Creates the folder when it is missing, because WriteAllText cannot create it.
		Directory.CreateDirectory (Application.persistentDataPath);
		File.WriteAllText (SavePath, JsonUtility.ToJson (LocalCopyOfData));
	}

	static void KeepPosition (Component owner, ref float x, ref float y, ref float z) {
		Vector3 p = owner.transform.position;
		x = p.x;
		y = p.y;
		z = p.z;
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
