/*
 * Drives the running game through the Session and Engine helpers, then checks what the player
 * would see: renderer alphas, transforms, UI state, saved PlayerPrefs, printed output and logged
 * analytics events. Each test starts a fresh session with its own start arguments. It then
 * advances frames with Run or Until and asserts on objects found by name or type. Run takes script
 * commands such as click, set, key, touches and frames, executed in the order given. Level_2,
 * Colour and Printed are the shared pieces used across the tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Occluders, booster and camera points, share, cross promo, analytics and logs, visual helpers, test keys.</summary>
public class Helpers_Tests
{
	/// <summary>
	/// Start arguments for a player who has already played one level: the Veteran set plus a
	/// Levels_Played of 1, built once and shared by the tests here.
	/// </summary>
	static readonly object[] Level_2 = Session.Veteran.Concat (new object[] { "Levels_Played", 1 }).ToArray ();

	/// <summary>
	/// Reads the material colour of the renderer on the object with this name; GameObject.Find
	/// returns null for a missing or inactive object, so the lookup then throws.
	/// </summary>
	static Color Colour (string name) { return GameObject.Find (name).GetComponent<Renderer> ().material.color; }

	/// <summary>
	/// True only if some output line, once trimmed, equals the text exactly; a line that merely
	/// contains it does not count.
	/// </summary>
	static bool Printed (string line) { return Session.Output.ToString ().Split ('\n').Any (l => l.Trim () == line); }

	[Fact]
	public void Occluders_between_camera_and_ball_turn_transparent_until_the_ball_moves_on ()
	{
		Session.Start (Level_2);
		Session.Play (2);
		// Waits up to 300 frames for the tree to start fading, so the checks below run while it
		// blocks the view of the ball.
		Session.Until (() => Colour ("Tree").a < 1f, 300);
		// A blocking object drops to alpha 0.3 while the ball itself stays fully opaque.
		Assert.Equal (0.3f, Colour ("Tree").a, 3);
		Assert.Equal (0.3f, Colour ("Fence_Mesh").a, 3);
		Assert.Equal (1f, GameObject.Find ("Ball").GetComponent<Renderer> ().material.color.a);
		// Shooting at 0.3 power restores both occluders to plain white within two frames. The
		// Until below then waits for the ball to sleep and Blocking_Prevention to be active, and
		// five frames later the tree must still be white.
		Session.Run ("set Input_Control.SliderRight.value 0.3", "click Input_Control.OnSliderChange", "click Input_Control.On_Shoot_Click", "frames 2");
		Assert.Equal (Color.white, Colour ("Tree"));
		Assert.Equal (Color.white, Colour ("Fence_Mesh"));
		Session.Until (() => Session.Find<Input_Control> ().BallR.IsSleeping () && Session.Find<Blocking_Prevention> ().IsActive, 400);
		Session.Run ("frames 5");
		Assert.Equal (Color.white, Colour ("Tree"));
	}

	[Fact]
	public void An_occluder_is_restored_once_it_no_longer_blocks_and_turns_transparent_when_it_blocks_again ()
	{
		Session.Start (Level_2);
		Session.Play (2);
		Session.Until (() => Colour ("Tree").a < 1f, 300);
		// Holding left for 108 frames swings the view so the tree no longer blocks, and both
		// occluders return to white.
		Session.Run ("click Input_Control.LeftPressed", "frames 108", "click Input_Control.LeftReleased");
		Assert.True (Session.Find<Blocking_Prevention> ().IsActive);
		Assert.Equal (Color.white, Colour ("Tree"));
		Assert.Equal (Color.white, Colour ("Fence_Mesh"));
		// Holding right for the same 108 frames swings the view back, and both fade to 0.3 again.
		Session.Run ("click Input_Control.RightPressed", "frames 108", "click Input_Control.RightReleased");
		Assert.Equal (0.3f, Colour ("Tree").a, 3);
		Assert.Equal (0.3f, Colour ("Fence_Mesh").a, 3);
	}

	[Fact]
	public void The_walkthrough_takes_the_angle_of_the_points_and_the_booster_sends_the_ball_on_at_60_percent ()
	{
		Session.Start (Level_2);
		Session.Run ("click Main_Menu.Select_Level 2");
		// The walkthrough prints each point's name as it reaches it; on "0000" the camera's Euler
		// angles must match that point's to within 0.01.
		Session.Until (() => Printed ("0000"), 600);
		Transform cam = Session.Find<Set_Cam_Angle> ().transform;
		Assert.True (Vector3.Distance (GameObject.Find ("0000").transform.eulerAngles, cam.eulerAngles) < 0.01f, cam.eulerAngles.ToString ());
		Session.Until (() => Printed ("0001"), 600);
		// After "0001" is printed, the camera has 30 frames to turn to that point's yaw.
		Session.Until (() => Mathf.Abs (cam.eulerAngles.y - GameObject.Find ("0001").transform.eulerAngles.y) < 0.01f, 30);
		Session.Run ("click Check_Cam_Path.End_Walkthrough");
		Session.Until (() => Session.Find<UI_Manager> ().Panel_In_Game_UI.activeSelf);
		// A 53-frame left turn aims at the booster before the shot at 0.4 power.
		Session.Run ("click Input_Control.LeftPressed", "frames 53", "click Input_Control.LeftReleased");
		Session.Run ("set Input_Control.SliderRight.value 0.4", "click Input_Control.OnSliderChange", "click Input_Control.On_Shoot_Click");
		Detect_Ball booster = Session.Find<Detect_Ball> ();
		// The booster switches off its sphere collider once it has caught the ball, which is the
		// cue to check the stop.
		Session.Until (() => !booster.GetComponent<SphereCollider> ().enabled, 120);
		Rigidbody ball = Session.Find<Input_Control> ().BallR;
		Assert.Equal (4f, ball.position.z, 2);
		// At the booster the ball sits at z 4 with its z velocity stopped and more than 5 of force
		// retained.
		Assert.True (booster.RetainedForce > 5f && Mathf.Abs (ball.velocity.z) < 0.01f, booster.RetainedForce + " " + ball.velocity);
		// The ball leaves along x at up to 60 percent of the retained force, with 0.25 of slack
		// below; a retained 10 allows 5.75 to 6.
		Assert.InRange (ball.velocity.x, booster.RetainedForce * 0.6f - 0.25f, booster.RetainedForce * 0.6f);
	}

	[Fact]
	public void Share_captures_the_screen_writes_a_png_and_sends_it_through_the_device ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		Session.Shoot (0.6f);
		Session.Until (() => Session.Find<UI_Manager> ().Panel_Level_Completed.activeSelf);
		GlobalShare share = Session.Find<GlobalShare> ();
		// The screenshot sprite is as wide as the screen and is shown before sharing.
		Assert.Equal (Screen.width, share.Im.sprite.texture.width);
		Assert.True (share.ImObj.activeSelf);
		Session.Run ("click GlobalShare.Share_Screenshot", "frames 20");
		string file = Application.persistentDataPath + "/screencapture.png";
		// Checks the saved file's first four bytes against a fixed image header.
		Assert.Equal (new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes (file).Take (4));
		string output = Session.Output.ToString ();
		// The share appears as logged device calls: the file URI as the stream extra, the image
		// type, then startActivity.
		Assert.Contains ("putExtra(\"android.content.Intent.EXTRA_STREAM\", android.net.Uri.parse(\"file://" + file + "\"))", output);
		Assert.Contains ("setType(\"image/png\")", output);
		Assert.Contains ("Call startActivity(android.content.Intent())", output);
	}

	[Fact]
	public void Cross_promo_offline_logs_the_error_and_stays_hidden ()
	{
		Session.Start ();
		// Offline, the promo request fails. The loop runs at most 1500 frames, sleeping 10 ms in
		// each, until an error line appears.
		for (int i = 0; i < 1500 && !Session.Output.ToString ().Contains ("ERROR: "); i++) {
			Engine.Frame ();
			System.Threading.Thread.Sleep (10);
		}
		Assert.Contains ("ERROR: ", Session.Output.ToString ());
		// The promo canvas stays fully transparent and its text keeps its default wording.
		Assert.Equal (0f, Session.Find<CrossPromo> ().GetComponent<CanvasGroup> ().alpha);
		Assert.Equal ("New Free Game", GameObject.Find ("PromoText").GetComponent<Text> ().text);
	}

	[Fact]
	public void Analytics_get_every_event_and_screen_view_and_the_log_shows_until_cleared ()
	{
		Session.Start (Session.Veteran);
		// The initializing line reaches both the on-screen log and the printed output; ClearLogs
		// then empties the on-screen text.
		Assert.Contains ("Initializing Analytics\n", LogManager.TLog.text);
		Assert.True (Printed ("Initializing Analytics"));
		Session.Run ("click LogManager.ClearLogs");
		Assert.Equal ("", LogManager.TLog.text);
		Assert.True (Session.Logged ("ScreenView", "MainMenu=Viewed"));
		Session.Play (1);
		Assert.True (Session.Logged ("ScreenView", "Gameplay=Viewed"));
		// Counts one rewarded video, then End forces completion; the 30 frames let the result and
		// the per-level video count be logged.
		Session.Run ("click Extra_Tracking.Video_Count_Increase", "key End", "frames 30");
		Assert.True (Session.Logged ("RewardedVideo", "Level_ExtraShots=1"));
		Assert.True (Session.Logged ("Level_Result", "Level_Success=1"));
		Assert.True (Session.Logged ("VideoAds_LevelComplete", "Level_1=1"));
	}

	[Fact]
	public void A_failed_level_reports_the_videos_watched_in_it_once ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		// Two video counts, then F forcing failure, must log VideoAds_LevelFail exactly once with
		// the count 2 and no completion event.
		Session.Run ("click Extra_Tracking.Video_Count_Increase", "click Extra_Tracking.Video_Count_Increase", "key F", "frames 60");
		Assert.Single (FirebaseAnalytics.Events, e => e.Name == "VideoAds_LevelFail");
		Assert.True (Session.Logged ("VideoAds_LevelFail", "Level_1=2"));
		Assert.False (Session.Logged ("VideoAds_LevelComplete"));
	}

	[Fact]
	public void Menu_text_blinks_the_store_button_pulses_the_ball_bobs_and_the_background_scrolls ()
	{
		Session.Start ();
		Text play = GameObject.Find ("T_Play").GetComponent<Text> ();
		Transform store = GameObject.Find ("Button_Store").transform, ball = GameObject.Find ("Menu_Ball").transform;
		Material background = GameObject.Find ("Menu_Background").GetComponent<Renderer> ().material;
		float offset = background.mainTextureOffset.x, high = 0f, low = 1f, big = 0f, small = 2f, top = 0f, bottom = 0f;
		// Over 200 frames this records extremes of the play text's alpha, the store button's scale
		// and the menu ball's height.
		for (int i = 0; i < 200; i++) {
			Engine.Frame ();
			high = Mathf.Max (high, play.color.a);
			// The low alpha is tracked only after the text has reached 0.95, so it measures a fade
			// after a full show rather than the starting value; the store scale's low is likewise
			// tracked only after it passes 1.09.
			if (high >= 0.95f) low = Mathf.Min (low, play.color.a);
			big = Mathf.Max (big, store.localScale.x);
			if (big > 1.09f) small = Mathf.Min (small, store.localScale.x);
			top = Mathf.Max (top, ball.position.y);
			bottom = Mathf.Min (bottom, ball.position.y);
		}
		Assert.True (high >= 0.95f && low < 0.3f, high + " " + low);
		Assert.True (big > 1.09f && small < 1.01f, big + " " + small);
		// The ball bobs at least 0.45 above and below zero.
		Assert.True (top > 0.45f && bottom < -0.45f, top + " " + bottom);
		// The background scrolls 0.1 per second: 200 frames at 60 fps add 200/60 × 0.1 ≈ 0.333 to
		// the x offset.
		Assert.Equal (offset + 200f / 60f * 0.1f, background.mainTextureOffset.x, 3);
	}

	[Fact]
	public void A_new_player_sees_the_popup_in_front_fade_out_the_overlay_fade_and_the_ring_pulse_by_the_controls ()
	{
		Session.Start ();
		Session.Run ("click Main_Menu.Select_Level 1");
		Session.Until (() => Session.Find<UI_Manager> () != null && Session.Find<UI_Manager> ().PopupFirstControls.activeSelf);
		Transform popup = Session.Find<UI_Manager> ().PopupFirstControls.transform, ring = Session.Find<Ring_Animation> ().transform;
		// The popup must be the last sibling under its parent, so it draws in front of the rest.
		Assert.Equal (popup.parent.childCount - 1, popup.GetSiblingIndex ());
		// The rail rider starts left of x 21 and is moving toward smaller x.
		Assert.True (GameObject.Find ("Rail_Rider").transform.position.x < 21f && GameObject.Find ("Rail_Rider").GetComponent<Rigidbody> ().velocity.x < 0f);
		// On the rail itself there is no pull.
		Session.Run ("set Rail_Rider:Transform.position.x 20", "set Rail_Rider:Rigidbody.velocity.x 0", "frames 5");
		Assert.Equal (new Vector3 (20f, 0f, 5f), GameObject.Find ("Rail_Rider").transform.position);
		Assert.Equal (GameObject.Find ("Ring_PosLeft").transform.position, ring.position);
		Session.Run ("frames 5", "click UI_Manager.SetFirst_ButtonControls");
		float big = 0f, faint = 1f, drop = 0f;
		// Over 59 frames the ring must grow past 1.5, shrink by more than 0.4 in a single frame
		// and fade below alpha 0.7.
		for (int i = 0; i < 59; i++) {
			float before = ring.localScale.x;
			Engine.Frame ();
			big = Mathf.Max (big, ring.localScale.x);
			faint = Mathf.Min (faint, ring.GetComponent<Image> ().color.a);
			drop = Mathf.Max (drop, before - ring.localScale.x);
		}
		Assert.True (big > 1.5f && drop > 0.4f && faint < 0.7f, big + " " + drop + " " + faint);
		CanvasGroup group = popup.GetComponent<CanvasGroup> ();
		// By then the popup is half faded and no longer takes input, and the ring has moved to the
		// right-hand position.
		Assert.InRange (group.alpha, 0.45f, 0.55f);
		Assert.False (group.interactable || popup.GetComponent<GraphicRaycaster> ().enabled);
		Assert.Equal (GameObject.Find ("Ring_PosRight").transform.position, ring.position);
		Session.Run ("frames 70");
		// After 70 more frames the popup is hidden.
		Assert.False (popup.gameObject.activeSelf);
		Image shade = Session.Find<Instruction_Manager> ().C_Overlay.GetComponent<Image> ();
		// Clicking the controls and shoot starts the overlay fade; 30 frames in, its alpha lies
		// between 0.05 and 0.4.
		Session.Run ("click Instruction_Manager.OnClick_HorizontalButtons", "click Instruction_Manager.OnClick_Shoot", "frames 30");
		Assert.InRange (shade.color.a, 0.05f, 0.4f);
		Session.Run ("frames 200");
		Assert.False (shade.gameObject.activeSelf);
		// Once the overlay is hidden, its alpha is back at 0.7 for the next time it shows.
		Assert.Equal (0.7f, shade.color.a, 3);
	}

	[Fact]
	public void In_play_the_follower_vector_fill_and_particles_follow_and_kept_objects_stay_single ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		Transform follower = GameObject.FindWithTag ("Ball_Follow").transform, vector = Session.Find<Ball_Vector> ().transform;
		// Camera_Rotation starts disabled on the follower.
		Assert.False (follower.GetComponent<Camera_Rotation> ().enabled);
		// Holding left with MakeUp on for 30 frames tilts the follower more than 10 degrees, while
		// the ball vector keeps zero pitch and follows only the follower's yaw.
		Session.Run ("click Input_Control.MakeUp_True", "click Input_Control.LeftPressed", "frames 30", "click Input_Control.MakeUp_False", "click Input_Control.LeftReleased");
		Assert.True (follower.eulerAngles.x > 10f);
		Assert.Equal (0f, vector.eulerAngles.x);
		Assert.Equal (follower.eulerAngles.y, vector.eulerAngles.y, 3);
		// The slider's child image fill follows the slider's value within one frame.
		Session.Run ("set Input_Control.SliderRight.value 0.45", "frames 1");
		Assert.Equal (0.45f, GameObject.Find ("SliderRight").GetComponentInChildren<Image> ().fillAmount);
		Session.Shoot (0.3f);
		// After the shot, the follower and the vector both sit on the ball.
		Assert.Equal (Session.Find<Input_Control> ().Ball.position, follower.position);
		Assert.Equal (follower.position, vector.position);
		ParticleSystem particles = Session.Find<ParticleAmountIncreaser> ().GetComponent<ParticleSystem> ();
		float rate = particles.emission.rate.constantMax;
		Session.Run ("frames 60");
		// Sixty frames raise the particle emission maximum by 10, and the frame counter reads
		// between 59 and 61.
		Assert.Equal (rate + 10f, particles.emission.rate.constantMax, 2);
		Assert.InRange (net.evtanex.Singleton.Singleton<net.evtanex.FPSCounter.FramerateCounter>.Instance.currentFrameRate, 59f, 61f);
		float yaw = follower.eulerAngles.y;
		// Enabling Camera_Rotation turns the yaw by 10 degrees over 60 frames.
		Session.Run ("set Ball_Follower:Camera_Rotation.enabled true", "frames 60");
		Assert.Equal (yaw + 10f, follower.eulerAngles.y, 1);
		Input_Control first = Session.Find<Input_Control> ();
		Session.Run ("click UI_Manager.On_Click_Restart");
		// Waits for the new Input_Control from the restart before checking that the kept objects
		// were not duplicated.
		Session.Until (() => Session.Find<Input_Control> () != null && Session.Find<Input_Control> () != first && Session.Find<UI_Manager> ().Panel_In_Game_UI.activeSelf);
		foreach (string kept in new[] { "Environment(Clone)", "Music(Clone)", "Managers" })
			Assert.Single (UnityEngine.Object.FindObjectsOfType<Transform> (), t => t.name == kept);
	}

	[Fact]
	public void End_and_F_force_the_completed_and_failed_panels ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		UI_Manager ui = Session.Find<UI_Manager> ();
		// F forces the failed panel within 5 frames and logs the failure.
		Session.Run ("key F", "frames 5");
		Assert.True (ui.Panel_Level_Failed.activeSelf);
		Assert.True (Session.Logged ("Level_Result", "Level_Failed=1"));
		// End then forces the completed panel after 160 frames, and Levels_Played stays at 1.
		Session.Run ("key End", "frames 160");
		Assert.True (ui.Panel_Level_Completed.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("Levels_Played"));
	}

	[Fact]
	public void Three_touches_or_Backspace_toggle_the_ad_status_panel_once_per_press ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		TimeTrial_Test test = Session.Find<TimeTrial_Test> ();
		Session.Until (() => test.T.text == "Unity Ad Status : Ready", 200);
		Assert.False (test.Obj.activeSelf);
		// Three touches held for 10 frames toggle the panel only once.
		Session.Run ("touches 3", "frames 10");
		Assert.True (test.Obj.activeSelf);
		// Each further toggle needs a frame with no touches first, so a held press is not counted
		// twice; Backspace toggles the panel as well.
		Session.Run ("touches 0", "frames 1", "touches 3", "frames 3");
		Assert.False (test.Obj.activeSelf);
		Session.Run ("touches 0", "frames 1", "key Backspace", "frames 3");
		Assert.True (test.Obj.activeSelf);
	}

	[Fact]
	public void Space_reruns_the_daily_reward_setup ()
	{
		Session.Start ();
		DailyRewardManager daily = Session.Find<DailyRewardManager> ();
		// Collecting today's reward and then setting RewardYear to an earlier year makes the stamp
		// look old without reopening the popup.
		Session.Run ("click DailyRewardManager.CollectDailyReward false", "click PlayerPrefs.SetInt RewardYear 2017", "frames 5");
		Assert.False (daily.DailyRewardPoup.activeSelf);
		// Space reruns the setup at once; with one reward collected, the next one is 100.
		Session.Run ("key Space");
		Assert.True (daily.DailyRewardPoup.activeSelf);
		Assert.Equal (100, daily.RewardToGive);
	}

	[Fact]
	public void StoreTimeForTesting_keeps_each_time_trial_attempt_under_its_number ()
	{
		Session.Start (Session.Veteran);
		Session.Play (1);
		Session.Run ("key End", "frames 160", "click UI_Manager.On_Click_Restart_Play_TimeTrial");
		// Two time-trial attempts, the first waiting 60 frames before End and the second 30.
		foreach (int frames in new[] { 60, 30 }) {
			// Each attempt waits for a fresh UI with time remaining before arming
			// StoreTimeForTesting.
			Session.Until (() => Session.Find<UI_Manager> () != null && Session.Find<UI_Manager> ().Panel_In_Game_UI.activeSelf && Session.Find<UI_Manager> ().T_Remaining > 0f);
			Session.Run ("set UI_Manager.StoreTimeForTesting true", "click Input_Control.LeftReleased", "frames " + frames, "key End", "frames 160", "click UI_Manager.On_Click_Restart_TimeTrial");
		}
		// Each attempt is saved under its number, one frame longer than the wait: 60 frames give
		// 61/60 ≈ 1.02 s, and 30 frames give 31/60 ≈ 0.52 s.
		Assert.Equal (2, PlayerPrefs.GetInt ("TimeTrialAttempts_1"));
		Assert.Equal (61f / 60f, PlayerPrefs.GetFloat ("TimeTrialAttempt_Level_1_Attempt_1"), 2);
		Assert.Equal (31f / 60f, PlayerPrefs.GetFloat ("TimeTrialAttempt_Level_1_Attempt_2"), 2);
	}
}
