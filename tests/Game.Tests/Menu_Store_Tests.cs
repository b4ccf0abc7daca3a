/*
 * Covers the start scenes, the main menu, daily rewards, the store and billing by running the game
 * through Session and reading saved PlayerPrefs, active objects and the current scene index. As
 * the loads here show, scene 0 is the splash, 1 the menu, 2 the store and 3 play. The first group
 * walks whole flows, and the theories below pin the single rules those flows rest on.
 * Billing.Paid_For_Test and Advertisement_Settings decide what a purchase or a video returns.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The start, the main menu with its daily reward, the store and billing.</summary>
public class Menu_Store_Tests
{
	/// <summary>
	/// True when the object at that path is active itself, whatever its parents' state.
	/// </summary>
	static bool On (string path) { return ((GameObject)Session.Get (path)).activeSelf; }
	/// <summary>
	/// A missing key reads as 0.
	/// </summary>
	static int Int (string key) { return PlayerPrefs.GetInt (key); }
	/// <summary>
	/// The coin label's text exactly as shown.
	/// </summary>
	static string Coins () { return (string)Session.Get ("T_Coins:Text.text"); }

	/// <summary>
	/// Clicks, waits up to 30 frames for the scene index to change, then runs two more frames
	/// before returning.
	/// </summary>
	static void To_Scene (string click, int scene)
	{
		Session.Run (click);
		Session.Until (() => Session.Scene == scene, 30);
		Engine.Frames (2);
	}

	static object[] Reward_Stamp (DateTime d, params object[] more)
	{
		// Saves a date as RewardDay, RewardMonth and RewardYear pairs, followed by any extra
		// key/value pairs.
		return new object[] { "RewardDay", d.Day, "RewardMonth", d.Month, "RewardYear", d.Year }.Concat (more).ToArray ();
	}

	// The jobs -------------------------------------------------------------------------------------

	[Fact]
	public void Start_keeps_the_managers_and_loads_the_menu_after_the_splash ()
	{
		// Splash test mode is off for the normal path, and the finally below resets it whatever
		// fails.
		Scenes.Splash_Test_Mode = false;
		Session.Start ();
		Loading_Manager lm = Session.Find<Loading_Manager> ();
		Assert.NotNull (lm);
		// The menu came after the splash's Duration (1 s) and the load's delay (0.1 s).
		Assert.InRange (Time.time - Time.timeSinceLevelLoad, 1.1f, 1.15f);
		// The loading manager carries the ad, analytics, delay and log components.
		foreach (Type t in new[] { typeof (Ad), typeof (AnalyticsManager), typeof (InitDelays), typeof (LogManager) }) Assert.NotNull (lm.GetComponent (t));
		try {
			// In test mode the splash waits for the tester's button, then for its Duration (1 s).
			Scenes.Splash_Test_Mode = true;
			// 120 frames, two seconds, pass without the button, and the splash holds.
			Session.Run ("scene 0", "frames 120");
			Assert.Equal (0, Session.Scene);
			// 50 frames after the button is still under the 1 s duration, so the scene is still 0;
			// within 30 more frames it becomes 1.
			Session.Run ("click GoToMainMenu.ContinueFromTester", "frames 50");
			Assert.Equal (0, Session.Scene);
			Session.Until (() => Session.Scene == 1, 30);
			// The same loader survives the reload and no second copy exists.
			Assert.Same (lm, Session.Find<Loading_Manager> ());
			Assert.Single (UnityEngine.Object.FindObjectsOfType<Loading_Manager> ());
			// GoToMain, the other loader, loads the menu asynchronously.
			Session.Run ("scene 0", "set GoToMain.enabled true", "frames 3");
			Assert.Equal (1, Session.Scene);
		} finally {
			Scenes.Splash_Test_Mode = false;
		}
	}

	[Fact]
	public void Main_menu_plays_a_level_opens_the_store_and_comes_back_to_the_level_choice ()
	{
		// With GameMode 1 and two levels played, the menu opens with the level choice closed.
		Session.Start ("Levels_Played", 2, "GameMode", 1);
		Assert.False (On ("Main_Menu.Panel_Level_Choice"));
		Assert.False (On ("Detect_Exit_Button.ExitButton"));
		Assert.True (On ("Button_All_Levels:CheckPurchase_Levels.gameObject"));
		// Returning from the store through Play opens the level choice and the exit button.
		To_Scene ("click Main_Menu.Open_Store", 2);
		To_Scene ("click Store_Script.OnClick_Play", 1);
		Assert.True (On ("Main_Menu.Panel_Level_Choice"));
		Assert.True (On ("Detect_Exit_Button.ExitButton"));
		Session.Run ("click Main_Menu.Close_Level_Choice");
		Assert.False (On ("Main_Menu.Panel_Level_Choice"));
		// Selecting level 3 saves it and resets GameMode to 0; the -1 default tells a saved 0
		// apart from a missing key.
		To_Scene ("click Main_Menu.Select_Level 3", 3);
		Assert.Equal (3, Int ("Selected_Level"));
		Assert.Equal (0, PlayerPrefs.GetInt ("GameMode", -1));
	}

	[Fact]
	public void Daily_reward_after_the_update_popup_is_doubled_by_a_video_once_a_day ()
	{
		// An older saved version, 0.9, shows the update popup first, and the daily reward popup
		// waits for its OK.
		Session.Start ("CurrentVersion", 0.9f);
		Assert.True (On ("DailyRewardManager.UpdatePopup"));
		Assert.False (On ("DailyRewardManager.DailyRewardPoup"));
		Session.Run ("click DailyRewardManager.OnUpdaetPopup_OK");
		Assert.True (On ("DailyRewardManager.DailyRewardPoup"));
		// Five buttons cover days 1 to 5.
		Assert.Equal (new[] { 50, 100, 200, 300, 100 }, Session.Find<DailyRewardManager> ().RewardButtons.Select (b => b.RewardValue));
		// A watched video doubles the first day's 50 to 100 and stamps today's date.
		Session.Run ("click VideoAd_For_DailyBonus.ShowVideoAd");
		Assert.Equal (100, Int ("Credits"));
		Assert.Equal (1, Int ("CollectedRewards"));
		Assert.Equal (DateTime.Today, new DateTime (Int ("RewardYear"), Int ("RewardMonth"), Int ("RewardDay")));
		// Reopening the menu on the same day shows neither popup.
		Session.Run ("scene 1", "frames 3");
		Assert.False (On ("DailyRewardManager.UpdatePopup"));
		Assert.False (On ("DailyRewardManager.DailyRewardPoup"));
		// A three-part version is read by its first two parts.
		Session.Run ("set Application.version 1.2.3", "scene 1", "frames 3");
		// The newer version shows the update popup again, and its OK saves 1.2.
		Assert.True (On ("DailyRewardManager.UpdatePopup"));
		Session.Run ("click DailyRewardManager.OnUpdaetPopup_OK");
		Assert.Equal (1.2f, PlayerPrefs.GetFloat ("CurrentVersion"));
	}

	[Fact]
	public void Coins_shown_follow_a_reward_and_a_purchase ()
	{
		// Stamped today, so no reward popup opens over the menu.
		Session.Start (Reward_Stamp (DateTime.Today, "Credits", 600));
		Assert.Equal ("600", Coins ());
		Session.Run ("click VideoAd_For_ExtraCredits.ShowVideoAd");
		// 600 plus 50 from the video makes 650; the laser's 100 then leaves 550.
		Assert.Equal ("650", Coins ());
		To_Scene ("click Main_Menu.Open_Store", 2);
		Session.Run ("click Store_Script.Buy_Laser");
		Assert.Equal ("550", Coins ());
	}

	[Fact]
	public void Balls_and_tracks_are_browsed_bought_selected_and_shown_again ()
	{
		Session.Start ("Credits", 1000, "Ball_3_Status", 1);
		To_Scene ("click Main_Menu.Open_Store", 2);
		Session.Run ("click Store_Script.SelectSection_Ball");
		Assert.True (On ("Store_Script.SectionBall"));
		Assert.False (On ("Store_Script.SectionPowerups"));
		// Two Next clicks from the first ball reach the third, owned through Ball_3_Status, so
		// Select shows instead of Purchase.
		Session.Run ("click Store_Script.OnClick_Next_Ball", "click Store_Script.OnClick_Next_Ball");
		Assert.True (On ("Store_Script.Button_BallSelect"));
		// Previous from the first track wraps to the third, priced 800; buying it from 1000 leaves
		// 200.
		Session.Run ("click Store_Script.OnClick_Select_Ball", "click Store_Script.SelectSection_Track", "click Store_Script.OnClick_Previous_Track");
		Assert.True (On ("Store_Script.SectionTrack"));
		Assert.True (On ("Store_Script.Button_TrackPurchase"));
		Assert.Equal ("800", Session.Get ("Store_Script.TextStatus_Track.text"));
		Session.Run ("click Store_Script.OnClick_Purchase_Track");
		Assert.Equal (200, Int ("Credits"));
		To_Scene ("click Store_Script.OnClick_MainMenu", 1);
		PlayerPrefs.Reload ();
		To_Scene ("click Main_Menu.Open_Store", 2);
		Store_Script s = Session.Find<Store_Script> ();
		// After PlayerPrefs is reloaded, the store opens on the third ball and the third track,
		// both shown as selected.
		Assert.Equal (new[] { false, false, true, false }, s.Balls.Select (b => b.activeSelf));
		Assert.Equal (new[] { false, false, true }, s.Tracks.Select (t => t.activeSelf));
		Assert.True (On ("Store_Script.Button_BallSelected"));
		Assert.True (On ("Store_Script.Button_TrackSelected"));
	}

	[Fact]
	public void Power_ups_settings_links_and_videos_in_the_store ()
	{
		Session.Start ("Credits", 400);
		To_Scene ("click Main_Menu.Open_Store", 2);
		Assert.True (On ("Store_Script.SectionPowerups"));
		Assert.True (On ("Store_Script.PowerUpPopup"));
		// 125 frames after the fade-out starts, the popup is hidden, and it stays hidden on the
		// next visit.
		Session.Run ("click Store_Script.CompleteShowingPowerups", "click FadeOutCanvasGroup.DisableNow", "frames 125");
		Assert.False (On ("Store_Script.PowerUpPopup"));
		// 100 + 150 + 150 spends all 400 credits.
		Session.Run ("click Store_Script.Buy_Laser", "click Store_Script.Buy_Stops", "click Store_Script.Buy_Jump");
		Assert.Equal (new[] { 0, 1, 1, 1 }, new[] { "Credits", "TotalLasers", "TotalStops", "TotalJumps" }.Select (Int));
		Session.Run ("click Store_Script.OnClick_Settings");
		Assert.True (On ("SettingsCanvas.Panel_Settings"));
		Session.Run ("click SettingsCanvas.CloseSettings", "click Store_Script.On_More_Games_Clicked Store", "click Store_Script.Track_VideoAd_Button",
			"click Store_Script.Track_VideoAd_PopupButton", "click VideoAd_For_ExtraCredits.ShowVideoAd");
		Assert.False (On ("SettingsCanvas.Panel_Settings"));
		Assert.Contains ("application: open https://play.google.com/", Session.Output.ToString ());
		Assert.True (Session.Logged ("PromotionClicks", "MoreGames"));
		Assert.True (Session.Logged ("RewardedVideo", "Store_VideoAd_Button"));
		Assert.True (Session.Logged ("RewardedVideo", "Store_NotEnoughCoins_Popup"));
		// The extra-credits video adds 50 to the empty balance.
		Assert.Equal (50, Int ("Credits"));
		To_Scene ("click Store_Script.OnClick_MainMenu", 1);
		Assert.False (On ("Main_Menu.Panel_Level_Choice"));
		To_Scene ("click Main_Menu.Open_Store", 2);
		Assert.False (On ("Store_Script.PowerUpPopup"));
		// Each of the three counter labels shows 1.
		Assert.Equal ("1 1 1", string.Join (" ", new[] { "Laser", "Stops", "Jump" }.Select (p => Session.Get ("Store_Script.TextCounter" + p + ".text"))));
	}

	[Fact]
	public void Paid_purchases_unlock_every_ball_and_track_and_all_levels_for_good ()
	{
		Session.Start ("Levels_Played", 5);
		To_Scene ("click Main_Menu.Open_Store", 2);
		// Only products added to Paid_For_Test complete as paid.
		Billing.Paid_For_Test.Add ("unlock_all");
		Billing.Paid_For_Test.Add ("all_levels");
		Session.Run ("click Store_Script.OnClick_UnlockAll");
		Assert.False (On ("Store_Script.ButtonUnlockAll"));
		// Unlock all makes balls 2 to 4 and tracks 1 and 2 owned.
		Assert.All (new[] { "Ball_2_Status", "Ball_3_Status", "Ball_4_Status", "IsPurchaseTrack_1", "IsPurchaseTrack_2" }, k => Assert.Equal (1, Int (k)));
		// All levels, from the button in play.
		To_Scene ("click Store_Script.OnClick_Play", 1);
		To_Scene ("click Main_Menu.Select_Level 1", 3);
		Session.Run ("click UI_Manager.On_Click_Purchase_All_Levels");
		// All levels sets Levels_Played to 150.
		Assert.Equal (150, Int ("Levels_Played"));
		PlayerPrefs.Reload ();
		Session.Run ("click UI_Manager.On_Click_Pause");
		Session.Run ("click UI_Manager.On_Click_Main_Menu");
		// Allows up to 600 frames for the return to the menu.
		Session.Until (() => Session.Scene == 1, 600);
		Engine.Frames (2);
		// With all 150 levels open, the all-levels button hides.
		Assert.False (On ("Button_All_Levels:CheckPurchase_Levels.gameObject"));
		To_Scene ("click Main_Menu.Open_Store", 2);
		Assert.False (On ("Store_Script.ButtonUnlockAll"));
		Session.Run ("click Store_Script.SelectSection_Ball", "click Store_Script.OnClick_Next_Ball");
		// Ball 2 is now owned, so Select shows.
		Assert.True (On ("Store_Script.Button_BallSelect"));
	}

	// The rules they rest on -----------------------------------------------------------------------

	[Theory]
	[InlineData (0, 1, true)]
	[InlineData (0, 2, false)]
	[InlineData (0, 0, false)]
	[InlineData (4, 5, true)]
	[InlineData (4, 6, false)]
	[InlineData (150, 150, true)]
	[InlineData (150, 151, false)]
	public void The_level_choice_opens_only_played_levels_and_the_next_one (int played, int level, bool opens)
	{
		// Level N opens only when it is at least 1 and at most Levels_Played + 1: with 4 played, 5
		// opens and 6 does not; with 150 played, 151 does not.
		Session.Start ("Levels_Played", played);
		Session.Run ("click Main_Menu.Select_Level " + level, "frames 20");
		// A refused level leaves the menu loaded and saves no Selected_Level.
		Assert.Equal (opens ? 3 : 1, Session.Scene);
		Assert.Equal (opens ? level : -1, PlayerPrefs.GetInt ("Selected_Level", -1));
	}

	[Fact]
	public void Levels_all_open_hide_the_all_levels_button_while_the_menu_shows ()
	{
		Session.Start ("Levels_Played", 149);
		Session.Run ("frames 20");
		Assert.True (On ("Button_All_Levels:CheckPurchase_Levels.gameObject"));
		// Writing 150 while the menu runs hides the button within 15 frames, so the check repeats
		// while the menu shows.
		PlayerPrefs.SetInt ("Levels_Played", 150);
		Session.Run ("frames 15");
		Assert.False (On ("Button_All_Levels:CheckPurchase_Levels.gameObject"));
	}

	[Theory]
	[InlineData (2, false, false, false, 2)]
	[InlineData (2, true, true, false, 3)]
	[InlineData (1, true, false, true, 2)]
	public void Load_level_loads_its_scene_or_the_next_after_the_delay_under_the_black_screen (int level, bool next, bool black, bool paused, int loaded)
	{
		// Load_Level takes the level, the delay, the next flag and the black-screen flag: level 2
		// loads scene 2, or 3 with next; level 1 with next loads 2.
		Session.Start (Session.Veteran);
		if (paused) Time.timeScale = 0f;
		Session.Run ("click Loading_Manager.Load_Level " + level + " 0.5 " + next + " " + black);
		Assert.Equal (black, On ("Loading_Manager.Black_Screen"));
		Session.Run ("frames 25");
		// 0.5 s is 30 frames at 60 fps, so after 25 frames the menu is still loaded, and the new
		// scene comes within 10 more.
		Assert.Equal (1, Session.Scene);
		Session.Until (() => Session.Scene == loaded, 10);
		Assert.Equal (black, On ("Loading_Manager.Black_Screen"));
		// A paused time scale of 0 does not stop the load, and the load sets it back to 1.
		Assert.Equal (1f, Time.timeScale);
		Session.Run ("frames 35");
		// The black screen is gone 35 frames after the load.
		Assert.False (On ("Loading_Manager.Black_Screen"));
	}

	[Theory]
	[InlineData (0, 1, "50 100 200 300 100", 50, 0)]
	[InlineData (3, 1, "50 100 200 300 100", 300, 0)]
	[InlineData (4, 1, "50 100 200 300 100", 100, 1)]
	[InlineData (5, 6, "400 400 400 400 100", 400, 0)]
	[InlineData (9, 6, "400 400 400 400 100", 100, 1)]
	[InlineData (12, 11, "400 400 400 400 100", 400, 0)]
	public void Daily_rewards_come_in_blocks_of_five_days_with_a_laser_on_the_fifth (int collected, int first_day, string rewards, int paid, int lasers)
	{
		Session.Start ("CollectedRewards", collected);
		DailyRewardManager drm = Session.Find<DailyRewardManager> ();
		// The buttons cover the five-day block holding the next day: 0 to 4 collected start at day
		// 1, 5 to 9 at day 6, and 12 at day 11.
		Assert.Equal (Enumerable.Range (first_day, 5), drm.RewardButtons.Select (b => b.DayValue));
		// A button with label text shows that text, otherwise its value; after the first block,
		// rewards are 400 with 100 on the fifth day.
		Assert.Equal (rewards, string.Join (" ", drm.RewardButtons.Select (b => b.TReward.text == "" ? b.RewardValue.ToString () : b.TReward.text)));
		// Days up to the collected count read COLLECTED, the next reads UNLOCKED, and later days
		// are locked.
		Assert.Equal (drm.RewardButtons.Select (b => b.DayValue <= collected ? "COLLECTED" : b.DayValue == collected + 1 ? "UNLOCKED" : ""), drm.RewardButtons.Select (b => b.TCollected.text));
		Assert.Equal (drm.RewardButtons.Select (b => b.DayValue > collected + 1), drm.RewardButtons.Select (b => b.Lock.activeSelf));
		// Collecting pays the next day: with 4 collected, day 5 pays 100 credits and one laser;
		// with 12 collected, day 13 pays 400.
		Session.Run ("click DailyRewardManager.CollectDailyReward false");
		Assert.Equal (new[] { paid, lasers, collected + 1 }, new[] { "Credits", "TotalLasers", "CollectedRewards" }.Select (Int));
		Assert.False (On ("DailyRewardManager.DailyRewardPoup"));
	}

	[Theory]
	[InlineData ("today", false)]
	[InlineData ("yesterday", true)]
	[InlineData ("end of last month", true)]
	[InlineData ("a year ago today", true)]
	public void The_daily_reward_shows_only_when_the_last_one_was_on_an_earlier_day (string when, bool shown)
	{
		// month is the last day of the previous month: the first of this month minus one day.
		DateTime today = DateTime.Today, month = today.AddDays (1 - today.Day).AddDays (-1);
		DateTime last = when == "today" ? today : when == "yesterday" ? today.AddDays (-1) : when == "end of last month" ? month : today.AddYears (-1);
		Session.Start (Reward_Stamp (last, "CollectedRewards", 2, "CurrentVersion", 1f));
		Assert.Equal (shown, On ("DailyRewardManager.DailyRewardPoup"));
		// With two rewards collected, the third day's reward is 200.
		Assert.Equal (shown ? 200 : 0, Session.Find<DailyRewardManager> ().RewardToGive);
	}

	[Theory]
	[InlineData (true, ShowResult.Finished, 200, false)]
	[InlineData (true, ShowResult.Skipped, 0, true)]
	[InlineData (true, ShowResult.Failed, 0, true)]
	[InlineData (false, ShowResult.Finished, 200, false)]
	public void Doubling_the_daily_reward_pays_twice_only_for_a_watched_video (bool unity_ready, ShowResult result, int credits, bool popup_stays)
	{
		// A stamp from yesterday and one reward collected, so day 2's 100 is offered; a finished
		// video pays double, 200, and closes the popup.
		Session.Start (Reward_Stamp (DateTime.Today.AddDays (-1), "CollectedRewards", 1));
		Advertisement_Settings.Ready = unity_ready;
		Advertisement_Settings.Result = result;
		// Without Unity's video, ActivateAdMobRewarded requests AdMob's after its 8 s.
		if (!unity_ready) Session.Run ("frames 500");
		Session.Run ("click VideoAd_For_DailyBonus.ShowVideoAd");
		Assert.Equal (credits, Int ("Credits"));
		Assert.Equal (popup_stays, On ("DailyRewardManager.DailyRewardPoup"));
		// A skipped or failed video pays nothing and leaves the count at 1.
		Assert.Equal (popup_stays ? 1 : 2, Int ("CollectedRewards"));
	}

	[Fact]
	public void Browsing_balls_and_tracks_wraps_around_both_ways ()
	{
		Session.Start ();
		To_Scene ("click Main_Menu.Open_Store", 2);
		Store_Script s = Session.Find<Store_Script> ();
		// Previous from the first ball wraps to the fourth, and Next from the last wraps back to
		// the first; tracks wrap the same way across three. The first ball and track start owned
		// and selected.
		Session.Run ("click Store_Script.OnClick_Previous_Ball");
		Assert.Equal (new[] { false, false, false, true }, s.Balls.Select (b => b.activeSelf));
		Session.Run ("click Store_Script.OnClick_Next_Ball");
		Assert.Equal (new[] { true, false, false, false }, s.Balls.Select (b => b.activeSelf));
		Assert.True (On ("Store_Script.Button_BallSelected"));
		Session.Run ("click Store_Script.OnClick_Previous_Track");
		Assert.Equal (new[] { false, false, true }, s.Tracks.Select (t => t.activeSelf));
		Session.Run ("click Store_Script.OnClick_Next_Track");
		Assert.Equal (new[] { true, false, false }, s.Tracks.Select (t => t.activeSelf));
		Assert.True (On ("Store_Script.Button_TrackSelected"));
	}

	[Theory]
	[InlineData ("OnClick_Next_Ball", "OnClick_Purchase_Ball", 500, "Ball_2_Status")]
	[InlineData ("OnClick_Next_Track", "OnClick_Purchase_Track", 800, "IsPurchaseTrack_1")]
	[InlineData ("SelectSection_Powerup", "Buy_Laser", 100, "TotalLasers")]
	[InlineData ("SelectSection_Powerup", "Buy_Stops", 150, "TotalStops")]
	[InlineData ("SelectSection_Powerup", "Buy_Jump", 150, "TotalJumps")]
	public void Too_few_credits_open_the_coins_popup_and_the_exact_price_buys (string browse, string buy, int price, string owned)
	{
		// One credit short of the price: the coins popup opens and nothing is bought.
		Session.Start ("Credits", price - 1);
		To_Scene ("click Main_Menu.Open_Store", 2);
		Session.Run ("click Store_Script." + browse, "click Store_Script." + buy);
		Assert.True (On ("Store_Script.Popup_Coins"));
		Assert.Equal (new[] { price - 1, 0 }, new[] { "Credits", owned }.Select (Int));
		PlayerPrefs.SetInt ("Credits", price);
		// The popup is closed by hand before the second try, so the check below shows that the
		// exact price does not reopen it.
		Session.Find<Store_Script> ().Popup_Coins.SetActive (false);
		Session.Run ("click Store_Script." + buy);
		Assert.False (On ("Store_Script.Popup_Coins"));
		// The exact price buys the item and leaves 0 credits.
		Assert.Equal (new[] { 0, 1 }, new[] { "Credits", owned }.Select (Int));
	}

	[Theory]
	[InlineData ("BuyUnlockAll", "all_levels")]
	[InlineData ("BuyAllLevels", "unlock_all")]
	public void An_unpaid_purchase_changes_nothing (string buy, string other_paid)
	{
		Session.Start ("Levels_Played", 5);
		To_Scene ("click Main_Menu.Open_Store", 2);
		// Snapshots every pref, sorted by ordinal key, so two snapshots compare as equal strings.
		Func<string> prefs = () => string.Join (" ", PlayerPrefs.All ().OrderBy (p => p.Key, StringComparer.Ordinal).Select (p => p.Key + "=" + p.Value));
		string before = prefs ();
		// Only the other product is paid, so this one comes back unpaid.
		Billing.Paid_For_Test.Add (other_paid);
		Session.Run ("click Unity_IAP." + buy, "frames 5");
		Assert.Contains ("-> unpaid", Session.Output.ToString ());
		Assert.Equal (before, prefs ());
		// Nothing unlocks: the button stays, and ball 2 still needs to be purchased.
		Assert.True (On ("Store_Script.ButtonUnlockAll"));
		Session.Run ("click Store_Script.OnClick_Next_Ball");
		Assert.True (On ("Store_Script.Button_BallPurchase"));
	}
}
