/*
 * Detects the ball dropping below the height of the "Fall_Detector" object and returns it to the
 * Last_Position held by the "Cam_UI" object's Input_Control. Each fall is counted in UI_Manager
 * and answered with a sound and a hidden trail. A chain of Invoke calls then freezes and moves the
 * ball, restores physics 0.1 s later, and restores the trail 0.3 s after that.
 */
using UnityEngine;

public class Ball_Fall_Control : MonoBehaviour {

	public TrailRenderer TR;
	public float MinHeight;
	public bool isStarted;
	public Input_Control IC;
	UI_Manager UM;

	void Start ()
	{
		isStarted = false;
		Invoke ("StartNow", 0.5f);
		UM = FindObjectOfType<UI_Manager> ();
	}

	void StartNow ()
	{
		MinHeight = GameObject.FindWithTag ("Fall_Detector").transform.position.y;
		isStarted = true;
	}

	void Update ()
	{
		if (isStarted && !IC.IsCompleted)
		{
			if (transform.position.y <= MinHeight)
			{
				// Cleared first so one fall runs OnBallFall only once, until OnSendBack sets it
				// again.
				isStarted = false;
				OnBallFall ();
			}
		}
	}

	void OnBallFall ()
	{
		Invoke ("OnSendBack", 0.01f);
		if (UM)
		{
			UM.TotalFalls += 1;
		}
		GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("AudioVolume", 1f);
		GetComponent <AudioSource> ().Play ();
		if (TR)
		{
			TR.enabled = false;
		}
	}

	void OnSendBack ()
	{
		GetComponent <Rigidbody> ().isKinematic = true;
		transform.position = GameObject.FindWithTag ("Cam_UI").GetComponent <Input_Control> ().Last_Position;
		GetComponent <Rigidbody> ().velocity = Vector3.zero;
		isStarted = true;
		Invoke ("Enable_Physics", 0.1f);
	}

	void Enable_Physics ()
	{
		Invoke ("Enable_Trail", 0.3f);
		GetComponent <Rigidbody> ().isKinematic = false;
	}

	void Enable_Trail ()
	{
		if (TR)
		{
			TR.enabled = true;
		}
	}
}
