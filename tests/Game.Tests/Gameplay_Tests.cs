/*
 * Plays whole levels in the gameplay scene and checks what the player sees and what gets saved.
 * Each test seeds saved values with Session.Start and enters a level with Session.Play or the Play
 * helper. It then drives the game with Engine.Frames, Session.Shoot, Session.Hit and
 * Session.Until, while Session.Run sends text commands such as "click Type.Method", "set Path
 * value", "key", "mouse" and "frames". The checks read live scene objects, PlayerPrefs,
 * FirebaseAnalytics.Events and the console text gathered in Session.Output. A scene load replaces
 * the objects, so the tests fetch references again after each Go.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>A level from its start to its end, in the gameplay scene.</summary>
public class Gameplay_Tests
{
	/// <summary>
	/// Both are looked up again on every read, so after a restart they return the reloaded scene's
	/// objects rather than the unloaded ones.
	/// </summary>
	static UI_Manager UI { get { return Session.Find<UI_Manager> (); } }
	static Input_Control IC { get { return Session.Find<Input_Control> (); } }

	/// <summary>A player who has seen every tip and played the levels before this one, in play on it.</summary>
	static void Play (int level, params object[] prefs)
	{
		// Levels_Played is set one below the level so that the level is open: Play (4) stores 3.
		// The extra pairs follow Veteran's, and the tests use them to set a tip's key back to 0 so
		// that the tip shows again.
		Session.Start (Session.Veteran.Concat (new object[] { "Levels_Played", level - 1 }).Concat (prefs).ToArray ());
		Session.Play (level);
	}

	/// <summary>A shot into the goal, until the completed panel shows.</summary>
	static void Finish ()
	{
		// 0.6 is the power the tests use to hole out; Until then keeps running frames until the
		// completed panel is up, not merely until the ball rests.
		Session.Shoot (0.6f);
		Session.Until (() => UI.Panel_Level_Completed.activeSelf);
	}

	/// <summary>Clicks a navigation button and runs until that scene is up (a level: in play).</summary>
	static void Go (string click, int scene = 3)
	{
		// The current UI_Manager is kept because a restart reloads scene 3 while Session.Scene
		// already reads 3; only a different UI_Manager instance shows that the reload has
		// happened.
		UI_Manager old = UI;
		Session.Run (click);
		Session.Until (() => Session.Scene == scene && (scene != 3 || UI != null && !ReferenceEquals (UI, old)));
		Engine.Frames (20);
		// The menu (scene 1) and the store (scene 2) need no further waiting.
		if (scene != 3) return;
		// Level 1 opens without a running walkthrough (see the first-controls test), so only other
		// levels need it ended before the in-game panel shows.
		if (PlayerPrefs.GetInt ("Selected_Level") != 1) Session.Run ("click Check_Cam_Path.End_Walkthrough");
		Session.Until (() => UI.Panel_In_Game_UI.activeSelf);
	}

	/// <summary>
	/// Counts the events with that name that carry the given parameter, for example Level_Result
	/// with Level_Failed; other Level_Result events are left out.
	/// </summary>
	static int Count (string name, string key) { return FirebaseAnalytics.Events.Count (e => e.Name == name && e.Parameters.ContainsKey (key)); }

	/// <summary>
	/// Sets the private HasInternetConnection field of the current UI_Manager through reflection; a
	/// reload brings a new instance, so the rate-us test calls this again after each Go or Play.
	/// </summary>
	static void Online () { typeof (UI_Manager).GetField ("HasInternetConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (UI, true); }

	[Fact]
	public void A_level_starts_with_its_track_a_walkthrough_at_three_speeds_and_the_play_pose ()
	{
		// With Levels_Played 1, no Veteran values and level 2 picked from the menu, the level
		// opens with its walkthrough instead of straight into play.
		Session.Start ("Levels_Played", 1);
		Session.Run ("click Main_Menu.Select_Level 2");
		Session.Until (() => Session.Scene == 3 && Session.Find<Check_Cam_Path> () != null);
		Engine.Frames (20);
		Assert.Equal ("Track_2(Clone)", Session.Find<Track_Data> ().name);
		// The UI holds the track's own level-data object, not a copy.
		Assert.Same (Session.Find<Track_Data> ().LD, UI.LD);
		Assert.Equal (Tracks.Max_Hits, UI.Shots_Left);
		Check_Cam_Path path = Session.Find<Check_Cam_Path> ();
		// During the walkthrough the main camera is a child of the path object that SA moves.
		Assert.True (path.SA.enabled && Camera.main.transform.parent == path.transform);
		float z = path.transform.position.z, x2 = path.SA.speed;
		Engine.Frames (10);
		// Ten frames later the camera has moved forward in z and holds a height of 3.
		Assert.True (path.transform.position.z > z && Mathf.Abs (path.transform.position.y - 3f) < 0.01f, path.transform.position.ToString ());
		// With offSet 0.25 the camera sits on the spline at passedTime + 0.25, within 0.01.
		path.SA.offSet = 0.25f;
		Engine.Frames (2);
		Assert.InRange (Vector3.Distance (path.SA.spline.GetPositionOnSpline (path.SA.passedTime + 0.25f), path.transform.position), 0f, 0.01f);
		// Each click moves the label through x3, x1 and x2 and scales the starting (x2) speed by
		// 1.5, 0.5 and 1; a starting speed of 4 gives 6, 2 and 4.
		foreach (string s in new[] { "x3", "x1", "x2" }) {
			Session.Run ("click Walkthrough_Speed_Controller.Apply_Next_Speed");
			Assert.Equal ("Speed : " + s, Session.Get ("Walkthrough_Speed_Controller.TxtSpeed.text"));
			Assert.Equal (x2 * (s == "x3" ? 1.5f : s == "x1" ? 0.5f : 1f), path.SA.speed, 4);
		}
		Session.Run ("click Check_Cam_Path.End_Walkthrough");
		Assert.False (path.SA.enabled);
		// The play pose is the camera's local position (0, 2, -5) under the ball follower.
		Vector3 pose = new Vector3 (0f, 2f, -5f);
		float far = Vector3.Distance (Camera.main.transform.localPosition, pose);
		Engine.Frames (30);
		// After 30 frames the camera is more than halfway to the pose but not on it; after 100
		// more it is under Ball_Follow and exactly on it.
		Assert.InRange (Vector3.Distance (Camera.main.transform.localPosition, pose), 0.01f, far * 0.5f);
		Engine.Frames (100);
		Assert.Same (GameObject.FindWithTag ("Ball_Follow").transform, Camera.main.transform.parent);
		Assert.Equal (pose, Camera.main.transform.localPosition);
		Assert.True (UI.Panel_In_Game_UI.activeSelf && UI.PopupFirstControls.activeSelf);
	}

	[Fact]
	public void The_first_controls_lead_to_the_tips_which_show_once ()
	{
		// With no saved values this is a first-time player: level 1 has no walkthrough and opens
		// on the first-controls popup.
		Session.Start ();
		Session.Play (1);
		Assert.False (Session.Find<Check_Cam_Path> ().SA.enabled);
		Assert.True (UI.PopupFirstControls.activeSelf);
		Instruction_Manager im = Session.Find<Instruction_Manager> ();
		// The tips run in order: choosing button controls shows the horizontal-buttons tip,
		// clicking it shows the shoot tip, and clicking that ends the instructions.
		Session.Run ("click UI_Manager.SetFirst_ButtonControls");
		Assert.True (im.Tip_Buttons_H.activeSelf && im.isInstructionShowing);
		Session.Run ("click Instruction_Manager.OnClick_HorizontalButtons");
		Assert.True (!im.Tip_Buttons_H.activeSelf && im.Tip_Shoot.activeSelf);
		Session.Run ("click Instruction_Manager.OnClick_Shoot");
		Assert.False (im.Tip_Shoot.activeSelf || im.isInstructionShowing);
		Session.Run ("click UI_Manager.On_Click_Pause");
		// After the restart neither the popup nor any tip comes back, so having seen them survives
		// the reload.
		Go ("click UI_Manager.On_Click_Restart");
		// The old Instruction_Manager belonged to the unloaded scene, so it is looked up again.
		im = Session.Find<Instruction_Manager> ();
		Assert.False (UI.PopupFirstControls.activeSelf || im.isInstructionShowing || im.Tip_Buttons_H.activeSelf);
	}

	[Fact]
	public void Later_levels_teach_the_vertical_aim_then_the_power_ups_with_a_free_laser ()
	{
		// Level 4 is played with the vertical-buttons tip and the power-up tips marked unseen
		// again.
		Play (4, "Instructions_ButtonsV", 0, "PowerUpInstructions", 0);
		Instruction_Manager im = Session.Find<Instruction_Manager> ();
		Assert.True (im.Tip_Buttons_V.activeSelf && !im.Tip_Buttons_H.activeSelf);
		// Closing the vertical tip starts the power-up tips and puts one free laser in stock.
		Session.Run ("click Instruction_Manager.OnClick_VerticalButtons");
		Assert.True (im.Tip1.activeSelf && im.isInstructionShowing);
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalLasers"));
		Assert.Equal (PowerUp_Controller.Powerups.None, im.PP_1.PowerUp);
		// Picking the laser while its tip is up makes the laser's own button not interactable.
		Session.Run ("click PowerUp_Controller.OnPopup_Enabled", "click Powerup_Laser_Selection.OnClickMe");
		CanvasGroup laser = Session.Find<Powerup_Laser_Selection> ().GetComponent<CanvasGroup> ();
		Assert.True (!laser.interactable && Session.Find<PowerUp_Controller> ().PowerUp1 == PowerUp_Controller.Powerups.Laser);
		// Closing the popup after the tip makes both buttons interactable again, puts the laser in
		// PP_1 and saves the power-up tips as seen.
		Session.Run ("click Instruction_Manager.OnPowerUpInstructionShown", "click PowerUp_Controller.OnPopup_Disabled");
		Assert.True (laser.interactable && Session.Find<Powerup_Jump_Selection> ().GetComponent<CanvasGroup> ().interactable);
		Assert.False (im.isInstructionShowing);
		Assert.Equal (PowerUp_Controller.Powerups.Laser, im.PP_1.PowerUp);
		Assert.Equal (1, PlayerPrefs.GetInt ("PowerUpInstructions"));
	}

	[Fact]
	public void A_shot_along_the_aim_uses_one_shot_and_comes_to_rest ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		// One shot leaves three, shown with two digits; the checks that follow read the ball where
		// it stopped.
		Session.Shoot (0.2f);
		Assert.Equal ("Shots Remaining : 03", Session.Get ("UI_Manager.T_Shots_Left.text"));
		Assert.Equal (1f, Session.Get ("Audio_Hit(Clone):AudioSource.volume"));
		Vector3 ball = Session.Find<Input_Control> ().Ball.position;
		// A straight shot stays on x = 0 and stops between z 2 and 10.
		Assert.True (ball.z > 2f && ball.z < 10f && Mathf.Abs (ball.x) < 0.01f, ball.ToString ());
	}

	[Fact]
	public void The_ball_in_the_goal_completes_the_level_with_full_credits ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		// A one-shot hole-out pays 100 credits on a first clear, raises Levels_Played to 1 and
		// records 1 as the best.
		Session.Shoot (0.6f);
		Engine.Frames (200);
		Assert.True (Session.Find<UI_Manager> ().Panel_Level_Completed.activeSelf);
		Assert.Equal (100, PlayerPrefs.GetInt ("Credits"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Levels_Played"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Best_Shots_1"));
		AudioSource goal = Session.Find<Track_Data> ().transform.Find ("Goal").GetComponent<AudioSource> ();
		Assert.True (goal.volume == 1f && goal.isPlaying);
		// The double-reward video pays the 100 again, which makes 200.
		Session.Run ("click VideoAd_For_DoubleReward.ShowVideoAd");
		Assert.Equal (200, PlayerPrefs.GetInt ("Credits"));
	}

	[Fact]
	public void Credits_are_full_once_then_half_and_only_a_better_score_is_a_best_record ()
	{
		Play (1);
		// The first run takes two shots: it pays 100 credits, records a best of 2 and creates the
		// best-record marker.
		Session.Shoot (0.2f);
		Finish ();
		Assert.Equal (100, PlayerPrefs.GetInt ("Credits"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Best_Shots_1"));
		Assert.NotNull (GameObject.Find ("BestRecord(Clone)"));
		Go ("click UI_Manager.On_Click_Restart");
		// A one-shot replay pays half, 50, for 150 in all; it beats 2, so the best becomes 1 and
		// the marker shows again.
		Finish ();
		Engine.Frames (150);
		Assert.Equal (150, PlayerPrefs.GetInt ("Credits"));
		Assert.Equal ("50 Earned", UI.T_Level_Credits.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("Best_Shots_1"));
		Assert.NotNull (GameObject.Find ("BestRecord(Clone)"));
		Go ("click UI_Manager.On_Click_Restart");
		// A two-shot run pays 50 again for 200 but does not beat 1, so the best stays and no
		// marker appears.
		Session.Shoot (0.2f);
		Finish ();
		Engine.Frames (150);
		Assert.Equal (200, PlayerPrefs.GetInt ("Credits"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Best_Shots_1"));
		Assert.Equal ("Best Shots : 01", UI.T_Best.text);
		Assert.Null (GameObject.Find ("BestRecord(Clone)"));
	}

	[Fact]
	public void The_rate_us_prompt_needs_a_connection_shows_once_a_level_and_keeps_the_answer ()
	{
		Play (8, "Rating_Response", "maybe");
		// Offline the prompt stays hidden, even on a level where it otherwise shows.
		Finish ();
		Assert.False (UI.PoupRateUs.activeSelf);
		Go ("click UI_Manager.On_Click_Restart");
		Online ();
		// Online on level 8 the prompt shows, and Not now hides it while keeping "maybe".
		Finish ();
		Assert.True (UI.PoupRateUs.activeSelf);
		Session.Run ("click UI_Manager.OnRateUS_NotNow");
		Assert.False (UI.PoupRateUs.activeSelf);
		Assert.Equal ("maybe", PlayerPrefs.GetString ("Rating_Response"));
		Go ("click UI_Manager.On_Click_Restart");
		Online ();
		// A second finish of the same level does not ask again.
		Finish ();
		Assert.False (UI.PoupRateUs.activeSelf);

		Play (18, "Rating_Response", "maybe");
		Online ();
		Finish ();
		Assert.True (UI.PoupRateUs.activeSelf);
		// Yes saves "done" and calls Application.OpenURL, whose stub prints the store address to
		// the console that Session.Output captures.
		Session.Run ("click UI_Manager.OnRateUS_Yes");
		Assert.Equal ("done", PlayerPrefs.GetString ("Rating_Response"));
		Assert.Contains ("application: open https://play.google.com/", Session.Output.ToString ());
		// "done" keeps the prompt away; with no saved answer it shows again, and Never ask saves
		// "deny".
		Play (27, "Rating_Response", "done");
		Online ();
		Finish ();
		Assert.False (UI.PoupRateUs.activeSelf);
		Play (36);
		Online ();
		Finish ();
		Assert.True (UI.PoupRateUs.activeSelf);
		Session.Run ("click UI_Manager.OnRateUS_NeverAsk");
		Assert.Equal ("deny", PlayerPrefs.GetString ("Rating_Response"));
		Assert.False (UI.PoupRateUs.activeSelf);
	}

	[Fact]
	public void The_last_level_asks_for_more_levels_until_yes_and_its_next_goes_to_the_level_choice ()
	{
		Play (MaximumLevelManager.MaxTotalLevels);
		Finish ();
		// Finishing the last level asks for more levels; yes saves RequestedForMoreLevels as 1,
		// and the next finish does not ask.
		Assert.True (UI.prompt_new_levels.activeSelf);
		Session.Run ("click UI_Manager.Track_levels_yes");
		Assert.Equal (1, PlayerPrefs.GetInt ("RequestedForMoreLevels"));
		Go ("click UI_Manager.On_Click_Restart");
		Finish ();
		Assert.False (UI.prompt_new_levels.activeSelf);
		// Next on the last level goes to the menu scene's level choice, with the last level still
		// selected.
		Go ("click UI_Manager.On_Click_Next_Level", 1);
		Assert.True (Session.Find<Main_Menu> ().Panel_Level_Choice.activeSelf);
		Assert.Equal (MaximumLevelManager.MaxTotalLevels, PlayerPrefs.GetInt ("Selected_Level"));
	}

	[Fact]
	public void With_no_shots_left_the_level_fails_once_and_a_video_gives_three_more ()
	{
		Play (1);
		// All shots but the last are played with Shoot; the last uses Hit with only five frames
		// after it, so the shots are gone while the failure is still pending.
		for (int i = 1; i < Tracks.Max_Hits; i++) Session.Shoot (0.1f);
		Session.Hit (0.1f);
		Engine.Frames (5);
		// The failed panel appears only later, within 60 more frames, and exactly one failure is
		// logged.
		Assert.True (UI.Shots_Left == 0 && !UI.Panel_Level_Failed.activeSelf);
		Engine.Frames (60);
		Assert.True (UI.Panel_Level_Failed.activeSelf && !UI.Panel_In_Game_UI.activeSelf);
		Assert.Equal (1, Count ("Level_Result", "Level_Failed"));
		// The continue video gives 3 shots; Best_Shots_1 of 5 counts the Max_Hits shots plus the
		// one shot after the video.
		Session.Run ("click VideoAd_For_ContinueWith.ShowVideoAd");
		Assert.True (!UI.Panel_Level_Failed.activeSelf && UI.Panel_In_Game_UI.activeSelf);
		Assert.Equal (3, UI.Shots_Left);
		Finish ();
		Assert.Equal (5, PlayerPrefs.GetInt ("Best_Shots_1"));
	}

	[Fact]
	public void The_time_trial_clock_starts_on_input_is_held_by_the_popup_and_tips_and_keeps_the_best_time ()
	{
		// Level 1 is played with both horizontal tips unseen and cleared once in normal mode, so
		// the time trial can be started from the completed panel.
		Play (1, "Instructions_ButtonsH", 0, "Instructions_SwipeH", 0);
		Finish ();
		Go ("click UI_Manager.On_Click_Restart_Play_TimeTrial");
		// GameMode 1 marks the time trial.
		Assert.Equal (1, PlayerPrefs.GetInt ("GameMode"));
		// Input made while a tip is up does not start the clock: 60 frames later the full Max_Time
		// remains.
		Session.Run ("click Input_Control.RightPressed", "click Input_Control.RightReleased", "click Instruction_Manager.OnClick_HorizontalButtons");
		Engine.Frames (60);
		Assert.Equal (Tracks.Max_Time, UI.T_Remaining);
		Assert.Equal ("Time : 01 : 00 : 00", UI.T_Shots_Left.text);
		// Input with no tip up starts the clock: 60 frames take off more than 0.9.
		Session.Run ("click Input_Control.RightPressed", "click Input_Control.RightReleased");
		Engine.Frames (60);
		float left = UI.T_Remaining;
		Assert.True (left < Tracks.Max_Time - 0.9f, left.ToString ());
		// An open power-up popup freezes the clock exactly.
		Session.Run ("click PowerUp_Controller.OnPopup_Enabled");
		Engine.Frames (60);
		Assert.Equal (left, UI.T_Remaining);
		// Switching to swipe controls (argument 1) during the pause brings up the horizontal-swipe
		// tip on resume, and that tip also holds the clock until it is clicked.
		Session.Run ("click PowerUp_Controller.OnPopup_Disabled", "click UI_Manager.On_Click_Pause", "click SettingsManager.OnControlsChanged 1", "click UI_Manager.On_Click_Resume");
		Assert.True (Session.Find<Instruction_Manager> ().C_SwipeHorizontal.gameObject.activeSelf);
		left = UI.T_Remaining;
		Engine.Frames (60);
		Assert.Equal (left, UI.T_Remaining);
		Session.Run ("click Instruction_Manager.OnClick_HorizontalSwipe");
		Engine.Frames (60);
		Assert.True (UI.T_Remaining < left - 0.9f);
		Finish ();
		// The best time is saved as a float.
		float best = PlayerPrefs.GetFloat ("Best_Time_1");
		Assert.True (best > 2f && best < 4f, best.ToString ());
	}

	[Fact]
	public void The_time_trial_fails_once_at_zero_and_extra_time_fails_once_more_but_a_golden_ball_never ()
	{
		Play (1);
		Finish ();
		Go ("click UI_Manager.On_Click_Restart_Play_TimeTrial");
		// The clock starts with the first shot; the level fails only when the clock reaches zero,
		// within 3700 frames, and 120 frames later there is still exactly one failure.
		Session.Shoot (0.1f);
		Assert.False (UI.Panel_Level_Failed.activeSelf);
		Session.Until (() => UI.Panel_Level_Failed.activeSelf, 3700);
		Engine.Frames (120);
		Assert.Equal ("Time : 00 : 00 : 00", UI.T_Shots_Left.text);
		Assert.Equal (1, Count ("Level_Result", "Level_Failed"));
		// The extra-time video leaves over 44 on the clock, and the second run-out fails once
		// more.
		Session.Run ("click VideoAd_For_ContinueWith_Time.ShowVideoAd");
		Assert.True (!UI.Panel_Level_Failed.activeSelf && UI.T_Remaining > 44f);
		Session.Until (() => UI.Panel_Level_Failed.activeSelf, 2800);
		Engine.Frames (120);
		Assert.Equal (2, Count ("Level_Result", "Level_Failed"));
		Go ("click UI_Manager.On_Click_Restart");
		// With isGoldenBall set, the clock counts past Max_Time without a failure and shows
		// Unlimited Time.
		Session.Run ("set UI_Manager.isGoldenBall true", "click Input_Control.On_Shoot_Click");
		Engine.Frames (3800);
		Assert.False (UI.Panel_Level_Failed.activeSelf);
		Assert.Equal ("Unlimited Time", UI.T_Shots_Left.text);
		Assert.True (UI.T_Elapsed > Tracks.Max_Time);
		// The panels forced by End and F stop the clock too.
		foreach (string key in new[] { "End", "F" }) {
			Go ("click UI_Manager.On_Click_Restart");
			int failed = Count ("Level_Result", "Level_Failed");
			// If the clock kept running, the 0.5 left would run out within the 60 frames and log a
			// failure; only F may add one event, its own.
			Session.Run ("click Input_Control.On_Shoot_Click", "key " + key, "set UI_Manager.T_Remaining 0.5", "frames 60");
			Assert.Equal (failed + (key == "F" ? 1 : 0), Count ("Level_Result", "Level_Failed"));
		}
	}

	[Fact]
	public void Pause_freezes_the_ball_resume_goes_on_and_main_menu_opens_the_level_choice ()
	{
		Play (1);
		// A Hit followed by five frames leaves the ball moving when pause is clicked.
		Session.Hit (0.3f);
		Engine.Frames (5);
		Session.Run ("click UI_Manager.On_Click_Pause");
		// Pause sets timeScale to 0, so 30 frames leave the ball in place; resume sets it back to
		// 1 and the ball goes on.
		Assert.True (Time.timeScale == 0f && UI.Panel_Pause.activeSelf && !UI.Panel_In_Game_UI.activeSelf);
		float z = IC.Ball.position.z;
		Engine.Frames (30);
		Assert.Equal (z, IC.Ball.position.z);
		Session.Run ("click UI_Manager.On_Click_Resume");
		Engine.Frames (10);
		Assert.True (Time.timeScale == 1f && !UI.Panel_Pause.activeSelf && IC.Ball.position.z > z);
		Session.Run ("click UI_Manager.On_Click_Pause");
		// Main menu from the pause screen restores timeScale 1 and opens the level choice.
		Go ("click UI_Manager.On_Click_Main_Menu", 1);
		Assert.Equal (1f, Time.timeScale);
		Assert.True (Session.Find<Main_Menu> ().Panel_Level_Choice.activeSelf);
	}

	[Fact]
	public void Each_navigation_button_loads_its_scene ()
	{
		Play (1);
		Finish ();
		// Next loads level 2 and saves it as selected; restart keeps level 2, and the store button
		// loads scene 2.
		Go ("click UI_Manager.On_Click_Next_Level");
		Assert.Equal ("Track_2(Clone)", Session.Find<Track_Data> ().name);
		Assert.Equal (2, PlayerPrefs.GetInt ("Selected_Level"));
		Session.Run ("click UI_Manager.On_Click_Pause");
		Go ("click UI_Manager.On_Click_Restart");
		Assert.Equal ("Track_2(Clone)", Session.Find<Track_Data> ().name);
		Session.Run ("click UI_Manager.On_Click_Pause");
		Go ("click UI_Manager.On_Click_Store", 2);
		Assert.NotNull (Session.Find<Store_Script> ());
	}

	[Fact]
	public void Wins_and_losses_bring_an_interstitial_then_a_video_and_the_navigation_goes_on ()
	{
		Play (1);
		Finish ();
		Go ("click UI_Manager.On_Click_Next_Level");
		Session.Run ("click UI_Manager.On_Click_Pause");
		// The first restart shows no ad; the second logs AfterLose=Interstitial, and the stub
		// prints the AdMob interstitial line.
		Go ("click UI_Manager.On_Click_Restart");
		Assert.DoesNotContain (FirebaseAnalytics.Events, e => e.Name == "Level_Advertisement");
		Session.Run ("click UI_Manager.On_Click_Pause");
		Go ("click UI_Manager.On_Click_Restart");
		Assert.True (Session.Logged ("Level_Advertisement", "AfterLose=Interstitial"));
		Assert.Contains ("ads: admob show interstitial", Session.Output.ToString ());
		// The next win adds no ad event; the win after it logs AfterWin=Skipable_Video, played to
		// Finished through Unity Ads, on the way to level 4.
		Finish ();
		Go ("click UI_Manager.On_Click_Next_Level");
		Assert.Equal (1, FirebaseAnalytics.Events.Count (e => e.Name == "Level_Advertisement"));
		Finish ();
		Go ("click UI_Manager.On_Click_Next_Level");
		Assert.True (Session.Logged ("Level_Advertisement", "AfterWin=Skipable_Video"));
		Assert.Contains ("ads: unity video video -> Finished", Session.Output.ToString ());
		Assert.Equal (4, PlayerPrefs.GetInt ("Selected_Level"));
		// After that the loading manager's target is TotalPlayWin2, and the next ad type is
		// interstitial again.
		Loading_Manager lm = Session.Find<Loading_Manager> ();
		Assert.Equal (lm.TotalPlayWin2, lm.TargetTotalPlayWin);
		Assert.Equal (Loading_Manager.Ad_Type.Interstitial, lm.AdType);
	}

	[Fact]
	public void Rewarded_videos_come_from_unity_first_else_admob_and_their_buttons_dim_when_none_is_ready ()
	{
		Session.Start (Session.Veteran);
		// Unity videos are made unready; after 540 frames the AdMob rewarded video is loaded, so
		// the button starts at full alpha.
		Session.Run ("set Advertisement_Settings.Ready false");
		Engine.Frames (540);
		Assert.True (Ad.isAdmobRewardedLoaded);
		Session.Play (1);
		CanvasGroup button = Session.Find<Check_RewardedVideo> ().GetComponent<CanvasGroup> ();
		Assert.Equal (1f, button.alpha);
		Session.Shoot (0.1f);
		Assert.False (IC.ExtraShotsPrompt.activeSelf);
		// The extra-shots prompt shows after the second shot, not the first.
		Session.Shoot (0.1f);
		Assert.True (IC.ExtraShotsPrompt.activeSelf);
		// With AdMob fill off, the already loaded AdMob video pays 3 shots (2 + 3 = 5); after that
		// no video is ready, so the button dims.
		Session.Run ("set GoogleMobileAd.Fill false", "click VideoAd_For_ExtraShots.ShowVideoAd");
		Assert.Equal (5, UI.Shots_Left);
		Assert.True (button.alpha < 0.5f && !button.interactable);
		// Once Unity videos are ready, the button is full again by the next frame, and the next
		// video comes from Unity: 5 + 3 = 8.
		Session.Run ("set Advertisement_Settings.Ready true");
		Engine.Frame ();
		Assert.True (button.alpha == 1f && button.interactable);
		Session.Run ("click VideoAd_For_ExtraShots.ShowVideoAd");
		Assert.Equal (8, UI.Shots_Left);
		Assert.Contains ("ads: unity video rewardedVideo -> Finished", Session.Output.ToString ());
		// The pause screen shows the banner, and restart hides it.
		Session.Run ("click UI_Manager.On_Click_Pause");
		Assert.True (Ad.isBannerShowing && Ad.banner.IsOnScreen);
		Session.Run ("click UI_Manager.On_Click_Restart");
		Assert.False (Ad.isBannerShowing || Ad.banner.IsOnScreen);
	}

	[Fact]
	public void Picked_power_ups_start_when_the_popup_closes_and_the_laser_shows_its_bounce ()
	{
		// Level 4 is played with one laser, one jump and no stops; PP_1 shows at full alpha, while
		// PP_2 cannot be clicked yet.
		Play (4, "TotalLasers", 1, "TotalJumps", 1, "TotalStops", 0, "Credits", 120);
		Assert.True (UI.PowerUpsTray.activeSelf);
		Transform tray = Session.Find<PowerUp_Controller> ().transform;
		Assert.Equal (1f, tray.Find ("PP_1").GetComponent<CanvasGroup> ().alpha);
		Assert.False (tray.Find ("PP_2").GetComponent<CanvasGroup> ().interactable);
		// Picking a stop with none in stock is refused with a notification.
		Session.Run ("click PowerUp_Controller.OnPopup_Enabled", "click Powerup_Stop_Selection.OnClickMe");
		Assert.Equal ("Stop power up is empty!", Session.Get ("NotificationManager.T_Notification.text"));
		// Picking spends nothing until the popup closes; then both stocks are 0 and the laser line
		// shows.
		Session.Run ("click Powerup_Laser_Selection.OnClickMe", "click Powerup_Jump_Selection.OnClickMe");
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalLasers"));
		Session.Run ("click PowerUp_Controller.OnPopup_Disabled");
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalLasers") + PlayerPrefs.GetInt ("TotalJumps"));
		Assert.True (IC.isPredctionLine);
		// A jump in use is not called empty.
		Session.Run ("click Powerup_Jump_Selection.OnClickMe");
		Assert.Equal ("Stop power up is empty!", Session.Get ("NotificationManager.T_Notification.text"));
		// Holding right for 54 frames turns the aim by 40 to 50 degrees; the laser's bounce point
		// then lies at x 2.8 to 3.5 and faces the mirrored yaw.
		Session.Run ("click Input_Control.RightPressed");
		Engine.Frames (54);
		Session.Run ("click Input_Control.RightReleased");
		Engine.Frames (3);
		float yaw = IC.BallVector.eulerAngles.y;
		Assert.InRange (yaw, 40f, 50f);
		Assert.InRange (IC.OutputVector.position.x, 2.8f, 3.5f);
		Assert.InRange (Mathf.DeltaAngle (IC.OutputVector.eulerAngles.y, -yaw), -1f, 1f);
		// Holding left for as long puts the end point more than 100 away.
		Session.Run ("click Input_Control.LeftPressed");
		Engine.Frames (54);
		Session.Run ("click Input_Control.LeftReleased");
		Engine.Frames (3);
		Assert.True (IC.OutputVector.position.magnitude > 100f, IC.OutputVector.position.ToString ());
		// With the jump active, a tap while the ball rolls gives it an upward speed above 4.
		Session.Hit (0.3f);
		Engine.Frames (5);
		Session.Run ("click Input_Control.TouchAreaIn", "click Input_Control.TouchAreaOut");
		Engine.Frames (2);
		Assert.True (IC.BallR.velocity.y > 4f, IC.BallR.velocity.ToString ());
	}

	[Fact]
	public void Two_power_ups_at_most_jump_and_stop_exclusive_and_only_the_picked_are_spent ()
	{
		Play (4, "TotalLasers", 1, "TotalJumps", 1, "TotalStops", 1);
		PowerUp_Controller pc = Session.Find<PowerUp_Controller> ();
		// With laser and jump picked, stop is refused and two power-ups stay active.
		Session.Run ("click PowerUp_Controller.OnPopup_Enabled", "click Powerup_Laser_Selection.OnClickMe", "click Powerup_Jump_Selection.OnClickMe", "click Powerup_Stop_Selection.OnClickMe");
		Assert.Equal ("Stop power up cannot be used with Jump power up selected!", Session.Get ("NotificationManager.T_Notification.text"));
		Assert.True (pc.CurrentActivePowerUps == 2 && pc.PowerUp1 == PowerUp_Controller.Powerups.Laser && pc.PowerUp2 == PowerUp_Controller.Powerups.Jump);
		// Dropping the laser moves the jump into slot 1 and empties slot 2.
		Session.Run ("click Powerup_Laser_Selection.OnClickMe");
		Assert.True (pc.CurrentActivePowerUps == 1 && pc.PowerUp1 == PowerUp_Controller.Powerups.Jump && pc.PowerUp2 == PowerUp_Controller.Powerups.None);
		// Rebuilt as laser and stop, the jump is refused in turn; closing the popup spends only
		// the laser and the stop, so the jump stays at 1.
		Session.Run ("click Powerup_Jump_Selection.OnClickMe", "click Powerup_Laser_Selection.OnClickMe", "click Powerup_Stop_Selection.OnClickMe", "click Powerup_Jump_Selection.OnClickMe");
		Assert.Equal ("Jump power up cannot be used with Stop power up selected!", Session.Get ("NotificationManager.T_Notification.text"));
		Assert.Equal (2, pc.CurrentActivePowerUps);
		Session.Run ("click PowerUp_Controller.OnPopup_Disabled");
		Assert.Equal (new[] { 0, 1, 0 }, new[] { "TotalLasers", "TotalJumps", "TotalStops" }.Select (k => PlayerPrefs.GetInt (k)));
	}

	[Fact]
	public void A_tap_stops_the_moving_ball_and_power_ups_expire_on_their_timers_held_by_the_popup ()
	{
		Play (4, "TotalLasers", 1, "TotalStops", 1);
		// The laser starts 60 frames before the stop, which is why the stop later has more than
		// 0.9 more time left.
		Session.Run ("click PowerUp_Controller.OnPopup_Enabled", "click Powerup_Laser_Selection.OnClickMe", "click PowerUp_Controller.OnPopup_Disabled", "frames 60",
			"click PowerUp_Controller.OnPopup_Enabled", "click Powerup_Stop_Selection.OnClickMe", "click PowerUp_Controller.OnPopup_Disabled");
		Session.Hit (0.3f);
		Engine.Frames (5);
		// With the stop active, a tap puts the moving ball to sleep close to where it started,
		// between z 0.1 and 1.
		Session.Run ("click Input_Control.TouchAreaIn", "click Input_Control.TouchAreaOut");
		Assert.True (IC.BallR.IsSleeping ());
		Assert.InRange (IC.Ball.position.z, 0.1f, 1f);
		Powerup_Laser_InUse laser = Session.Find<Powerup_Laser_InUse> ();
		// The open popup holds the laser's timer exactly for 120 frames.
		Session.Run ("click PowerUp_Controller.OnPopup_Enabled");
		float t = laser.T;
		Engine.Frames (120);
		Assert.Equal (t, laser.T);
		Session.Run ("click PowerUp_Controller.OnPopup_Disabled");
		// Each timer shows on its own ring.
		Powerup_Stop_InUse stop = Session.Find<Powerup_Stop_InUse> ();
		Assert.True (stop.T > laser.T + 0.9f);
		// Each ring's fill is its time left over 30; for example, 15 left fills half the ring.
		Assert.Equal (laser.T / 30f, laser.ImOutline.fillAmount, 3);
		Assert.Equal (stop.T / 30f, stop.ImOutline.fillAmount, 3);
		// After 1800 more frames both have expired: no power-ups are active, the laser line is
		// gone and the stop is inactive.
		Engine.Frames (60 * 30);
		PowerUp_Controller pc = Session.Find<PowerUp_Controller> ();
		Assert.Equal (0, pc.CurrentActivePowerUps);
		Assert.False (IC.isPredctionLine || Session.Find<Powerup_Stop_Selection> ().isActive);
	}

	[Fact]
	public void A_ball_below_the_fall_detector_goes_back_to_where_it_last_rested ()
	{
		Play (1);
		Session.Shoot (0.1f);
		Vector3 rest = IC.Ball.position;
		Assert.True (rest.z > 0.5f);
		TrailRenderer trail = IC.Ball.GetComponent<TrailRenderer> ();
		// Setting the detector's y to -6 triggers the fall: within 5 frames the trail is off, and
		// 25 frames later it is back with the ball exactly at its last rest, one fall counted, the
		// fall sound playing and the body not kinematic.
		Session.Run ("set Ball_Fall_Control.transform.position.y -6", "frames 5");
		Assert.False (trail.enabled);
		Engine.Frames (25);
		Assert.True (trail.enabled);
		Assert.Equal (rest, IC.Ball.position);
		Assert.Equal (1, UI.TotalFalls);
		Assert.True (Session.Find<Ball_Fall_Control> ().GetComponent<AudioSource> ().isPlaying);
		Assert.Equal (1f, Session.Find<Ball_Fall_Control> ().GetComponent<AudioSource> ().volume);
		Assert.False (IC.BallR.isKinematic);
	}

	[Fact]
	public void The_replay_records_from_the_first_rest_to_the_goal_and_plays_in_a_loop ()
	{
		Play (1);
		Replay_System replay = Camera.main.GetComponent<Replay_System> ();
		Assert.Equal (Replay_System.Replay_Status.NotActive, replay.replayStatus);
		// Recording begins once the first shot comes to rest, not before.
		Session.Shoot (0.2f);
		Assert.Equal (Replay_System.Replay_Status.Recording, replay.replayStatus);
		Engine.Frames (30);
		Session.Shoot (0.6f);
		// Holing out plays the replay with its canvas up and the ball under the replay camera; the
		// status then goes to ReadyToPlay and back to Playing, in a loop.
		Session.Until (() => replay.replayStatus == Replay_System.Replay_Status.Playing);
		Assert.True (replay.Canvas_Replay.activeSelf && IC.Ball.parent == replay.Cam);
		Session.Until (() => replay.replayStatus == Replay_System.Replay_Status.ReadyToPlay);
		Session.Until (() => replay.replayStatus == Replay_System.Replay_Status.Playing);
	}

	[Fact]
	public void A_long_swipe_turns_the_aim_as_fast_either_way ()
	{
		// InputType 1 is swipe control; x 640 to 1000 is +360 and to 280 is -360, equal swipes
		// that must turn the aim by amounts no more than 0.1 apart.
		Play (1, "InputType", 1);
		float right = Swipe (1000f), left = Swipe (280f);
		Assert.True (right > 5f && left < -5f, right + " " + left);
		Assert.InRange (-left, right - 0.1f, right + 0.1f);
	}

	static float Swipe (float to)
	{
		float yaw = IC.Ball_Follower.eulerAngles.y;
		// The swipe starts at the centre of the stub's 1280 by 720 screen, holds the end point for
		// 30 frames and then releases.
		Session.Run ("mouse 640 360", "click Input_Control.TouchAreaIn", "mouse " + to + " 360");
		Engine.Frames (30);
		Session.Run ("click Input_Control.TouchAreaOut");
		// DeltaAngle gives the signed change across the 0/360 wrap: from 350 to 10 it gives 20,
		// not -340.
		return Mathf.DeltaAngle (yaw, IC.Ball_Follower.eulerAngles.y);
	}
}
