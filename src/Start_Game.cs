using UnityEngine;

/// <summary>
/// On the main camera of the gameplay scene. Holds the goal's magnet prefab and starts the level.
/// </summary>
public class Start_Game : MonoBehaviour {

	public GameObject MagnetPrefab;

	void Start ()
	{
		// By now Enable_Track has loaded the track and its spline (Awake). The short wait lets every
		// Start run and Walkthrough_Speed_Controller apply its first speed (at 0.1 s) before the
		// walkthrough, or the play UI on level 1, begins.
		Invoke ("Begin_Level", 0.2f);
	}

	void Begin_Level ()
	{
		FindObjectOfType <Check_Cam_Path> ().Enable_Walkthrough ();
	}

}
