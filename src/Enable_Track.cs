/*
 * In Awake, before any Start runs, loads the prefab "Track_" plus the stored Selected_Level (1 if
 * none is stored) from Resources. It spawns the prefab and gives its Track_Data's LD to the UI
 * manager and its S to the spline animator.
 */
using UnityEngine;



public class Enable_Track : MonoBehaviour 

{
	public int Selected_Track;
	public SplineAnimator SA;

	public UI_Manager UM;
	Transform T;
	void Awake ()

	{

		Selected_Track = PlayerPrefs.GetInt ("Selected_Level", 1);
		GameObject g = Instantiate (Resources.Load ("Track_" + Selected_Track)) as GameObject;

		UM.LD = g.GetComponent<Track_Data>().LD;
		SA.spline = g.GetComponent<Track_Data> ().S;
	}

}
