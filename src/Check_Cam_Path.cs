/*
 * Runs a camera walkthrough along a SplineAnimator before play starts. On levels other than 1,
 * Enable_Walkthrough parents the main camera to this object and starts the spline. Level 1 skips
 * straight to Camera_Animation.Disable_Animations. The walkthrough ends when the spline's
 * passedTime reaches 1 or End_Walkthrough is called, and each ending logs an analytics event
 * before Camera_Animation.Start_Animation takes over.
 */
using UnityEngine;

public class Check_Cam_Path : MonoBehaviour {

	public SplineAnimator SA;
	public GameObject Cam_UI, Instantiated_Canvas;
	public GameObject ButtonForward, ButtonBackward;

	void Awake  ()
	{
		Instantiated_Canvas.gameObject.SetActive (false);
		SA.enabled = false;
		SA = GetComponent <SplineAnimator>();
		ButtonForward.SetActive (false);
		ButtonBackward.SetActive (false);
	}

	public void Enable_Walkthrough ()
	{
		if (PlayerPrefs.GetInt ("Selected_Level", 1) != 1)
		{
			Instantiated_Canvas.gameObject.SetActive (true);
			Camera.main.transform.SetParent (this.transform);
			
			Camera.main.transform.localPosition = Vector3.zero;
			Camera.main.transform.localEulerAngles = new Vector3 (25, 0, 0);
			SA.enabled = true;
		}
		else
		{
			FindObjectOfType <Camera_Animation> ().Disable_Animations ();
		}
	}

	public void ApplySpeed (float S)
	{
		SA.speed = S;
	}

	void Update ()
	{
		if (SA.passedTime >= 1)
		{
			AnalyticsManager.LogEvent_GA ("Walkthrough", "Finish", PlayerPrefs.GetInt ("Selected_Level", 1));
			FinishWalkthrough ();
		}
	}

	void FinishWalkthrough ()
	{
		Instantiated_Canvas.gameObject.SetActive (false);
		enabled = false;
		SA.enabled = false;
		Cam_UI.GetComponent <Camera_Animation> ().Start_Animation ();
	}

	public void End_Walkthrough ()
	{
		AnalyticsManager.LogEvent_GA ("Walkthrough", "Skip", PlayerPrefs.GetInt ("Selected_Level", 1));
		FinishWalkthrough ();
	}

}
