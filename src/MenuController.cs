/*
 * Main menu logic. On start it loads saved data and relabels the button Continue if loading
 * succeeded. StartGame jumps to a typed puzzle after a reset, resumes the saved scene, or loads
 * scene 1 when nothing is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour 
{
	public Text menuname;
	public Text puzzlenumber;

	// Use this for initialization
	void Start () 
	{
		Cursor.visible = true;
		GameData.Instance.LoadData();
		if(GameData.Instance.IsDataLoaded)
		{
			menuname.text = "Continue";
		}
	}

	public void ResetGame ()
	{
		GameData.Instance.ResetData();
		menuname.text = "New Game";
	}

	public void StartGame ()
	{
		Debug.Log("start game");
		int PuzzleNumber;
		// A number that parses from puzzlenumber overrides saved progress: data is reset and
		// marked loaded, ProgressID is set to that number, DebuggingPuzzle is turned on, and scene
		// 3 loads.
		if(int.TryParse(puzzlenumber.text, out PuzzleNumber))
		{
			ResetGame();
			Debug.Log("Reseting and Trying puzzle: " + PuzzleNumber);
			GameData.Instance.ResetData();
			GameData.Instance.IsDataLoaded = true;
			GameData.Instance.LocalCopyOfData.SceneID = 3;
			GameData.Instance.LocalCopyOfData.ProgressID = PuzzleNumber;
			GameData.Instance.DebuggingPuzzle = true;
			Application.LoadLevel(GameData.Instance.LocalCopyOfData.SceneID);
		}
		else if(GameData.Instance.IsDataLoaded)
		{
			Application.LoadLevel(GameData.Instance.LocalCopyOfData.SceneID);
		}
		else
		{
			Application.LoadLevel(1);
		}
	}

	public void QuitGame ()
	{
		Application.Quit();
	}
}
