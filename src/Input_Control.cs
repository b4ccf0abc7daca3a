/*
 * Aims, powers and fires a physics ball. It also drives a three-step camera zoom and a guide line
 * that shows one bounce off a wall. Each frame, Update turns Ball_Follower from held buttons or a
 * swipe drag and eases the camera FOV and arrow scale toward the zoom targets. It then checks
 * whether the ball's Rigidbody is sleeping. While it sleeps, the power sliders are live and the
 * guide line is recomputed. The first sleeping frame after Shoot_Ball records the rest position,
 * checks for failure and may offer extra shots. UI callbacks and Update share state through these
 * fields and PlayerPrefs keys such as InputType, ZoomLevel and ControlSide.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.EventSystems;



public class Input_Control : MonoBehaviour {

	// Public References
	public Transform Ball;
	public Transform Ball_Follower;
	[HideInInspector]
	public float Rotation_Sensitivity;

	// Private Variables
	bool Do_Check;
	[HideInInspector]
	public int Shoot_Count;

	public GameObject Power_Parent;
	public Image Image_Power;
	[HideInInspector]
	public bool IsCompleted;
	bool Go_Forward;
	public GameObject Audio_Hit;
	/// <summary>
	/// Ball position taken one second after Start and again each time a shot comes to rest.
	/// </summary>
	[HideInInspector]
	public Vector3 Last_Position;
	AudioSource Hit_Sound;
	public UI_Manager UM;
	public bool AllowStoringReplay;

	[HideInInspector]
	public bool isRight;
	[HideInInspector]
	public bool isLeft;
	public bool ChangePowerColor;

	[HideInInspector]
	public bool ContinueAfterFail;

	/// <summary>
	/// Pitch limit in degrees. The Up button moves pitch toward +UpAngle and Down toward -UpAngle,
	/// while an upward swipe moves toward -UpAngle.
	/// </summary>
	public float UpAngle;
	public float UpSpeed;
	[HideInInspector]
	public bool isUp;
	[HideInInspector]
	public bool isDown;

	public Input_Type inputType;
	public enum Input_Type{Buttons,Swipe};

	public GameObject SwipeArea;

	public Transform BallVector;
	[HideInInspector]
	public Rigidbody BallR;

	[Header("Laser Powerup")]
	public Transform OutputVector;
	public Transform EndVector;
	public LineRenderer LR;
	/// <summary>
	/// Yaw in degrees of the reflected aim direction, written into OutputVector's rotation.
	/// </summary>
	float ReflY;
	SphereCollider SC;
	[HideInInspector]
	public bool isPredctionLine;
	public Transform HitDetector;
	public Transform HitBallPosition;
	/// <summary>
	/// Height of BallVector above the ground minus 0.001. ControlPredctionLine compares this with
	/// the ground height below the bounce point.
	/// </summary>
	[HideInInspector]
	public float AllowedGroundDistance;
	/// <summary>
	/// True when the ground under the bounce point is nearer than under the ball, meaning the
	/// reflection lands on raised ground.
	/// </summary>
	[HideInInspector]
	public bool AimingOnElevation;
	public float StartDistance;
	RaycastHit RH1;
	RaycastHit RH2;
	RaycastHit RH3;
	RaycastHit RH4;
	/// <summary>
	/// Update maps this to the visibility of LR and OutputVector and to whether OutputVector's
	/// SphereCollider is enabled.
	/// </summary>
	public GuidedLine_Status guidedLineStatus;
	public enum GuidedLine_Status{ShowLine,HideLineOnly,HideEntireSystem}
	[Header("Otheres")]
	public Image ArrowGismoz;
	public float GuidedLineMax = 7.0f;
	public float GuidedLineMin = 3.0f;
	public float ReflectionLength = 1f;
	public GameObject ExtraShotsPrompt;
	/// <summary>
	/// Applied force is MinForce + (MaxForce - MinForce) * PowerCurve(fill). With 1 and 25 and a
	/// curve value of 0.5 it is 1 + 24 * 0.5 = 13.
	/// </summary>
	public float MinForce = 1f;
	public float MaxForce = 25f;
	public Blocking_Prevention BPr;
	public ForceMode FM;

	public Slider SliderLeft;
	public Slider SliderRight;
	[Header("Swipe Controls")]
	public float LerpSpeed;
	/// <summary>
	/// Dead zones: smaller horizontal or vertical swipe distances produce no rotation.
	/// </summary>
	public float MinSwipeH;
	public float MinSwipeV;
	public bool IsAllowedVerticalSwipe;
	public Vector3 SwipeStartPos;
	public Vector3 SwipeCurrentPos;
	public float SwipeDistanceH;
	public float SwipeDistanceV;
	public float SwipeDistanceHMax;
	public float SwipeDistanceVMax;
	public bool isSwipeArea;
	public Vector3 SwipeTargetPos;
	public Camera SwipeCamera;
	public Image ImPower_Left;
	public Image ImPower_Right;
	public GameObject ButtonsHorizontal;
	public GameObject ButtonsVertical;
	public CanvasGroup SliderLeftCG;
	public CanvasGroup SliderRightCG;
	public Image SliderLeftGlow;
	public Image SliderRightGlow;
	public Color ColOpeq;
	public Color ColTrans;
	/// <summary>
	/// Maps the slider fill (0 to 1) to the fraction of the force range used and to the number
	/// shown on the power labels.
	/// </summary>
	public AnimationCurve PowerCurve;
	public float GivenValue;
	public float CurveValue;
	public float Vel;
	public Text T_SliderLeft;
	public Text T_SliderRight;
	public bool ShowText;

	float BasePower;

	public int CurrentZoom;
	public float ZoomSpeed_FOV;
	public float ZoomSpeed_Arrow;
	public bool IsZoomingStarted;
	public float TargetFOV;
	public float FOV_x1;
	public float FOV_x2;
	public float FOV_x3;
	public float TargetScale;
	public float Scale_x1;
	public float Scale_x2;
	public float Scale_x3;
	public Text T_Zoom;
	public Transform ArrowGizmos;

	public Instruction_Manager IM;

	public int GameMode;

	public bool isGoldenBall;
	public Color Col_Opeq;
	public Color Col_Trans;

	public Powerup_Jump_InUse PJI;
	public Powerup_Stop_InUse PSI;

	/// <summary>
	/// Measures how long a touch is held. A release within MaxClickDuraton counts as a tap and
	/// triggers the jump and stop powerup checks.
	/// </summary>
	public float ClickTimer;
	public bool StartTimer;
	public float MaxClickDuraton;




	void Start ()
	{
		IM = GetComponent <Instruction_Manager> ();
		GameMode = PlayerPrefs.GetInt ("GameMode", 0);
		// Vertical aiming, by swipe or by buttons, is only enabled beyond level 2.
		if(PlayerPrefs.GetInt ("Selected_Level", 0) > 2)
		{
			IsAllowedVerticalSwipe = true;
		}
		else
		{
			IsAllowedVerticalSwipe = false;
		}

		BallR = Ball.GetComponent <Rigidbody> ();
		ContinueAfterFail = false;
		// Instantiate audio source component 
		Hit_Sound = Instantiate(Audio_Hit, Vector3.zero, Quaternion.identity).GetComponent<AudioSource> ();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;					// For turning off screen sleep

		Power_Parent.SetActive(false);
		// Delayed so Last_Position is captured one second in rather than on the first frame.
		Invoke("Get_Last_Position",1f);				// Get Last Position after 1 second
		// If Button system is on, Enable it
		if(PlayerPrefs.GetInt("InputType", 0) == 0)
		{
			SetInput_Buttons ();
		}
		else if(PlayerPrefs.GetInt("InputType", 0) == 1)
		{
			SetInput_Swipe ();
		}
		DisablePredctionLine ();
		// Get Sesitivity of controls from Player Pref
		Rotation_Sensitivity = PlayerPrefs.GetInt ("InputSensitivity", 50);
		SC = OutputVector.GetComponent <SphereCollider> ();
		SliderLeft.value = 0f;
		SliderRight.value = 0f;
		T_Zoom.text = "x1";
		Image_Power.fillAmount = 0f;
		ShowText = true;

		// Level 1 starts zooming at once and snaps the FOV. Other levels only load the zoom
		// targets after 0.1 seconds, and easing waits until EnableCamZoom sets IsZoomingStarted.
		if(PlayerPrefs.GetInt ("Selected_Level", 1) != 1)
		{
			Invoke ("CheckZoomInStart", 0.1f);
		}
		else
		{
			IsZoomingStarted = true;
			CheckZoomInStart ();
		}
	}


	/// <summary>
	/// Restores the saved zoom step. Only on level 1 is the FOV set directly; elsewhere Update
	/// eases toward TargetFOV.
	/// </summary>
	void CheckZoomInStart ()
	{
		CurrentZoom = PlayerPrefs.GetInt ("ZoomLevel", 1);
		ApplyZoom ();
		if(PlayerPrefs.GetInt ("Selected_Level", 1) == 1)
		{
			Camera.main.fieldOfView = TargetFOV;
		}
	}


	/// <summary>
	/// A swipe starts from the touch point in SwipeCamera world space. The target is reset to that
	/// point so the drag distance starts at zero. The tap timer starts for both input types.
	/// </summary>
	public void TouchAreaIn ()
	{
		if(PlayerPrefs.GetInt("InputType", 0) == 1)
		{
			SwipeStartPos = SwipeCamera.ScreenToWorldPoint (Input.mousePosition);
			SwipeTargetPos = SwipeStartPos;
			isSwipeArea = true;
			CheckForTimer ();
		}

		ClickTimer = 0f;
		StartTimer = true;

	}

	public void TouchAreaOut ()
	{
		if(PlayerPrefs.GetInt("InputType", 0) == 1)
		{
			isSwipeArea = false;
			SwipeCurrentPos = SwipeStartPos;
			SwipeTargetPos = SwipeCurrentPos;
		}

		StartTimer = false;
		// Update stops adding time once ClickTimer passes MaxClickDuraton, so any longer hold
		// fails this check.
		if(ClickTimer <= MaxClickDuraton)
		{
			PJI.CheckForJump ();
			PSI.CheckForStop ();
		}



	}

	void Get_Last_Position()
	{
		Last_Position = Ball.position;			// Get Last Position of player
	}
	public void MakeUp_True()
	{
		isUp = true;
	}
	/// <summary>
	/// Releasing any aim control also calls CheckForTimer, so the first release can start the
	/// timed-mode clock.
	/// </summary>
	public void MakeUp_False()
	{
		CheckForTimer ();
		isUp = false;
	}
	public void MakeDown_True()
	{
		isDown = true;
	}
	public void MakeDown_False()
	{
		CheckForTimer ();
		isDown = false;
	}

	/// <summary>
	/// Sets the input buttons.
	/// </summary>
	public void SetInput_Buttons ()
	{
		inputType = Input_Type.Buttons;
		ButtonsHorizontal.SetActive (true);
		// Vertical buttons follow the same level-above-2 rule as IsAllowedVerticalSwipe.
		if(PlayerPrefs.GetInt ("Selected_Level", 0) > 2)
		{
			ButtonsVertical.SetActive (true);
		}
		else
		{
			ButtonsVertical.SetActive (false);
		}
		// Saved so Start and the touch handlers pick the same input type later.
		PlayerPrefs.SetInt ("InputType", 0);
		PlayerPrefs.Save ();
		isSwipeArea = false;
	}


	/// <summary>
	/// Sets the swipe input.
	/// </summary>
	public void SetInput_Swipe ()
	{
		inputType = Input_Type.Swipe;
		ButtonsHorizontal.SetActive (false);
		ButtonsVertical.SetActive (false);
		SwipeArea.SetActive (true);
		PlayerPrefs.SetInt ("InputType", 1);
		PlayerPrefs.Save ();
	}

	public void CheckForInsrutionsAfterPause ()
	{
		if(IM.isInstructionShowing == false)
		{
			IM.CheckForInstructions ();
		}
	}


	/// <summary>
	/// Cycles 1 → 2 → 3 → 1. Any other value is left as is, and ApplyZoom keeps the previous
	/// targets.
	/// </summary>
	public void SwapZoom ()
	{
		CheckForTimer ();
		if(CurrentZoom == 3)
		{
			CurrentZoom = 1;
		}
		else if(CurrentZoom == 1)
		{
			CurrentZoom = 2;
		}
		else if(CurrentZoom == 2)
		{
			CurrentZoom = 3;
		}
		ApplyZoom ();
	}

	/// <summary>
	/// Sets the FOV and arrow-scale targets that Update eases toward, and saves the step so
	/// CheckZoomInStart restores it.
	/// </summary>
	void ApplyZoom ()
	{
		if(CurrentZoom == 1)
		{
			TargetFOV = FOV_x1;
			TargetScale = Scale_x1;
			T_Zoom.text = "x1";
		}
		else if(CurrentZoom == 2)
		{
			TargetFOV = FOV_x2;
			TargetScale = Scale_x2;
			T_Zoom.text = "x2";
		}
		else if(CurrentZoom == 3)
		{
			TargetFOV = FOV_x3;
			TargetScale = Scale_x3;
			T_Zoom.text = "x3";
		}

		PlayerPrefs.SetInt ("ZoomLevel",CurrentZoom);
		PlayerPrefs.Save ();
	}

	public void EnableCamZoom ()
	{
		Invoke ("ZoomNow", 0f);
	}

	void ZoomNow ()
	{
		IsZoomingStarted = true;
	}

	/// <summary>
	/// Starts the level clock only in GameMode 1, before completion and while no instruction is
	/// showing. Nothing here ever stops it.
	/// </summary>
	public void CheckForTimer ()
	{
		if(GameMode == 1)
		{
			if(IsCompleted == false)
			{
				if(IM.isInstructionShowing == false)
				{
					UM.StartTime = true;
				}
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
		if(StartTimer == true)
		{
			if(ClickTimer <= MaxClickDuraton)
			{
				ClickTimer = ClickTimer + Time.deltaTime;
			}
		}

		// Both values move at a fixed rate per second until they reach the targets set by
		// ApplyZoom.
		if(IsZoomingStarted)
		{
			if(Camera.main.fieldOfView != TargetFOV)
			{
				Camera.main.fieldOfView = Mathf.MoveTowards (Camera.main.fieldOfView, TargetFOV, ZoomSpeed_FOV * Time.deltaTime);
			}
			if(ArrowGizmos.localScale != Vector3.one * TargetScale)
			{
				ArrowGizmos.localScale = Vector3.MoveTowards (ArrowGizmos.localScale, (Vector3.one * TargetScale), ZoomSpeed_Arrow * Time.deltaTime);
			}
		}

		// Pitch and yaw changes collect in temp and are written back once after all input is read.
		Vector3 temp = Ball_Follower.eulerAngles;			// Get Euler angles
		CurveValue = PowerCurve.Evaluate (GivenValue);
		Vel = BallR.velocity.magnitude;
		// Up wins over Down and Right over Left when both are held.
		if(inputType == Input_Type.Buttons)
		{
			if(isUp == true)
			{
				temp.x = Mathf.MoveTowardsAngle (temp.x, UpAngle, UpSpeed * Time.deltaTime);
			}
			else if(isDown == true)
			{
				temp.x = Mathf.MoveTowardsAngle (temp.x, -UpAngle, UpSpeed * Time.deltaTime);
			}
			if (isRight == true) {										// Rotate Right 
				temp.y = temp.y + Rotation_Sensitivity * Time.deltaTime;
			} else if (isLeft == true) {									// Rotate Left 
				temp.y = temp.y - Rotation_Sensitivity * Time.deltaTime;
			}
		}
		else if(inputType == Input_Type.Swipe)
		{
			if(isSwipeArea == true)
			{
				SwipeCurrentPos = SwipeCamera.ScreenToWorldPoint (Input.mousePosition);
				// The target follows the finger with a step scaled by last frame's distance, so a
				// wider drag catches up faster. With LerpSpeed 4 and distance 0.5 the step is 2 *
				// deltaTime.
				if(SwipeDistanceH > 0)
				{
					SwipeTargetPos.x = Mathf.MoveTowards (SwipeTargetPos.x, SwipeCurrentPos.x, LerpSpeed * Time.deltaTime * SwipeDistanceH);
				}
				else
				{
					SwipeTargetPos.x = Mathf.MoveTowards (SwipeTargetPos.x, SwipeCurrentPos.x, LerpSpeed * Time.deltaTime * (-SwipeDistanceH));
				}

				// Both sides are clamped to SwipeDistanceHMax.
				SwipeDistanceH = Mathf.Clamp (SwipeCurrentPos.x - SwipeTargetPos.x, -SwipeDistanceHMax, SwipeDistanceHMax);
				// Turn rate is proportional to half the clamped distance. With sensitivity 50 and
				// distance 0.4 it is 10 degrees per second.
				if (SwipeDistanceH > MinSwipeH)
				{										// Rotate Right 
					temp.y = temp.y + Rotation_Sensitivity * Time.deltaTime * (SwipeDistanceH * 0.5f);
				}
				else if (SwipeDistanceH < (-MinSwipeH))
				{									// Rotate Left 
					temp.y = temp.y - Rotation_Sensitivity * Time.deltaTime * (-SwipeDistanceH * 0.5f);
				}

				if(IsAllowedVerticalSwipe == true)
				{
					// Unlike the horizontal case, the vertical distance is measured before the
					// target moves.
					SwipeDistanceV = SwipeCurrentPos.y - SwipeTargetPos.y;
					if(SwipeDistanceV > 0)
					{
						SwipeTargetPos.y = Mathf.MoveTowards (SwipeTargetPos.y, SwipeCurrentPos.y, LerpSpeed * Time.deltaTime * SwipeDistanceV);
					}
					else
					{
						SwipeTargetPos.y = Mathf.MoveTowards (SwipeTargetPos.y, SwipeCurrentPos.y, LerpSpeed * Time.deltaTime * (-SwipeDistanceV));
					}
					SwipeDistanceV = Mathf.Clamp (SwipeDistanceV, -SwipeDistanceVMax, SwipeDistanceVMax);

					if (SwipeDistanceV > MinSwipeV)
					{											// Rotate Up 
						temp.x = Mathf.MoveTowardsAngle (temp.x, -UpAngle, UpSpeed * Time.deltaTime * (SwipeDistanceV * 0.4f));
					} 
					else if (SwipeDistanceV < (-MinSwipeV))
					{									// Rotate Down 
						temp.x = Mathf.MoveTowardsAngle (temp.x, UpAngle, UpSpeed * Time.deltaTime * (-SwipeDistanceV * 0.4f));
					}
				}
			}
		}



		// Now apply calculated values on euler angles to rotate the camera
		Ball_Follower.eulerAngles = temp;										

		// While the ball rests, the guide line is refreshed and the sliders are re-enabled every
		// frame.
		if (BallR.IsSleeping())
		{	
			if(isPredctionLine == true && IsCompleted == false)
			{
			
				ControlPredctionLine ();
			}
			// Do_Check is set by Shoot_Ball, so this block runs once per shot, on the first
			// sleeping frame after it.
			if(Do_Check == true)
			{
				if(AllowStoringReplay == true)
				{
					Camera.main.GetComponent <Replay_System> ().Start_Recording_Replay ();
					AllowStoringReplay = false;
				}
				// In shots mode, failure is shown only after the last shot has come to rest, not when
				// the shot is taken.
				if(GameMode == 0 && UM.Shots_Left == 0 && IsCompleted == false)
				{
					UM.Open_Panel_Level_Failed ();											// Show failed UI
				}
				Get_Last_Position ();														// Ball has stopped, Get last position	
				Do_Check = false;
				// Offered only once, at exactly two shots left, before completion, and only when a
				// rewarded ad is ready from either source.
				if(UM.Shots_Left == 2 && ContinueAfterFail == false && IsCompleted == false)				// Solve issue for unity ad failed to load
				{
					if(Advertisement.IsReady () || Ad.isAdmobRewardedLoaded)
					{
						ExtraShotsPrompt.SetActive (true);
					}
				}
				if(IsCompleted == false)
				{
					Enable_Transparency ();												// Ball has stopped, Enable Tranparency
				}				

				PJI.AllowJumpAgain ();
				CheckForInsrutionsAfterPause ();

			}
			SliderLeftCG.alpha = 1f;
			SliderRightCG.alpha = 1f;
			SliderLeftCG.interactable = true;
			SliderRightCG.interactable = true;
			SliderLeft.interactable = true;
			SliderRight.interactable = true;
			ShowText = true;

			if(isPredctionLine == false && IsCompleted == false)
			{
				Color co = ArrowGismoz.color;
				co.a = 1f;
				ArrowGismoz.color = co;
			}

		}
		else
		{

			// While the ball moves, the sliders are dimmed and the aim arrow is hidden. The active
			// slider drains at 5 per second, so a full slider empties in 0.2 seconds.
			DisableSliders ();

			Color co3 = ArrowGismoz.color;
			co3.a = 0f;
			ArrowGismoz.color = co3;

			if(PlayerPrefs.GetInt ("ControlSide", 0) == 0)
			{
				SliderLeft.value = Mathf.MoveTowards (SliderLeft.value, 0f, 5f * Time.deltaTime);
			}
			else
			{
				SliderRight.value = Mathf.MoveTowards (SliderRight.value, 0f, 5f * Time.deltaTime);		
			}
		}

		// Label shows PowerCurve(fill) * 100, truncated and padded to two digits. A curve value of
		// 0.07 gives "07" and 1 gives "100".
		if(ShowText)
		{
			T_SliderLeft.text = ((int)(PowerCurve.Evaluate (Image_Power.fillAmount) * 100f)).ToString ();
			T_SliderRight.text = ((int)(PowerCurve.Evaluate (Image_Power.fillAmount) * 100f)).ToString ();
			if(T_SliderLeft.text.Length == 1)
			{
				T_SliderLeft.text = "0" + ((int)(PowerCurve.Evaluate (Image_Power.fillAmount) * 100f)).ToString ();
				T_SliderRight.text = "0" + ((int)(PowerCurve.Evaluate (Image_Power.fillAmount) * 100f)).ToString ();
			}
		}
			
		if(isPredctionLine == true)
		{
			if(guidedLineStatus == GuidedLine_Status.ShowLine)
			{
				LR.gameObject.SetActive (true);
				OutputVector.gameObject.SetActive (true);
				SC.enabled = false;
			}
			else if(guidedLineStatus == GuidedLine_Status.HideLineOnly)
			{
				OutputVector.gameObject.SetActive (true);
				SC.enabled = true;
				LR.gameObject.SetActive (false);
			}
			else if(guidedLineStatus == GuidedLine_Status.HideEntireSystem)
			{
				LR.gameObject.SetActive (false);
				OutputVector.gameObject.SetActive (false);
				SC.enabled = false;
			}
		}
		// Also applied when the guide line is off, so DisablePredctionLine keeps the whole system
		// hidden.
		if(guidedLineStatus == GuidedLine_Status.HideEntireSystem)
		{
			LR.gameObject.SetActive (false);
			OutputVector.gameObject.SetActive (false);
			SC.enabled = false;
		}
	} 


	/// <summary>
	/// Fires only if the ball is resting and the active slider is above 0.05. The sliders are
	/// disabled either way, and again 0.1 seconds later.
	/// </summary>
	public void On_Shoot_Click ()
	{
		CheckForTimer ();
		if(BallR.IsSleeping())
		{
			if(PlayerPrefs.GetInt ("ControlSide", 0) == 0)
			{
				if(SliderLeft.value > 0.05f)
				{
					Shoot_Ball ();
				}
			}
			else 
			{
				if(SliderRight.value > 0.05f)
				{
					Shoot_Ball ();
				}
			}
			DisableSliders ();
			Invoke ("DisableSliders", 0.1f);
		}
	}

	void DisableSliders ()
	{
		SliderLeft.interactable = false;
		SliderRight.interactable = false;
		SliderLeftCG.alpha = 0.6f;
		SliderRightCG.alpha = 0.6f;
		SliderLeftCG.interactable = false;
		SliderRightCG.interactable = false;
	}

	/// <summary>
	/// Image_Power mirrors whichever slider ControlSide selects. Shoot_Ball and the labels read
	/// power from it.
	/// </summary>
	public void OnSliderChange ()
	{
			if(PlayerPrefs.GetInt ("ControlSide", 0) == 0)
			{
				Image_Power.fillAmount = SliderLeft.value;
			}
			else 
			{
				Image_Power.fillAmount = SliderRight.value;
			}
	}

	void Shoot_Ball ()
	{
		Color co3 = ArrowGismoz.color;
		co3.a = 0f;
		ArrowGismoz.color = co3;

		ShowText = false;

		Hit_Sound.volume = PlayerPrefs.GetFloat ("AudioVolume", 1f);
		Hit_Sound.Play ();														// Play Audio
		Power_Parent.SetActive(false);
		Shoot_Count = 0;
		// Arms the rest check in Update for this shot.
		Do_Check = true;
		Disable_Transparency ();
		if(GameMode == 0)				// Generic
		{
			// A golden-ball shot costs no shot but still counts toward ShotsRequired.
			if(isGoldenBall == false)
			{
				UM.Shots_Left--;				// Reduce Shots by 1
			}
			UM.ShotsRequired++;
			// If Instructions are ON, call this
		}
		if(PlayerPrefs.GetInt ("Instructions_Shoot", 0) == 0)
		{
			IM.OnClick_Shoot ();
		}

		BasePower = MaxForce - MinForce;
		BallR.AddForce (BallVector.forward * (MinForce + BasePower * (PowerCurve.Evaluate (Image_Power.fillAmount))),FM);			// Add force according to the power set before
		// The spin vector is taken directly from the guide's bounce direction.
		BallR.angularVelocity = OutputVector.forward;

		// After a shot the line hides. The bounce marker and its collider stay active unless the
		// bounce point is on raised ground.
		if(isPredctionLine == true)
		{
			if(AimingOnElevation == true)
			{
				guidedLineStatus = GuidedLine_Status.HideEntireSystem;
			}
			else
			{
				guidedLineStatus = GuidedLine_Status.HideLineOnly;
			}
		}
	}

	public void RightPressed ()
	{
		isRight = true;
	}

	public void RightReleased ()
	{
		isRight = false;
		CheckForTimer ();
	}
	public void LeftPressed ()
	{
		isLeft = true;
	}

	public void LeftReleased ()
	{
		isLeft = false;
		CheckForTimer ();
	}

	/// <summary>
	/// The line replaces the aim arrow. Update restores the arrow's alpha only while the line is
	/// off.
	/// </summary>
	public void EnablePredctinoLine()
	{
		isPredctionLine = true;
		Color co = ArrowGismoz.color;
		co.a = 0f;
		ArrowGismoz.color = co;
	}

	public void DisablePredctionLine ()
	{
		isPredctionLine = false;
		guidedLineStatus = GuidedLine_Status.HideEntireSystem;
	}

	/// <summary>
	/// Casts along the aim up to GuidedLineMax, against layer 9 only, and builds a three-point
	/// line: a start just ahead of the ball, the bounce point, then the reflected segment.
	/// </summary>
	void ControlPredctionLine()
	{
		if(BallR.IsSleeping())
		{
			guidedLineStatus = GuidedLine_Status.ShowLine;
			if(Physics.Raycast (this.BallVector.position, BallVector.forward, out RH1, GuidedLineMax, 1 << 9))
			{
				
				Vector3 reflVector = Vector3.Reflect (BallVector.forward, RH1.normal);
				// Turns the reflected direction into a yaw angle. The direction (0,0,1) gives 90 -
				// 90 = 0° and (1,0,0) gives 90°.
				ReflY = 90 - Mathf.Atan2 (reflVector.z, reflVector.x) * Mathf.Rad2Deg;
				HitDetector.position = RH1.point;
				// HitDetector faces the ball, so HitBallPosition gives where the ball sits at the
				// bounce.
				HitDetector.LookAt (BallVector);
				OutputVector.position = HitBallPosition.position;
				OutputVector.eulerAngles = new Vector3 (0, ReflY, 0);
				LR.SetPosition (0, BallVector.position + (BallVector.forward * StartDistance));
				LR.SetPosition (1, OutputVector.position);
				// If either downward ray misses, the previous AllowedGroundDistance or
				// AimingOnElevation value is kept.
				if(Physics.Raycast (BallVector.position, Vector3.down, out RH2, 1f))
				{
					AllowedGroundDistance = RH2.distance - 0.001f;
				}
				if(Physics.Raycast (OutputVector.position, Vector3.down, out RH3, 1f))
				{
					if(RH3.distance < AllowedGroundDistance)
					{
						AimingOnElevation = true;
					}
					else
					{
						AimingOnElevation = false;
					}
				}
				if(Physics.Raycast (OutputVector.position, OutputVector.forward, out RH4, ReflectionLength))
				{
					EndVector.position = RH4.point;
				}
				else
				{
					// With no obstacle, the end point sits ReflectionLength along the local z of
					// its parent.
					EndVector.localPosition = new Vector3 (0f, 0f, ReflectionLength);
				}
				LR.SetPosition (2, EndVector.position);
			}
			else
			{
				// The output marker is moved far out of the way.
				OutputVector.position = Vector3.one * 1000f;
				// No wall in range: a straight line of length GuidedLineMin, with points 1 and 2
				// coinciding.
				LR.SetPosition (0, BallVector.position);
				LR.SetPosition (1, BallVector.position + (BallVector.forward * GuidedLineMin));
				LR.SetPosition (2, BallVector.position + (BallVector.forward * GuidedLineMin));
			}
		}
	}
		
	void Enable_Transparency ()
	{
		// BPr is active while the ball rests and switched off from the moment a shot is fired.
		BPr.IsActive = true;
	}
	void Disable_Transparency ()
	{
		BPr.IsActive = false;
	}
}
