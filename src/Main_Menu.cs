using UnityEngine;

/// <summary>
/// Main menu (scene 1): level choice, store and exit.
/// </summary>
public class Main_Menu : MonoBehaviour {

	public GameObject Panel_Level_Choice;

	void Start ()
	{
		// Level_Request asks this scene to go straight to the level choice.
		if (Store_Script.Level_Request)
		{
			Store_Script.Level_Request = false;
			Open_Level_Choice ();
		}
		else
		{
			Panel_Level_Choice.SetActive (false);
		}
	}

	public void Open_Level_Choice ()
	{
		Panel_Level_Choice.SetActive (true);
	}

	public void Close_Level_Choice ()
	{
		Panel_Level_Choice.SetActive (false);
	}

	/// <summary>
	/// Played levels and the first unplayed one can be chosen; it is played in shots mode.
	/// </summary>
	public void Select_Level (int Level)
	{
		int Max_Open = Mathf.Min (PlayerPrefs.GetInt ("Levels_Played", 0) + 1, MaximumLevelManager.MaxTotalLevels);
		if (Level < 1 || Level > Max_Open)
		{
			return;
		}
		PlayerPrefs.SetInt ("Selected_Level", Level);
		PlayerPrefs.SetInt ("GameMode", 0);
		PlayerPrefs.Save ();
		Detect_Exit_Button.isVisited = true;
		FindObjectOfType <Loading_Manager> ().Load_Level (3, 0.1f, false, false);
	}

	public void Open_Store ()
	{
		Detect_Exit_Button.isVisited = true;
		FindObjectOfType <Loading_Manager> ().Load_Level (2, 0.1f, false, false);
	}

	public void Exit_Game ()
	{
		Application.Quit ();
	}

}
