/*
 * Gives every subclass lazily cached handles to scene-wide objects. Each property returns a static
 * field, filled by FindObjectOfType (or by object name for the light) on first read, or again once
 * the cached object is destroyed. The fields are static, so all subclasses share one cache.
 */
using UnityEngine;

/// <summary>
/// Base of the game's scripts: gives them the scene's single instances, looked up once and kept
/// until the object they point at is gone.
/// </summary>
public class MonoBehaviourHelper : MonoBehaviour {
	static CameraFollow camera;
	static ThirdPersonCharacter gameCharacter;
	static AudioManager audioManager;
	static GameState gameState;
	static GhostGirl ghostGirl;
	static PuzzleData puzzleData;
	static EnergyManager energyManager;
	static GroundGenerator groundGenerator;
	static GameObject globalLight;

	/// <summary>
	/// Unity's truth test treats a destroyed object as false, so a cache left over from an unloaded
	/// scene is refilled. When no such object exists, the search repeats on every read.
	/// </summary>
	static T Single<T> (ref T cache) where T : Object {
		if (!cache) {
			cache = FindObjectOfType<T> ();
		}
		return cache;
	}

	public CameraFollow GlobalCamera { get { return Single (ref camera); } }
	public ThirdPersonCharacter GlobalGameCharacter { get { return Single (ref gameCharacter); } }
	public AudioManager GlobalAudioManager { get { return Single (ref audioManager); } }
	public GameState GlobalGameState { get { return Single (ref gameState); } }
	public GhostGirl GlobalGhostGirl { get { return Single (ref ghostGirl); } }
	public PuzzleData GlobalPuzzleData { get { return Single (ref puzzleData); } }
	public EnergyManager GlobalEnergyManager { get { return Single (ref energyManager); } }
	public GroundGenerator GlobalGroundGenerator { get { return Single (ref groundGenerator); } }
	/// <summary>
	/// This one is not cached itself: it reads PuzzlePool from the cached generator on each call.
	/// </summary>
	public PoolManager GlobalPuzzlePoolManager { get { return GlobalGroundGenerator.PuzzlePool; } }

	public GameObject GlobalLight {
		get {
			if (!globalLight) {
				globalLight = GameObject.Find ("GlobalLight");
			}
			return globalLight;
		}
	}
}
