/*
 * Runs the in-level interface: Awake hides every panel, Start reads the level number, game mode
 * and credits from PlayerPrefs, and Update shows either the shots left or a countdown that fails
 * the level at zero. The pause, fail and complete panels set ScreenType. Each navigation button
 * records its choice in ButtonClicked and calls CountAd_AndDecide, which may show an ad or else
 * calls OnAdClosed at once, and OnAdClosed performs the stored scene load. Completing a level
 * awards credits, saves best shots or best time, may open a rating prompt, and then stages
 * particles, screenshot and panel with timed Invokes. The continue buttons on the fail panel add
 * shots or seconds and resume play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_Manager : MonoBehaviour
{
	public GameObject Panel_Pause, Panel_In_Game_UI, Panel_Level_Failed, Panel_Level_Completed, Panel_Gizmos;
	public Text T_Level_Failed, T_Level_Completed;

	/// <summary>
	/// Credits for a level, set in Load_Level_Details: the full amount is paid on a first clear and
	/// the half amount on replays.
	/// </summary>
	[HideInInspector]
	public int Full_Credits, Half_Credits;
	/// <summary>
	/// Amount paid by the latest completion. DoubleTheReward adds it a second time.
	/// </summary>
	int Level_Credits;
	public Text T_Total_Credits, T_Level_Credits;

	/// <summary>
	/// Copy of the "Credits" PlayerPrefs value. Completion and DoubleTheReward add to it and write
	/// it straight back.
	/// </summary>
	[HideInInspector]
	int Total_Credits;

	public Camera_Rotation CR;
	public Transform Cam_Parent;

	/// <summary>
	/// Shot allowance from LD in shot mode, used only to seed Shots_Left.
	/// </summary>
	int Max_Shots;
	public Text T_Shots_Left;

	/// <summary>
	/// Shown each frame in shot mode. Continue_From_Level_Fail raises it by 3.
	/// </summary>
	[HideInInspector]
	public int Shots_Left;

	/// <summary>
	/// Read by Load_Level_Details for Max_Hits or Max_Time. This class does not assign it, so it
	/// must be set before that deferred call runs.
	/// </summary>
	[HideInInspector]
	public Level_Details LD;

	[HideInInspector]
	public int Selected_Level;

	public Extra_Tracking ET;

	public GameObject Button_Next;
	public GameObject prompt_new_levels, PoupRateUs;
	[HideInInspector]
	public int LevelsPlayedTotal, MaxLevels;

	[HideInInspector]
	public Loading_Manager LM;

	public Text TxtLvlFB;

	public enum Button_Clicked
	{
		Restart,
		Restart_LvlFinish,
		MainMenu,
		Store,
		NextLevel,
		PlayTimeTrial
	}

	/// <summary>
	/// Holds the pending navigation while an ad may be playing. OnAdClosed acts on whatever value
	/// is stored when it runs.
	/// </summary>
	public Button_Clicked ButtonClicked;

	public GlobalShare GS;

	public enum Screen_Type
	{
		GamePlay, Pause, LevelComplete, LevelFail
	}

	/// <summary>
	/// Selects the analytics labels in the button handlers. It also decides whether
	/// CountAd_AndDecide counts a win (LevelComplete) or a loss (any other value, Pause included).
	/// </summary>
	public Screen_Type ScreenType;

	/// <summary>
	/// Shots taken this level. Lower is better when compared with the stored best.
	/// </summary>
	[HideInInspector]
	public int ShotsRequired;


	/// <summary>
	/// Zero runs shot mode; any other value runs the timed mode with LD.Max_Time.
	/// </summary>
	int GameMode;

	/// <summary>
	/// T_Elapsed measures the run for best-time records, and T_Remaining is the countdown that
	/// triggers the fail panel.
	/// </summary>
	public float T_Elapsed, T_Remaining;
	int CurrentMinutes, CurrentSeconds, CurrentMiliSeconds;

	string Showminutes="--", ShowSeconds="--", ShowMiliSeconds="--";

	int BestShots;
	float BestTime;

	public Text T_Current, T_Best;

	public Input_Control IC;

	/// <summary>
	/// The countdown only advances while StartTime is true. Both result panels clear it, and
	/// Continue_From_Level_Fail_Time sets it again.
	/// </summary>
	public bool StartTime, TimerStartedOnce;

	public List<GameObject> PS;

	/// <summary>
	/// Set when completion beats the stored best. ShowLevelCompleteUI then spawns the BestRecord
	/// prefab.
	/// </summary>
	bool isBestScore;
	public Transform ParticlePos;

	public List<GameObject> ButtonsLeft;
	public List<GameObject> ButtonsRight;

	/// <summary>
	/// Sent to analytics with both win and loss results.
	/// </summary>
	public int TotalFalls;

	/// <summary>
	/// When true, each completion also appends the elapsed time as a numbered attempt in
	/// PlayerPrefs.
	/// </summary>
	public bool StoreTimeForTesting;

	public GameObject PopupFirstControls;

	/// <summary>
	/// Stays false until CheckForInternet finishes. Until then the rating prompt cannot appear.
	/// </summary>
	bool HasInternetConnection;

	public bool isAskedForTime;

	public GameObject ButtonContinue_Shots;
	public GameObject ButtonContinue_Time;
	public GameObject MoreGames, ExtraTime;

	public Text T_LevelNumber;


	public GameObject ButtonRestart, ButtonNext, ButtonDoubleReward, ButtonMoregames;


	public GameObject PowerUpsTray;

	public bool isGoldenBall;

	public Ring_Animation RA;

	public PowerUp_Controller PC;


	void Awake ()
	{
		// Resets the time scale in case the previous scene left it paused at 0.
		Time.timeScale = 1f;
		Panel_In_Game_UI.SetActive (false);
		Panel_Level_Failed.SetActive (false);
		Panel_Level_Completed.SetActive (false);
		Panel_Pause.SetActive (false);
		Panel_Gizmos.SetActive (false);


		// Read once here. PlayTimeTrial writes 1 to this key before reloading, so the reloaded
		// scene starts in timed mode.
		GameMode = PlayerPrefs.GetInt ("GameMode", 0);

		LM = FindObjectOfType<Loading_Manager>();


		HideParticles ();

		PopupFirstControls.SetActive (false);

		// A positive value keeps timed-mode Update in the T_Remaining > 0 branch until
		// Load_Level_Details sets the real limit, so the level cannot fail at zero on the first
		// frames.
		T_Remaining = 1f;
	}

	void Start ()
	{
		ScreenType = Screen_Type.GamePlay;
		TxtLvlFB.gameObject.SetActive (false);



		Selected_Level = PlayerPrefs.GetInt ("Selected_Level", 1);

		Total_Credits = PlayerPrefs.GetInt ("Credits", 0);


		// The power-up tray appears only from level 4 onward.
		if (Selected_Level > 3) {
			PowerUpsTray.SetActive (true);
		} else {
			PowerUpsTray.SetActive (false);
		}

		T_LevelNumber.text = "LEVEL " + Selected_Level.ToString ();


		LevelsPlayedTotal = PlayerPrefs.GetInt ("Levels_Played", 0);
		MaxLevels = MaximumLevelManager.MaxTotalLevels;

		PoupRateUs.SetActive (false);

		// The delay is zero, but the call still runs outside Start, after this method returns.
		Invoke ("Load_Level_Details", 0f);


		// A value of 1 means a control scheme was chosen earlier. Otherwise sliders and side
		// buttons stay hidden until SetFirst_ButtonControls or SetFirst_SwipeControls runs.
		if (PlayerPrefs.GetInt ("FirstControls", 0) == 1) {
			SetButtonSides ();
		} else {

			GetComponent<Input_Control> ().SliderLeft.gameObject.SetActive (false);
			GetComponent<Input_Control> ().SliderRight.gameObject.SetActive (false);

			foreach (GameObject g in ButtonsLeft) {
				g.SetActive (false);
			}
			foreach (GameObject g in ButtonsRight) {
				g.SetActive (false);
			}
		} 


		// The check starts 5 seconds after load and finishes after the request returns, so an
		// early completion sees no connection.
		Invoke ("CheckInternetConnection", 5f);

		Total_Credits = PlayerPrefs.GetInt ("Credits", 0);


	}

	void Load_Level_Details ()
	{
		// Integer division steps the reward every ten levels. For example, level 9 gives 100 +
		// 0*50 = 100 and half 50, while level 25 gives 100 + 2*50 = 200 and half 100.
		Full_Credits = 100 + (Selected_Level / 10) * 50;
		Half_Credits = Full_Credits / 2;


		// Shot mode seeds the shot count and shows the continue-with-shots button. Timed mode
		// loads the time limit and shows the continue-with-time button instead.
		if (GameMode == 0) {
			Max_Shots = LD.Max_Hits;
			Shots_Left = Max_Shots;
			ButtonContinue_Shots.SetActive (true);
			ButtonContinue_Time.SetActive (false);
			MoreGames.SetActive (true);
			ExtraTime.SetActive (false);

			// Moves the more-games button to x = 0 while keeping its y and z.
			ButtonMoregames.transform.localPosition = new Vector3 (0f, ButtonMoregames.transform.localPosition.y, ButtonMoregames.transform.localPosition.z);

			ButtonDoubleReward.SetActive (false);



		} else {
			T_Remaining = LD.Max_Time;
			ButtonContinue_Shots.SetActive (false);
			ButtonContinue_Time.SetActive (true);
			MoreGames.SetActive (false);
			ExtraTime.SetActive (true);
		}

	}

	void CheckInternetConnection ()
	{
		StartCoroutine (CheckForInternet ());
	}

	IEnumerator CheckForInternet ()
	{
		WWW w = new WWW ("http://www.google.com");

		yield return w;

		// A request that completes with no error counts as online. Any error counts as offline.
		if (w.error == null) {
			HasInternetConnection = true;
		} else {
			HasInternetConnection = false;
		}

	}


	public void SetFirst_ButtonControls ()
	{
		// Saving the flag makes later Starts skip the first-choice hiding and call SetButtonSides
		// directly.
		PlayerPrefs.SetInt ("FirstControls", 1);
		PlayerPrefs.Save ();

		FindObjectOfType<SettingsManager> ().OnControlsChanged (0);	// 0 for buttons
		FindObjectOfType<SettingsManager> ().SetSide_Right ();	// buttons to right


		GetComponent<Input_Control> ().SliderLeft.gameObject.SetActive (true);
		GetComponent<Input_Control> ().SliderRight.gameObject.SetActive (true);

		// SetButtonSides reads ControlSide from PlayerPrefs, so it runs after the SettingsManager
		// calls above.
		SetButtonSides ();

		GetComponent<Input_Control> ().SetInput_Buttons ();

		GetComponent<Instruction_Manager> ().CheckForInstructions ();

		PopupFirstControls.GetComponent<FadeOutCanvasGroup> ().DisableNow ();
	}

	/// <summary>
	/// Same sequence as SetFirst_ButtonControls, except it passes 1 to OnControlsChanged and
	/// finishes with SetInput_Swipe.
	/// </summary>
	public void SetFirst_SwipeControls ()
	{
		PlayerPrefs.SetInt ("FirstControls", 1);
		PlayerPrefs.Save ();

		FindObjectOfType<SettingsManager> ().OnControlsChanged (1);	// 1 for Swipes
		FindObjectOfType<SettingsManager> ().SetSide_Right ();


		SetButtonSides ();


		GetComponent<Input_Control> ().SliderLeft.gameObject.SetActive (true);
		GetComponent<Input_Control> ().SliderRight.gameObject.SetActive (true);

		GetComponent<Input_Control> ().SetInput_Swipe ();
		GetComponent<Instruction_Manager> ().CheckForInstructions ();

		PopupFirstControls.GetComponent<FadeOutCanvasGroup> ().DisableNow ();
	}


	/// <summary>
	/// ControlSide 0 shows the left button set and hides the right one; any other value does the
	/// opposite. RA.SetSides is then called so the ring matches.
	/// </summary>
	void SetButtonSides ()
	{
		if (PlayerPrefs.GetInt ("ControlSide", 0) == 0) {
			foreach (GameObject g in ButtonsLeft) {
				g.SetActive (true);
			}
			foreach (GameObject g in ButtonsRight) {
				g.SetActive (false);
			}
		} else {
			foreach (GameObject g in ButtonsLeft) {
				g.SetActive (false);
			}
			foreach (GameObject g in ButtonsRight) {
				g.SetActive (true);
			}
		}

		RA.SetSides ();
	}

	void Enable_Gizmos ()
	{
		Panel_Gizmos.SetActive (true);
	}

	void Update ()
	{
		// The End and F keys open the complete and fail panels directly from the keyboard.
		if (Input.GetKeyUp (KeyCode.End)) {
			Open_Panel_Level_Completed ();
		} else if (Input.GetKeyUp (KeyCode.F)) {
			Open_Panel_Level_Failed ();
		}

		if (GameMode == 0) {
			if (!isGoldenBall) {
				T_Shots_Left.text = "Shots Remaining : " + ConvertShotsIntoFormat (Shots_Left);
			} else {
				T_Shots_Left.text = "Unlimited Shots";
			}

		} else {

			// While the power-up popup is open the timed branch does nothing, so the clock and its
			// label freeze.
			if (!PC.PopupEnabled) {
				if (!isGoldenBall) {
					
					// The clock runs only while time remains, the level is not completed and
					// StartTime is set. When it reaches zero with StartTime still set, the fail
					// panel opens.
					if (T_Remaining > 0f) {
						if (!IC.IsCompleted && StartTime) {
							TimerStartedOnce = true;
							T_Elapsed += Time.deltaTime;
							T_Remaining -= Time.deltaTime;
						}
					} else if (StartTime) {
						// The panel clears StartTime, so the level fails once.
						Open_Panel_Level_Failed ();
					}				
					// The clamp keeps an overshoot such as -0.02 from showing as a negative time.
					T_Shots_Left.text = "Time : " + ConvertTimeIntoTimeFormat (Mathf.Max (T_Remaining, 0f));
				} else {
					// A golden ball still adds to T_Elapsed but never lowers T_Remaining, so timed
					// mode cannot fail while it is active.
					if (StartTime) {
						T_Elapsed += Time.deltaTime;
					}
					T_Shots_Left.text = "Unlimited Time";
				}
			}
		}

	}

	/// <summary>
	/// Splits seconds into minutes, seconds and hundredths, padding each to two digits. For
	/// example, 75.456 gives 1, 15 and 45, which shows as "01 : 15 : 45". Minutes of 100 or more
	/// print three digits.
	/// </summary>
	string ConvertTimeIntoTimeFormat (float CurrenTime)
	{
		CurrentMinutes = ((int)CurrenTime / 60);
		CurrentSeconds = ((int)CurrenTime - CurrentMinutes * 60);
		CurrentMiliSeconds = ((int)((CurrenTime - (int)CurrenTime) * 100));

		if (CurrentMinutes < 10) {
			Showminutes = "0" + CurrentMinutes.ToString ();
		} else {
			Showminutes = CurrentMinutes.ToString ();
		}

		if (CurrentSeconds < 10) {
			ShowSeconds = "0" + CurrentSeconds.ToString ();
		} else {
			ShowSeconds = CurrentSeconds.ToString ();
		}

		if (CurrentMiliSeconds < 10) {
			ShowMiliSeconds = "0" + CurrentMiliSeconds.ToString ();
		} else {
			ShowMiliSeconds = CurrentMiliSeconds.ToString ();
		}

		return (Showminutes + " : " + ShowSeconds + " : " + ShowMiliSeconds);
	}

	/// <summary>
	/// Pads to two digits: 7 becomes "07" and 12 stays "12".
	/// </summary>
	string ConvertShotsIntoFormat (int Shots)
	{
		if (Shots < 10) {
			return "0" + Shots.ToString ();
		} else {
			return Shots.ToString ();
		}
	}

	#region Buttons


	public void On_Click_Pause ()
	{
		ScreenType = Screen_Type.Pause;

		Panel_Gizmos.SetActive (false);
		Ad.Show_Banner ();
		// A time scale of 0 makes Time.deltaTime zero, which also stops the countdown in Update.
		Time.timeScale = 0f;
		Panel_Pause.SetActive (true);
		Panel_In_Game_UI.SetActive (false);

		AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "Pause");

	}


	public void On_Click_Resume ()
	{
		// Re-applies the button side in case it changed in the settings opened from the pause
		// panel.
		SetButtonSides ();
		ScreenType = Screen_Type.GamePlay;

		Panel_Gizmos.SetActive (true);
		Time.timeScale = 1f;
		Panel_Pause.SetActive (false);
		Panel_In_Game_UI.SetActive (true);



		// If the ball is at rest when play resumes, Input_Control is asked to recheck its
		// instructions.
		if (IC.BallR.IsSleeping ()) {
			IC.CheckForInsrutionsAfterPause ();
		}

	}

	public void OnSettings_Click ()
	{
		AnalyticsManager.LogEvent_GA ("Navigation_From_Pause", "Settings", Selected_Level);
		FindObjectOfType<SettingsCanvas> ().OpenSettings ();
	}

	public void OnSettings_Click_LevelFinish ()
	{
		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "Settings", Selected_Level);
		FindObjectOfType<SettingsCanvas> ().OpenSettings ();
	}

	public void OnSettings_Click_LevelFail ()
	{
		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "Settings", Selected_Level);
		FindObjectOfType<SettingsCanvas> ().OpenSettings ();
	}


	public void On_Click_Restart ()
	{
		Ad.Hide_Banner ();

		ButtonClicked = Button_Clicked.Restart;


		if (ScreenType == Screen_Type.Pause) {
			AnalyticsManager.LogEvent_GA ("Navigation_From_Pause", "Restart", Selected_Level);
		} else if (ScreenType == Screen_Type.LevelFail) {
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "Restart", Selected_Level);
		}

		// Restart records its choice here and the actual reload happens in OnAdClosed.
		CountAd_AndDecide ();

	}

	public void On_Click_Restart_TimeTrial ()
	{
		Ad.Hide_Banner ();

		// Restart_LvlFinish reloads the same way as Restart but logs a different analytics label.
		ButtonClicked = Button_Clicked.Restart_LvlFinish;

		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "Restart", Selected_Level);

		CountAd_AndDecide ();
	}


	public void On_Click_Restart_Play_TimeTrial ()
	{
		Ad.Hide_Banner ();

		// OnAdClosed switches GameMode to timed before reloading.
		ButtonClicked = Button_Clicked.PlayTimeTrial;

		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "Play_TimeTrial", Selected_Level);

		CountAd_AndDecide ();
	}



	public void On_Click_Main_Menu ()
	{
		Store_Script.Level_Request = true;
		Ad.Hide_Banner ();

		ButtonClicked = Button_Clicked.MainMenu;

		if (ScreenType == Screen_Type.Pause) {
			AnalyticsManager.LogEvent_GA ("Navigation_From_Pause", "MainMenu", Selected_Level);
		} else if (ScreenType == Screen_Type.LevelComplete) {
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "MainMenu", Selected_Level);
		} else if (ScreenType == Screen_Type.LevelFail) {
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "MainMenu", Selected_Level);
		}

		CountAd_AndDecide ();
	}


	public void On_Click_Next_Level ()
	{
		Ad.Hide_Banner ();

		ButtonClicked = Button_Clicked.NextLevel;


		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "NextLevel", Selected_Level);

		CountAd_AndDecide ();		
	}

	public void On_Click_Store ()
	{
		Ad.Hide_Banner ();

		ButtonClicked = Button_Clicked.Store;


		if (ScreenType == Screen_Type.Pause) {
			AnalyticsManager.LogEvent_GA ("Navigation_From_Pause", "Store", Selected_Level);
		} else if (ScreenType == Screen_Type.LevelComplete) {
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "Store", Selected_Level);
		} else if (ScreenType == Screen_Type.LevelFail) {
			AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "Store", Selected_Level);
		}


		CountAd_AndDecide ();
	}

	public void OnClick_Share ()
	{
		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelSuccess", "ShareButtonClick", Selected_Level);
	}


	public void On_Click_More_Games (string Location)
	{

		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Mobile+Sports+Time");
		AnalyticsManager.LogEvent_GA ("PromotionClicks", "MoreGames", Location);

	}

	public void On_Click_Purchase_All_Levels ()
	{
		FindObjectOfType<Unity_IAP> ().BuyAllLevels ();
	}

	/// <summary>
	/// A completed level raises the win counter and anything else raises the loss counter. When the
	/// win counter reaches TargetTotalPlayWin, or the loss counter reaches TotalPlayLose, both
	/// counters reset and an ad plays instead of an immediate OnAdClosed call.
	/// </summary>
	void CountAd_AndDecide ()
	{


		if (ScreenType == Screen_Type.LevelComplete) {


			// If TotalPlayWin1 were 2 and TotalPlayWin2 were 3, ads would follow the 2nd win, then
			// 3 more wins, then 2, alternating between the two targets.
			LM.CurrentTotalPlayWin++;

			if (LM.CurrentTotalPlayWin == LM.TargetTotalPlayWin) {
				LM.CurrentTotalPlayWin = 0;
				LM.CurrentTotalPlayLose = 0;

				if (LM.TargetTotalPlayWin == LM.TotalPlayWin1) {
					LM.TargetTotalPlayWin = LM.TotalPlayWin2;
				} else {
					LM.TargetTotalPlayWin = LM.TotalPlayWin1;
				}


				// Ad kinds alternate: an interstitial sets the next one to skippable video and the
				// video sets it back. Wins and losses share this one AdType.
				if (LM.AdType == Loading_Manager.Ad_Type.Interstitial) {
                    Ad.ShowInterstitial_Ad();

					LM.AdType = Loading_Manager.Ad_Type.VideoSkipable;

					AnalyticsManager.LogEvent_GA ("Level_Advertisement", "AfterWin", "Interstitial");

				} else {
					
					FindObjectOfType<Loading_Manager> ().Show_Skippable_Video_Ad ();

					LM.AdType = Loading_Manager.Ad_Type.Interstitial;

					AnalyticsManager.LogEvent_GA ("Level_Advertisement", "AfterWin", "Skipable_Video");
				}


			} else {
				// No ad is due, so the stored navigation runs immediately.
				OnAdClosed ();
			}

		} else {
			LM.CurrentTotalPlayLose++;

			if (LM.CurrentTotalPlayLose == LM.TotalPlayLose) {
				LM.CurrentTotalPlayWin = 0;
				LM.CurrentTotalPlayLose = 0;

				if (LM.AdType == Loading_Manager.Ad_Type.Interstitial) {

                    Ad.ShowInterstitial_Ad();

					LM.AdType = Loading_Manager.Ad_Type.VideoSkipable;

					AnalyticsManager.LogEvent_GA ("Level_Advertisement", "AfterLose", "Interstitial");

				} else {
					
					FindObjectOfType<Loading_Manager> ().Show_Skippable_Video_Ad ();
					LM.AdType = Loading_Manager.Ad_Type.Interstitial;

					AnalyticsManager.LogEvent_GA ("Level_Advertisement", "AfterLose", "Skipable_Video");
				}


			} else {
				OnAdClosed ();
			}
		}
	}

	public void OnAdClosed ()
	{ 
		// Each branch resets the time scale to 1 before loading, since the pause panel may have
		// left it at 0.
		if (ButtonClicked == Button_Clicked.MainMenu) {
			Panel_Gizmos.SetActive (false);
			Time.timeScale = 1f;
			FindObjectOfType<Loading_Manager> ().Load_Level (1, 0.5f, false, true);

			AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "MainMenu_Level_" + Selected_Level);

		} else if (ButtonClicked == Button_Clicked.NextLevel) {

			// Saves the next level number and then reloads the same build index as a restart, so
			// the new scene reads the incremented Selected_Level in Start. The last level instead
			// goes to build index 1 with Store_Script.Level_Request set.
			if (Selected_Level != MaxLevels) {
				PlayerPrefs.SetInt ("Selected_Level", Selected_Level + 1);
				PlayerPrefs.Save ();
				Panel_Gizmos.SetActive (false);
				Time.timeScale = 1f;
				FindObjectOfType<Loading_Manager> ().Load_Level (SceneManager.GetActiveScene ().buildIndex - 1, 0.5f, true, true);

				AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "NextLevel_Level_" + Selected_Level);

			} else {
				Store_Script.Level_Request = true;
				Panel_Gizmos.SetActive (false);
				Time.timeScale = 1f;
				FindObjectOfType<Loading_Manager> ().Load_Level (1, 0.5f, false, true);
			}

		} else if (ButtonClicked == Button_Clicked.Restart) {
			Panel_Gizmos.SetActive (false);
			Time.timeScale = 1f;
			FindObjectOfType<Loading_Manager> ().Load_Level (SceneManager.GetActiveScene ().buildIndex - 1, 0.5f, true, true);

			AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "Restart_Level_" + Selected_Level);

		} else if (ButtonClicked == Button_Clicked.Restart_LvlFinish) {
			Panel_Gizmos.SetActive (false);
			Time.timeScale = 1f;
			FindObjectOfType<Loading_Manager> ().Load_Level (SceneManager.GetActiveScene ().buildIndex - 1, 0.5f, true, true);

			AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "Restart_Level_" + Selected_Level + "_AfterFinishing");

		} else if (ButtonClicked == Button_Clicked.PlayTimeTrial) {
			Panel_Gizmos.SetActive (false);

			PlayerPrefs.SetInt ("GameMode", 1);
			PlayerPrefs.Save ();

			Time.timeScale = 1f;
			FindObjectOfType<Loading_Manager> ().Load_Level (SceneManager.GetActiveScene ().buildIndex - 1, 0.5f, true, true);

			AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "Play_TimeTrial_Level" + Selected_Level);


		} else if (ButtonClicked == Button_Clicked.Store) {
			// Store navigation loads build index 2.
			Panel_Gizmos.SetActive (false);
			Time.timeScale = 1f;
			FindObjectOfType<Loading_Manager> ().Load_Level (2, 0.5f, false, true);

			AnalyticsManager.LogEvent_GA ("Button_Click", "InGameButtons", "Store_Level_" + Selected_Level);
		}
	}

	#endregion

	#region Level_Failed/Completed Methods

	/// <summary>
	/// Releasing both inputs and the touch area first clears any held control before the panel
	/// covers the play area.
	/// </summary>
	public void Open_Panel_Level_Failed ()
	{
		ET.OnFailing ();
		ScreenType = Screen_Type.LevelFail;

		IC.RightReleased ();
		IC.LeftReleased ();
		IC.TouchAreaOut ();

		Panel_Gizmos.SetActive (false);
		Ad.Show_Banner ();
		Panel_Level_Failed.SetActive (true);
		Panel_In_Game_UI.SetActive (false);

		T_Level_Failed.text = "Level " + Selected_Level.ToString () + " Failed";

		AnalyticsManager.LogEvent_GA ("Level_Result", "Level_Failed", Selected_Level);

		AnalyticsManager.LogEvent_GA ("TotalFalls_Lose", "Level_" + Selected_Level, TotalFalls);
		// After the input release above, which restarts the clock: the clock stops with the panel.
		StartTime = false;
	}

	public void Open_Panel_Level_Completed ()
	{
		ScreenType = Screen_Type.LevelComplete;

		IC.RightReleased ();
		IC.LeftReleased ();
		IC.TouchAreaOut ();


		// The prompt needs the internet check for both "none" and a stored "maybe".
		if (HasInternetConnection && (PlayerPrefs.GetString ("Rating_Response", "none") == "none" || PlayerPrefs.GetString ("Rating_Response", "none") == "maybe")) {

			if (Selected_Level == 8) {
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_8", 0) == 0) {
					PlayerPrefs.SetInt ("RaeteUs_Shown_8", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				} else {
					Ad.Show_Banner ();
				}
			} else if (Selected_Level == 18) {
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_18", 0) == 0) {
					PlayerPrefs.SetInt ("RaeteUs_Shown_18", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				} else {
					Ad.Show_Banner ();
				}
			} else if (Selected_Level == 27) {
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_27", 0) == 0) {
					PlayerPrefs.SetInt ("RaeteUs_Shown_27", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				} else {
					Ad.Show_Banner ();
				}
			} else if (Selected_Level == 36) {
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_36", 0) == 0) {
					PlayerPrefs.SetInt ("RaeteUs_Shown_36", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				} else {
					Ad.Show_Banner ();
				}
			} else if (Selected_Level == 45) {
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_45", 0) == 0) {
					PlayerPrefs.SetInt ("RaeteUs_Shown_45", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				} else {
					Ad.Show_Banner ();
				}
			} else if (Selected_Level == 66) {
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_66", 0) == 0) {
					PlayerPrefs.SetInt ("RaeteUs_Shown_66", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				} else {
					Ad.Show_Banner ();
				}
			} else if (Selected_Level == 75) {
				if (PlayerPrefs.GetInt ("RaeteUs_Shown_75", 0) == 0) {
					PlayerPrefs.SetInt ("RaeteUs_Shown_75", 1);
					PlayerPrefs.Save ();
					PoupRateUs.SetActive (true);
				} else {
					Ad.Show_Banner ();
				}
			} else {
				Ad.Show_Banner ();
			}


		} else {
			Ad.Show_Banner ();
		}

		ET.OnCompleting ();

		Panel_Gizmos.SetActive (false);

		// Levels_Played is the highest level cleared. Beating a higher level pays full credits and
		// raises the stored value, while a replay pays half. The check runs before the update
		// below, so the order matters.
		if (PlayerPrefs.GetInt ("Levels_Played", 0) < Selected_Level) {
			Level_Credits = Full_Credits;

			// Reaching levels 20, 40 and 60 for the first time sends an extra analytics event.
			if (Selected_Level == 20 || Selected_Level == 40 || Selected_Level == 60) {
				AnalyticsManager.LogEvent_GA ("LevelReach_" + Selected_Level.ToString(), "LevelNumber", Selected_Level);
			}
		} else {
			Level_Credits = Half_Credits;
		}

		if (PlayerPrefs.GetInt ("Levels_Played", 0) < Selected_Level) {
			PlayerPrefs.SetInt ("Levels_Played", Selected_Level);
			PlayerPrefs.Save ();
		}
		Total_Credits += Level_Credits;
		PlayerPrefs.SetInt ("Credits", Total_Credits);
		PlayerPrefs.Save ();

		T_Level_Completed.text = "Level " + Selected_Level + " Completed";

		// The request-more-levels prompt appears only on the final level, and only until
		// Track_levels_yes stores the request flag.
		if (Selected_Level == MaxLevels && PlayerPrefs.GetInt ("RequestedForMoreLevels", 0) == 0) {
			prompt_new_levels.SetActive (true);
		} else {
			prompt_new_levels.SetActive (false);
		}

		T_Level_Credits.text = Level_Credits.ToString () + " Earned";
		Panel_In_Game_UI.SetActive (false);

		Ad.Show_Banner ();


		TxtLvlFB.gameObject.SetActive (true);

		TxtLvlFB.text = "Level " + Selected_Level.ToString () + " Completed";




		if (GameMode == 0) {
			BestShots = PlayerPrefs.GetInt ("Best_Shots_" + Selected_Level, 0);

			// A stored 0 means there is no record yet, so any result becomes the best. Otherwise
			// fewer shots wins; for example, 5 against a stored 7 saves 5.
			if (BestShots == 0 || ShotsRequired < BestShots) {
				isBestScore = true;
				BestShots = ShotsRequired;
				PlayerPrefs.SetInt ("IsBest_FixedShots_" + Selected_Level, 1);
				PlayerPrefs.SetInt ("Best_Shots_" + Selected_Level, ShotsRequired);
				PlayerPrefs.Save ();
			}

			T_Current.text = "Current Shots : " + ConvertShotsIntoFormat (ShotsRequired);
			T_Best.text = "Best Shots : " + ConvertShotsIntoFormat (BestShots);
		} else {

			BestTime = PlayerPrefs.GetFloat ("Best_Time_" + Selected_Level, 0f);

			// A stored 0 also means no record here, and a shorter T_Elapsed replaces the stored
			// time.
			if (BestTime == 0f || T_Elapsed < BestTime) {
				isBestScore = true;
				BestTime = T_Elapsed;
				PlayerPrefs.SetInt ("IsBest_TimeTrial_" + Selected_Level, 1);
				PlayerPrefs.SetFloat ("Best_Time_" + Selected_Level, T_Elapsed);
				PlayerPrefs.Save ();
			}


			T_Current.text = "Time : " + ConvertTimeIntoTimeFormat (T_Elapsed);
			T_Best.text = "Best : " + ConvertTimeIntoTimeFormat (BestTime);
		}


		// The replay stops, particles show, the screen is captured for sharing and the complete
		// panel opens on separate delays, so the finish plays out before the panel covers it.
		Invoke ("Stop_Replay", 1f);

		// In delay order, particles appear at 0.3 s, the replay stops at 1 s, and the capture at 2
		// s runs before the panel opens at 2.5 s.
		Invoke ("ShowParticles", 0.3f);
		Invoke ("CaptureScreenshot", 2f);
		Invoke ("ShowLevelCompleteUI", 2.5f);

		AnalyticsManager.LogEvent_GA ("Level_Result", "Level_Success", Selected_Level);
		AnalyticsManager.LogEvent_GA ("TotalFalls_Win", "Level_" + Selected_Level, TotalFalls);





		if (StoreTimeForTesting) {

			// The count read with no default starts from 0, so the third run on level 5 stores its
			// time under TimeTrialAttempt_Level_5_Attempt_3.
			int TimeTrial_Attepts = PlayerPrefs.GetInt ("TimeTrialAttempts_" + Selected_Level);
			TimeTrial_Attepts++;

			PlayerPrefs.SetInt ("TimeTrialAttempts_" + Selected_Level, TimeTrial_Attepts);

			PlayerPrefs.SetFloat ("TimeTrialAttempt_Level_" + Selected_Level + "_Attempt_" + TimeTrial_Attepts, T_Elapsed);

			PlayerPrefs.Save ();

		}

		// After the input release above, which restarts the clock: the clock stops with the panel.
		StartTime = false;
	}

	void ShowParticles ()
	{
		foreach (GameObject g in PS) {
			g.SetActive (true);
		}
	}


	void HideParticles ()
	{
		foreach (GameObject g in PS) {
			g.SetActive (false);
		}
	}

	/// <summary>
	/// Hides the floating completion text, opens the panel and spawns the BestRecord prefab at
	/// ParticlePos only when this run set a new best.
	/// </summary>
	void ShowLevelCompleteUI ()
	{

		TxtLvlFB.gameObject.SetActive (false);
		Panel_Level_Completed.SetActive (true);

		if (isBestScore) {

			GameObject P = Instantiate (Resources.Load ("BestRecord") as GameObject);
			P.transform.position = ParticlePos.position;
		}
		AnalyticsManager.LogEvent_GA ("Total_Shots_Required", "Level_" + Selected_Level, ShotsRequired);

	}

	void CaptureScreenshot ()
	{
		GS.PrepareScreenshot ();
	}

	void Stop_Replay ()
	{
		Camera.main.GetComponent<Replay_System> ().Stop_Recording_Replay ();
	}





	#endregion

	#region Level_Completed Methods

	/// <summary>
	/// Setting RequestedForMoreLevels stops the new-levels prompt from showing on later final-level
	/// completions.
	/// </summary>
	public void Track_levels_yes ()
	{
		PlayerPrefs.SetInt ("RequestedForMoreLevels", 1);
		PlayerPrefs.Save ();

		AnalyticsManager.LogEvent_GA ("AllLevelsFinished", "NeedMoreLevels", "Yes");
	}

	public void Track_levels_no ()
	{
		AnalyticsManager.LogEvent_GA ("AllLevelsFinished", "NeedMoreLevels", "No");
	}

	/// <summary>
	/// Storing "done" or "deny" in Rating_Response stops all later rating prompts. "maybe" from
	/// OnRateUS_NotNow still lets the next milestone level ask again.
	/// </summary>
	public void OnRateUS_Yes ()
	{
		PoupRateUs.SetActive (false);
		PlayerPrefs.SetString ("Rating_Response", "done");
		PlayerPrefs.Save ();

		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.NorreNex.MiniGolfEldoradoGolfCourse");
		AnalyticsManager.LogEvent_GA ("RateUs", "Yes_I_Will", "Click");
	}

	public void OnRateUS_NeverAsk ()
	{
		PoupRateUs.SetActive (false);
		PlayerPrefs.SetString ("Rating_Response", "deny");
		PlayerPrefs.Save ();

		AnalyticsManager.LogEvent_GA ("RateUs", "Never_Ask_Again", "Click");
	}

	public void OnRateUS_NotNow ()
	{
		PoupRateUs.SetActive (false);
		PlayerPrefs.SetString ("Rating_Response", "maybe");
		PlayerPrefs.Save ();

		AnalyticsManager.LogEvent_GA ("RateUs", "May_Be_Later", "Click");
	}


	#endregion

	#region Level_Failed Methods

	/// <summary>
	/// Grants three more shots and sets IC.ContinueAfterFail so input handling knows play resumed
	/// after a fail.
	/// </summary>
	public void Continue_From_Level_Fail ()
	{

		Panel_Gizmos.SetActive (true);
		Panel_Level_Failed.SetActive (false);
		Panel_In_Game_UI.SetActive (true);

		Shots_Left += 3;
		IC.ContinueAfterFail = true;

		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "ContinueWith3Shots", Selected_Level);
		AnalyticsManager.LogEvent_GA ("RewardedVideo", "ContinueWith3Shots", Selected_Level);
	}


	public void Continue_From_Level_Fail_Time ()
	{
		Panel_Gizmos.SetActive (true);
		Panel_Level_Failed.SetActive (false);
		Panel_In_Game_UI.SetActive (true);

		// Restores the StartTime flag cleared by Open_Panel_Level_Failed and adds 45 seconds. For
		// example, a clock that stopped at -0.02 resumes at 44.98.
		StartTime = true;
		T_Remaining += 45f;

		AnalyticsManager.LogEvent_GA ("Navigation_From_LevelFail", "ContinueWith45Seconds", Selected_Level);
		AnalyticsManager.LogEvent_GA ("RewardedVideo", "ContinueWith45Seconds", Selected_Level);
	}

	public void DoubleTheReward ()
	{
		// Adds Level_Credits a second time, so it depends on Open_Panel_Level_Completed having
		// already set that amount.
		Total_Credits += Level_Credits;
		PlayerPrefs.SetInt ("Credits", Total_Credits);
		PlayerPrefs.Save ();

		AnalyticsManager.LogEvent_GA ("RewardedVideo", "DoubleReward_TimeTrial", Selected_Level);
	}


	#endregion
}
