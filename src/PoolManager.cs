using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the instances of a set of ground prefabs; a returned instance is only deactivated, so it
/// is free to be handed out again.
/// </summary>
public class PoolManager : MonoBehaviour {
	public GameObject[] Prefabs;

	Dictionary<int, GameObject> Assets = new Dictionary<int, GameObject>();
	List<GameObject> Grounds = new List<GameObject>();

	/// <summary>
	/// The one instance of Prefabs[id], made on first use.
	/// </summary>
	public GameObject GetAsset (int id) {
		GameObject asset;
		if (!Assets.TryGetValue (id, out asset)) {
			asset = Instantiate (Prefabs[id]);
			Assets[id] = asset;
		}
		asset.SetActive (true);
		return asset;
	}

	/// <summary>
	/// A free ground instance, made from a random prefab when none is free.
	/// </summary>
	public GameObject GetAsset () {
		GameObject ground = Grounds.Find (g => !g.activeSelf);
		if (!ground) {
			ground = Instantiate (Prefabs[Random.Range (0, Prefabs.Length)]);
			Grounds.Add (ground);
		}
		ground.SetActive (true);
		return ground;
	}

	public void ResetAsset (GameObject asset) {
		asset.SetActive (false);
	}
}
