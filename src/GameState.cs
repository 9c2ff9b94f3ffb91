/*
 * Moves the game from one map event to the next. Start restores saved progress and positions, then
 * calls StartJourney, which sets the current map's place bound and the travel music. Update calls
 * EndJourney once the character enters that bound; EndJourney finds the event's spawned stage and
 * sets music and energy by its state. SetNextStage advances CurrentMapID, saves it and starts the
 * next journey, while CurrentEventStage carries the last reached stage between calls.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 全局游戏状态
/// </summary>
public class GameState : MonoBehaviourHelper {
	#region Variables
	[HideInInspector]
	public int CurrentMapID;

	[HideInInspector]
	public PlaceBound CurrentPlaceBound;

	[HideInInspector]
	public List<GameObject> PropEnergyArray = new List<GameObject>();

	public EventGround CurrentEventStage;

	[HideInInspector]
	public float CurrentAreaRatio;
	#endregion

	public GameObject ScreenFadeIn;

	public GameObject ScreenFadeOut;

	#region SFXAndTransitions
	public AudioClip[] StoryZoneSound;
	#endregion

	// Use this for initialization
	void Start () {
		// With ProgressID 3, entries 0, 1 and 2 of EventInfos are marked Beated, so every map
		// before the saved one counts as done.
		if (GameData.Instance && GameData.Instance.IsDataLoaded) {
			CurrentMapID = GameData.Instance.LocalCopyOfData.ProgressID;
			for (int i = 0; i < CurrentMapID; i++) {
				GlobalPuzzleData.EventInfos[i].State = MapState.Beated;
			}
		} else {
			CurrentMapID = 0;
			// Without loaded data the game starts at map 0 and writes a save at once, if a
			// GameData exists.
			if (GameData.Instance) {
				GameData.Instance.SaveData();
			}

		}

		if (GameData.Instance && GameData.Instance.IsDataLoaded) {
			Vector3 offset = Vector3.zero;
			// In puzzle debugging, the saved positions are added to the current event's world
			// position moved 60 units back on z, so all three objects start near that event.
			if (GameData.Instance.DebuggingPuzzle) {
				offset = EventData.GetEventWorldPosition (GlobalPuzzleData.EventInfos[CurrentMapID].Coord);
				offset = new Vector3 (offset.x, offset.y, offset.z - 60.0f);
			}
			GlobalGameCharacter.gameObject.transform.position = offset + new Vector3 (GameData.Instance.LocalCopyOfData.BoyPosX, GameData.Instance.LocalCopyOfData.BoyPosY, GameData.Instance.LocalCopyOfData.BoyPosZ);
			GlobalGhostGirl.gameObject.transform.position = offset + new Vector3 (GameData.Instance.LocalCopyOfData.GirlPosX, GameData.Instance.LocalCopyOfData.GirlPosY, GameData.Instance.LocalCopyOfData.GirlPosZ);
			GlobalCamera.gameObject.transform.position = offset + new Vector3 (GameData.Instance.LocalCopyOfData.CameraPositionX,GameData.Instance.LocalCopyOfData.CameraPositionY, GameData.Instance.LocalCopyOfData.CameraPositionZ);
		}


		ScreenFadeOut.GetComponent<ScreenFader>().FadeOut();
		GlobalAudioManager.SetSFXAndPlay(GlobalAudioManager.ForestDreamStartSFX);
		GlobalGameCharacter.StopInputAndResetIn (4.2f);
		StartJourney (2.75f);
	}

	void Update () {
		// The journey ends once the character reaches the current map's place, unless a stage is
		// still unfinished there.
		if ((!CurrentEventStage || CurrentEventStage.StageFinished) && CurrentPlaceBound.Contains (GlobalGameCharacter.transform.position)) {
			EndJourney (0.5f);
		}
	}

	public void SetNextStage(int MapID, float DelayLookAtTime) {
		// A call with the current ID does nothing, so it neither saves nor restarts the journey.
		if (CurrentMapID != MapID) {
			// The old map is marked Beated before CurrentMapID changes; after the assignment this
			// would mark the new map instead.
			GlobalPuzzleData.EventInfos [CurrentMapID].State = MapState.Beated;
			if(GameData.Instance) {
				GameData.Instance.CurrentProgressID = MapID;
				GameData.Instance.SaveData ();
			}

			CurrentMapID = MapID;
			StartJourney (DelayLookAtTime);
			GlobalAudioManager.AnimalSFXSource.RestartAnimalSound ();
		}
	}

	void StartJourney(float DelayLookAtTime) {

		CurrentAreaRatio = 0.18f;


		// Maps 4 and 14 use a larger place bound ratio, 0.27, than the 0.18 used elsewhere.
		if (CurrentMapID == 4 || CurrentMapID == 14) {
			CurrentPlaceBound = EventData.GetEventPlaceBound (GlobalPuzzleData.EventInfos [CurrentMapID].Coord, 0.27f);
		} else {
			CurrentPlaceBound = EventData.GetEventPlaceBound (GlobalPuzzleData.EventInfos [CurrentMapID].Coord, CurrentAreaRatio);
		}
			
		GlobalGhostGirl.StartPointing (DelayLookAtTime);

		// CurrentEventStage still holds the stage reached last. After a rain puzzle it stays set
		// and the after-rain music starts 0.315 s later; otherwise it is cleared, so Update ends
		// the next journey on reaching the bound alone.
		if (CurrentEventStage && CurrentEventStage.EventGroundState == EventGround.State.RainPuzzle) {
			Invoke ("StartAfterRainBGM", 0.315f);
		} else {
			float volumeTransitionLength = 0.5f;
			GlobalAudioManager.ToggleVolumeDown (volumeTransitionLength);
			GlobalAudioManager.ToggleAmbienceVolumeUp (volumeTransitionLength);
			CurrentEventStage = null;
		}
			
		GlobalEnergyManager.ApplyJourneyVariables ();
	}

	void StartAfterRainBGM() {
		float volumeTransitionLength = 0.2f;
		GlobalAudioManager.SetBGMAndPlay (GlobalAudioManager.AfterRainBGM);
		GlobalAudioManager.ToggleVolumeUp (volumeTransitionLength);
	}

	public void EndJourney(float DelayBeforeRest) {
		GlobalGhostGirl.StartResting (DelayBeforeRest);
		// Instantiated objects are named after their prefab plus "(Clone)", so this finds the
		// stage spawned for the current map, which Update then waits on until StageFinished.
		CurrentEventStage = GameObject.Find(GlobalPuzzlePoolManager.Prefabs[CurrentMapID].name + "(Clone)").GetComponent<EventGround>();
		if (CurrentEventStage.EventGroundState == EventGround.State.Puzzle) {
			float volumeTransitionLength = 0.32f;
			GlobalAudioManager.SetBGMAndPlay (GlobalAudioManager.PuzzleMainBGM);
			GlobalAudioManager.ToggleVolumeUp (volumeTransitionLength);
			GlobalAudioManager.ToggleAmbienceVolumeDown (volumeTransitionLength);
			GlobalEnergyManager.ApplyEventDistVariables ();
		} else if (CurrentEventStage.EventGroundState == EventGround.State.Flashback) {
			float volumeTransitionLength = 0.3f;
			GlobalAudioManager.ToggleAmbienceVolumeDown (volumeTransitionLength);
			GlobalEnergyManager.ApplyEventDistVariables ();
		} else if (CurrentEventStage.EventGroundState == EventGround.State.RainPuzzle) {
			float volumeTransitionLength = 0.5f;
			GlobalAudioManager.SetBGMAndPlay (GlobalAudioManager.RainPuzzleBGM);
			GlobalAudioManager.ToggleAmbienceVolumeDown (volumeTransitionLength);
			GlobalAudioManager.ToggleVolumeUpWithLimit (volumeTransitionLength, 0.66666f);
			GlobalEnergyManager.ApplyRainVariables ();
		}
	}




}
