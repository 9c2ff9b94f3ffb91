/*
 * Fills one ground tile with plants and an optional butterfly flock, and places story props on
 * request. Start reads the HeatMap red channel into a density array and visits every third entry.
 * Each visited value is checked against threshold bands, and a bush, small bush or tree goes at
 * the mesh vertex with the same index. Plant renderers and the flock are registered with the
 * global ground generator, which culls them by distance. GetPropsIn spawns story props at marker
 * positions and tracks them in the game state; ClearProps untracks and destroys them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TerranNoise : MonoBehaviourHelper {

	public Texture2D HeatMap;
	public GameObject[] Tree;
	public GameObject[] Bush;
	[Space(20)]
	public GameObject FlockCtrl;
	[Space(20)]
	public GameObject StoryPropParent;
	public int[] StoryZDepths;
	[Space(20)]
	public GameObject PropEnergyParticleObject;
	public GameObject[] Story1Props;
	public GameObject[] Story2Props;
	public GameObject[] Story3Props;
	public GameObject[] Story4Props;
	public GameObject[] Story5Props;
	[Space(10)]
	public GameObject StoryPropsPositionsParent;

	public float TreeThreshold = 0.9f;
	public float BushThresholdHigh = 0.8f;
	public float BushThresholdLow = 0.7f;
	/// <summary>
	/// Holds 900 values, so HeatMap can have at most 900 pixels. The mesh needs a vertex at every
	/// visited index that spawns a plant.
	/// </summary>
	float[] DensityArray = new float[900];
	Mesh mesh;
	void Awake ()
	{
		mesh = GetComponent<MeshFilter>().mesh;
	}
	void Start () 
	{
		Color[] pixels = HeatMap.GetPixels();
		for(int i = 0; i < pixels.Length; i = i + 1)
		{
			DensityArray[i] = pixels[i].r;
		}
		Vector3[] vertices = mesh.vertices;
		int j = 0;
		List<MeshRenderer> PlantMRs = new List<MeshRenderer>();
		// Stepping by 3 samples only a third of the values: indices 0, 3, 6 and so on up to 897.
		while(j < DensityArray.Length)
		{
			GameObject Plant = null;
			// Above BushThresholdLow up to BushThresholdHigh gives a big bush, up to TreeThreshold
			// a small bush, and up to 1 a tree. With the defaults, 0.75 gives a big bush, 0.85 a
			// small bush, 0.95 a tree, and 0.7 or less nothing.
			if(DensityArray[j] <= BushThresholdHigh && DensityArray[j] > BushThresholdLow)
			{
				//BIGBUSH
				Plant = Instantiate(Bush[UnityEngine.Random.Range(4,Bush.Length)]);
				Plant.transform.parent = transform;
				Plant.transform.localPosition = vertices[j];
				Plant.transform.localScale *= UnityEngine.Random.Range(0.5f, 1.2f);
				Plant.transform.localRotation *= Quaternion.Euler(0f,UnityEngine.Random.Range(0, 360f),0f);
			}
			else if(DensityArray[j] <= TreeThreshold && DensityArray[j] > BushThresholdHigh)
			{
				//Small bush
				Plant = Instantiate(Bush[UnityEngine.Random.Range(0,3)]);
				Plant.transform.parent = transform;
				Plant.transform.localPosition = vertices[j];
				Plant.transform.localScale *= UnityEngine.Random.Range(0.5f, 1.2f);
				Plant.transform.localRotation *= Quaternion.Euler(0f,UnityEngine.Random.Range(0, 360f),0f);
			}
			else if(DensityArray[j] <= 1f && DensityArray[j] > TreeThreshold)
			{
				//Tree
				Plant = Instantiate(Tree[UnityEngine.Random.Range(0,Tree.Length)]);
				Plant.transform.parent = transform;
				Plant.transform.localPosition = vertices[j];
				Plant.transform.localScale *= UnityEngine.Random.Range(1.2f, 2f);
				Plant.transform.localRotation *= Quaternion.Euler(0f,UnityEngine.Random.Range(0, 360f),0f);
			}
			j = j + 3;
			if(Plant != null)
				PlantMRs.Add(Plant.GetComponent<MeshRenderer>());
		}
		GlobalGroundGenerator.Plants.AddRange(PlantMRs);
		
		if(FlockCtrl)
		{
			// The flock starts inactive and is parented to this tile.
			GameObject f = Instantiate(FlockCtrl);
			f.transform.parent = transform;
			f.transform.position = gameObject.transform.position;
			GlobalGroundGenerator.FlockButterflies.Add (f.GetComponent<FlockController>());
			
			f.SetActive(false);
		}
	}

	public void GetPropsIn (int z)
	{
		GameObject[] StoryProps = new GameObject[0];

		// Band k covers z above StoryZDepths[k-1] up to StoryZDepths[k], with StoryZDepths read up
		// to index 5. A z outside every band leaves the empty array, so no props are made.
		if(z <= StoryZDepths[1] && z > StoryZDepths[0])
		{
			StoryProps = Story1Props;
		}
		else if(z <= StoryZDepths[2] && z > StoryZDepths[1])
		{
			StoryProps = Story2Props;
		}
		else if(z <= StoryZDepths[3] && z > StoryZDepths[2])
		{
			StoryProps = Story3Props;
		}
		else if(z <= StoryZDepths[4] && z > StoryZDepths[3])
		{
			StoryProps = Story4Props;
		}
		else if(z <= StoryZDepths[5] && z > StoryZDepths[4])
		{
			StoryProps = Story5Props;
		}

		if(StoryProps.Length < 1)
		{return;}

		foreach (Transform c in StoryPropsPositionsParent.transform) 
		{
			GameObject prop = Instantiate(StoryProps[UnityEngine.Random.Range(0,StoryProps.Length)]);
			// Takes the marker's x and z but keeps the prefab's own height.
			prop.transform.position = new Vector3(c.position.x,prop.transform.position.y,c.position.z);
			prop.transform.rotation = Quaternion.Euler(0f,UnityEngine.Random.Range(0, 360f),0f);
			prop.transform.parent = StoryPropParent.transform;

			GameObject energy = Instantiate(PropEnergyParticleObject);
			energy.transform.position = prop.transform.position;
			energy.transform.parent = prop.transform;

			GlobalGameState.PropEnergyArray.Add(prop);
		}
	}

	public void ClearProps ()
	{
		// Does nothing when no prop parent is set, since props are only ever parented there.
		if(!StoryPropParent) return;
		foreach (Transform c in StoryPropParent.transform) 
		{
			GlobalGameState.PropEnergyArray.Remove(c.gameObject);
			Destroy(c.gameObject);
		}
	}
}
