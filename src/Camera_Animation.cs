/*
 * Eases the main camera into its play view. Awake zeroes the camera's local pose and hides Arrow.
 * Start_Animation parents the camera to the "Ball_Follow" object and lerps it toward the
 * "Cam_Target" pose for two seconds, then Disable_Animations snaps it there. That call also shows
 * the in-game panels and either the first-controls popup or the instructions, enables zoom, and
 * activates Blocking_Prevention two seconds later.
 */
using UnityEngine;

public class Camera_Animation : MonoBehaviour {

	bool Start_Anim;
	Transform Target;
	public Transform  Cam_Parent_Play;
	public GameObject Arrow;
	public Blocking_Prevention BPr;
	public Input_Control IC;

	float Speed_Rotation = 3.4f;
	float Speed_Movement = 3.4f;
	float FOV_Max = 60f;
	float FOV_Min = 48f;

	void Awake ()
	{
		Target = GameObject.FindWithTag ("Cam_Target").transform;
		Arrow.SetActive (false);
		Cam_Parent_Play = GameObject.FindWithTag ("Ball_Follow").transform;
		Camera.main.transform.localPosition = Vector3.zero;
		Camera.main.transform.localEulerAngles = Vector3.zero;
		// A zero-delay Invoke defers Start_Path until after Awake returns instead of running it
		// here.
		Invoke ("Start_Path", 0f);
	}

	void Start_Path ()
	{
		// Only levels other than 1 (the default is 1) start at the wider FOV_Max.
		if (PlayerPrefs.GetInt ("Selected_Level", 1) != 1)
		{
			Camera.main.fieldOfView = FOV_Max;
		}
	}

	void Update ()
	{
		if (Start_Anim)
		{
			Vector3 EuRot = Camera.main.transform.localEulerAngles;

			// LerpAngle takes the short way around 360 degrees, so angles such as 350 and 10 blend
			// through 0 instead of sweeping back.
			EuRot.x = Mathf.LerpAngle (EuRot.x, Target.localEulerAngles.x, Speed_Rotation * Time.deltaTime);
			EuRot.y = Mathf.LerpAngle (EuRot.y, Target.localEulerAngles.y, Speed_Rotation * Time.deltaTime);
			EuRot.z = Mathf.LerpAngle (EuRot.z, Target.localEulerAngles.z, Speed_Rotation * Time.deltaTime);
			Camera.main.transform.localEulerAngles = EuRot;
			Camera.main.transform.localPosition = Vector3.Lerp (Camera.main.transform.localPosition, Target.localPosition, Speed_Movement * Time.deltaTime);
		}
	}

	public void Start_Animation ()
	{
		Start_Anim = true;
		Camera.main.transform.SetParent (Cam_Parent_Play);
		Invoke ("Disable_Animations", 2f);
	}

	public void Disable_Animations ()
	{
		Arrow.SetActive (true);
		GetComponent <UI_Manager> ().Panel_In_Game_UI.SetActive (true);
		GetComponent <UI_Manager> ().Panel_Gizmos.SetActive (true);
		if (PlayerPrefs.GetInt ("FirstControls", 0) == 0)
		{
			GetComponent <UI_Manager> ().PopupFirstControls.SetActive (true);
		}
		else
		{
			GetComponent <Instruction_Manager> ().CheckForInstructions ();
		}
		
		Camera.main.transform.localPosition = Target.localPosition;
		Camera.main.transform.localEulerAngles = Target.localEulerAngles;
		Camera.main.fieldOfView = FOV_Min;
		Start_Anim = false;
		enabled = false;
		GetComponent <Input_Control> ().EnableCamZoom ();
		Invoke ("Enable_Blockage_Prevention", 2f);
	}

	void Enable_Blockage_Prevention ()
	{
		BPr.IsActive = true;
	}

}
