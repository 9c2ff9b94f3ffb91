using System;
using System.Collections.Generic;
using UnityEngine;
public class GroundGenerator : MonoBehaviourHelper {

	public GameObject Target;
	public PoolManager GeneralPool;
	public PoolManager PuzzlePool;
	public PoolManager EventPool;
	public int Size = 40;
	float[] AnchorPos = new float[2];
	float[] AnchorPosPrev = new float[2];
	float[] RandRotation = new float[4];
	[HideInInspector]
	public List<MeshRenderer> Plants = new List<MeshRenderer>();
	[HideInInspector]
	public GameObject[] MapObjects = new GameObject[9];
	[HideInInspector]
	public List<FlockController> FlockButterflies = new List<FlockController>();

	GameObject[] MapObjectsTmp = new GameObject[9];
	Vector3[] CurrentMapPositions = new Vector3[9];
	float[] CoordRange = new float[3];
	void Start () 
	{
		CoordRange[0] = Size * -1.0f;
		CoordRange[1] = 0f;
		CoordRange[2] = Size * 1.0f;
		RandRotation[0] = 0f;
		RandRotation[1] = 90f;
		RandRotation[2] = 180f;
		RandRotation[3] = 270f;

		AnchorPos[0] = Mathf.Floor((Target.transform.position.x + (Size * 0.5f)) / Size) * Size;
		AnchorPos[1] = Mathf.Floor((Target.transform.position.z + (Size * 0.5f)) / Size) * Size;
		Array.Copy(AnchorPos,AnchorPosPrev,AnchorPos.Length);

		float tDelay = 0.5f;
		Invoke("Init",tDelay);
		InvokeRepeating("PlantsVisibilityAndShadowCasterOptimizer",tDelay,0.2f);
		InvokeRepeating("ButterflyVisibilityAndShadowCasterOptimizer",tDelay,0.2f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		ZoneSync();
	}

	void ZoneSync ()
	{
		AnchorPos[0] = Mathf.Floor((Target.transform.position.x + (Size * 0.5f)) / Size) * Size;
		AnchorPos[1] = Mathf.Floor((Target.transform.position.z + (Size * 0.5f)) / Size) * Size;
		
		if(AnchorPos[0] != AnchorPosPrev[0] || AnchorPos[1] != AnchorPosPrev[1])
		{
			UpdateMapPositions();
			ZoneReLink();
			Array.Copy(AnchorPos,AnchorPosPrev,AnchorPos.Length);
		}
	}

	void UpdateMapPositions ()
	{
		int Counter = 0;
		for(int i = 0; i < CoordRange.Length; i = i + 1)
		{
			for(int j = 0; j < CoordRange.Length; j = j + 1)
			{
				Vector3 p = new Vector3(CoordRange[i] + AnchorPos[0], 0f, CoordRange[j] + AnchorPos[1]);
				CurrentMapPositions[Counter] = p;
				Counter += 1;
			}
		}
	}

	void Init ()
	{
		ZoneSync();
		UpdateMapPositions();

		for(int i = 0; i < CurrentMapPositions.Length; i++)
		{
			SetupGroundWithPosition(CurrentMapPositions[i], ref MapObjects[i]);
		}
		GlobalGameCharacter.gameObject.GetComponent<Rigidbody>().useGravity = true;
	}

	void SetupGroundWithPosition (Vector3 Position, ref GameObject MapObject)
	{
		int PID = EventData.GetPuzzleID(Position);
		if(PID > -1)
		{
			MapObject = PuzzlePool.GetAsset(PID);
			MapObject.transform.position = Position;
#if UNITY_EDITOR
			Debug.Log("GetGroundAt : Puzzle " + PID);
#endif
			return;
		}
		PID = EventData.GetEventID(Position);
		if(PID > -1)
		{
			MapObject = EventPool.GetAsset(PID);
			MapObject.transform.position = Position;
#if UNITY_EDITOR
			Debug.Log("GetGroundAt : Event " + PID);
#endif
			return;
		}
		if(PID == -1)
		{
			MapObject = GeneralPool.GetAsset();
			MapObject.transform.position = Position;
			MapObject.GetComponentInChildren<TerranNoise>().GetPropsIn(Mathf.FloorToInt(Position.z / Size));
#if UNITY_EDITOR
			Debug.Log("GetGroundAt : General " + PID + " at Z " + Position.z);
#endif
			return;
		}
	}

	void PlantsVisibilityAndShadowCasterOptimizer ()
	{
		foreach (MeshRenderer m in Plants) 
		{
			if(!m) continue;
			if(!m.gameObject.transform.parent.gameObject.activeSelf) continue;
			float Distance = Vector3.Distance(m.gameObject.transform.position, GlobalCamera.transform.position);
			if(Distance > 55f)
			{
				m.gameObject.SetActive(false);
			}
			else if(Distance <= 55f && Distance > 35f)
			{
				m.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				m.receiveShadows = false;
				m.gameObject.SetActive(true);
			}
			else
			{
				m.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
				m.receiveShadows = true;
				m.gameObject.SetActive(true);
			}
		}
	}

	void ButterflyVisibilityAndShadowCasterOptimizer ()
	{
		if(!(GlobalPuzzleData.EventInfos[0].State == MapState.Beated))
		{ return; }
		foreach (FlockController f in FlockButterflies) 
		{
			if(!f) continue;
			if(!f.gameObject.transform.parent.gameObject.activeSelf) continue;
			float Distance = Vector3.Distance(f.gameObject.transform.position, GlobalCamera.transform.position);
			if(Distance > 35f)
			{
				f.gameObject.SetActive(false);
			}
			else
			{
				if(!f.gameObject.activeSelf)
				f.gameObject.SetActive(true);
			}
		}
	}

	bool Visibility (MeshRenderer m)
	{
		Vector2 Target = new Vector2(m.gameObject.transform.position.x, m.gameObject.transform.position.z);
		Vector2 Source = new Vector2(GlobalCamera.transform.position.x, GlobalCamera.transform.position.z);
		Vector2 Dif = (Source - Target).normalized;
		Vector2 Dif2 = new Vector2(GlobalCamera.transform.forward.x, GlobalCamera.transform.forward.z) * -1;
		float DeltaCos = Vector2.Dot(Dif, Dif2);
		if(DeltaCos > -0.2f)
		{ return false;}
		return true;
	}
	void ZoneReLink ()
	{
		int Counter = 0;
		for(int i = 0; i < CurrentMapPositions.Length; i++)
		{
			bool exist = false;
			for(int j = 0; j < MapObjects.Length; j++)
			{
				if(!MapObjects[j]) return; //it means some objects hasn't loaded yet
				if(MapObjects[j].transform.position.Equals(CurrentMapPositions[i]))
				{
					MapObjectsTmp[Counter] = MapObjects[j];
					exist = true;
					break;
				}
			}
			if(!exist)
			{
				SetupGroundWithPosition(CurrentMapPositions[i], ref MapObjectsTmp[Counter]);
			}
			Counter++;
		}
		ZoneClean ();
		Array.Copy(MapObjectsTmp, MapObjects, MapObjects.Length);
	}

	void ZoneClean ()
	{
		for(int i = 0; i < MapObjects.Length; i++)
		{
			bool Okay = false;
			for(int j = 0; j < CurrentMapPositions.Length; j++)
			{
				if(MapObjects[i].transform.position.Equals(CurrentMapPositions[j]))
				{
					Okay = true;
					break;
				}
			}
			if(!Okay) //Remove
			{
				if(MapObjects[i].tag == "EventGround")
				{
					PuzzlePool.ResetAsset(MapObjects[i]);
					MapObjects[i] = null;
				}
				else
				{
					MapObjects[i].GetComponentInChildren<TerranNoise>().ClearProps();
					GeneralPool.ResetAsset(MapObjects[i]);
					MapObjects[i] = null;
				}
			}
		}
	}
}
