/*
 * Registers the four scene builders with the Engine and builds the splash, main menu and store in
 * code, handing the gameplay scene to Gameplay.Build. Each builder makes objects with Wiring.Make,
 * sets references and numbers by hand, collects the top-level objects in a list and ends with
 * Wiring.Wire on it. Common and Extra_Credits_Button hold what the menu and the store share.
 * Splash_Test_Mode is read while the splash is built, so it must be set before scene 0 loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The build list: 0 splash, 1 main menu, 2 store, 3 gameplay.</summary>
public static class Scenes
{
	/// <summary>GoToMainMenu's isTestMode checkbox: the splash built next waits for ContinueFromTester.</summary>
	public static bool Splash_Test_Mode;

	public static void Register ()
	{
		// Registered in the same order as the numbering in the summary above.
		Engine.Register_Scene ("Splash", Splash);
		Engine.Register_Scene ("MainMenu", Main_Menu_Scene);
		Engine.Register_Scene ("Store", Store);
		Engine.Register_Scene ("Gameplay", Gameplay.Build);
	}

	static GameObject Make (string name, Transform parent, params Type[] components) { return Wiring.Make (name, parent, components); }
	/// <summary>
	/// Makes a child holding one component and returns that component rather than the object.
	/// </summary>
	static T Add<T> (string name, Transform parent) where T : Component { return Make (name, parent, typeof (T)).GetComponent<T> (); }
	static GameObject Hidden (GameObject go) { go.SetActive (false); return go; }
	/// <summary>
	/// A sprite with only its name set.
	/// </summary>
	static Sprite Art (string name) { return new Sprite { name = name }; }

	/// <summary>What the menu and the shop both hold: the coin counter, settings, screen views.</summary>
	static void Common (List<GameObject> roots, Transform canvas)
	{
		Make ("T_Coins", canvas, typeof (Text), typeof (ShowCoins));
		// The settings canvas has no parent, so it is added to the list as a root of its own.
		GameObject settings = Make ("SettingsCanvas", null, typeof (Canvas), typeof (SettingsCanvas), typeof (SettingsManager));
		Make ("Panel_Settings", settings.transform, typeof (Image));
		roots.Add (settings);
		roots.Add (Make ("AnalyticsCode", null, typeof (AnalyticsCode)));
	}

	/// <summary>The extra-credits video button: dimmed by Check_RewardedVideo while no video is ready.</summary>
	static GameObject Extra_Credits_Button (Transform canvas)
	{
		// The button is a child of the given canvas, so it is wired through the canvas and not
		// listed as a root.
		GameObject b = Make ("Button_ExtraCredits", canvas, typeof (Button), typeof (CanvasGroup), typeof (Check_RewardedVideo), typeof (ShineScript), typeof (VideoAd_For_ExtraCredits));
		b.GetComponent<VideoAd_For_ExtraCredits> ().RewardCredits = 50;
		foreach (string n in new[] { "ImShine", "PosLeft", "PosRight" }) Make (n, b.transform);
		// The shine runs from the button's origin to 200 units to its right.
		b.transform.Find ("PosRight").localPosition = new Vector3 (200f, 0f, 0f);
		return b;
	}

	// Scene 0 ---------------------------------------------------------------------------------------

	static void Splash ()
	{
		List<GameObject> roots = new List<GameObject> ();
		// The managers kept by DontDestroyOnLoad stay when the host reloads this scene (`scene 0`).
		if (!UnityEngine.Object.FindObjectOfType<Loading_Manager> ()) {
			GameObject managers = Make ("Managers", null, typeof (Loading_Manager), typeof (Ad), typeof (AnalyticsManager), typeof (InitDelays), typeof (LogManager), typeof (Unity_IAP), typeof (DontDestroyOnLoad));
			Make ("Black_Screen", managers.transform, typeof (Image));
			Make ("BlackVideoAd", managers.transform, typeof (Image));
			Make ("LogText", Make ("PanelLog", managers.transform, typeof (Image)).transform, typeof (Text));
			Loading_Manager lm = managers.GetComponent<Loading_Manager> ();
			lm.TotalPlayWin1 = 2;
			lm.TotalPlayWin2 = 3;
			lm.TotalPlayLose = 2;
			InitDelays d = managers.GetComponent<InitDelays> ();
			// Short, so that the ads and analytics are up before the menu shows.
			d.AdMobDelay = 0.2f;
			d.InterstitialAd = 0.3f;
			d.BannerAd = 0.4f;
			// The chained assignment gives all three the same 0.2-second delay.
			d.IAP = d.Facebook = d.GooglePlayServices = 0.2f;
			d.GoogleAnalytics = 0.1f;
			LogManager log = managers.GetComponent<LogManager> ();
			log.TextLogs = log.Verbose = true;
			roots.Add (managers);
		}

		GameObject canvas = Make ("Splash_Canvas", null, typeof (Canvas));
		GoToMainMenu go = canvas.AddComponent<GoToMainMenu> ();
		go.Im = Add<Image> ("Overlay", canvas.transform);
		go.B1 = Add<Button> ("Button_Tester_Continue", canvas.transform);
		go.B2 = Add<Button> ("Button_Tester_Continue_2", canvas.transform);
		// The menu is up about 68 frames after the start.
		go.Duration = 1f;
		go.Speed = 2f;
		// The overlay fades from opaque black to clear.
		go.Col_Opeq = Color.black;
		go.Col_Trans = Color.clear;
		go.Allow = true;
		// Read now, so a later change only affects the next splash built.
		go.isTestMode = Splash_Test_Mode;
		// One music object for the whole run: InstantiateMusic wakes only here.
		GameObject music = Resources.Load<GameObject> ("Music");
		// When no Music resource exists, no InstantiateMusic is added.
		if (music) canvas.AddComponent<InstantiateMusic> ().MusicMan = music;
		roots.Add (canvas);

		// The other loader, off as in a scene where GoToMainMenu does the loading:
		// `set GoToMain.enabled true` starts its asynchronous load of scene 1.
		GameObject loader = Make ("Loader", null, typeof (GoToMain));
		loader.GetComponent<GoToMain> ().enabled = false;
		roots.Add (loader);
		Wiring.Wire (roots);
	}

	// Scene 1 ---------------------------------------------------------------------------------------

	static void Main_Menu_Scene ()
	{
		List<GameObject> roots = new List<GameObject> ();
		GameObject canvas = Make ("Main_Menu", null, typeof (Canvas), typeof (Main_Menu));
		Transform c = canvas.transform;
		Make ("Panel_Level_Choice", c, typeof (Image));
		// The blinking text is a child of the play button. It moves between white and white at 20%
		// alpha and starts blinking on its own.
		Blink_Text blink = Make ("T_Play", Make ("Button_Play", c, typeof (Button)).transform, typeof (Text), typeof (Blink_Text)).GetComponent<Blink_Text> ();
		blink.Max_Col = Color.white;
		blink.Min_Col = new Color (1f, 1f, 1f, 0.2f);
		blink.Col_Blank = Color.clear;
		blink.Speed = 3f;
		blink.Start_On_Start = true;
		Button_Blink pulse = Make ("Button_Store", c, typeof (Button), typeof (Button_Blink)).GetComponent<Button_Blink> ();
		// The store button pulses up to 1.1 times its size, every half second.
		pulse.Max_Scale = 1.1f;
		pulse.Interval = 0.5f;
		pulse.Speed = 5f;
		Make ("ExitButton", c, typeof (Button));
		Make ("Button_All_Levels", c, typeof (Button), typeof (CheckPurchase_Levels));
		Extra_Credits_Button (c);
		GameObject promo = Make ("CrossPromo", c, typeof (CanvasGroup), typeof (CrossPromo));
		Make ("PromoText", promo.transform, typeof (Text));
		Make ("PromoImage", promo.transform, typeof (RawImage));
		Make ("ParticlePos", c);
		YAnimator bob = Make ("Menu_Ball", c, typeof (MeshRenderer), typeof (YAnimator)).GetComponent<YAnimator> ();
		bob.yOffset = 0.5f;
		bob.speed = 2f;
		Make ("Menu_Background", c, typeof (MeshRenderer), typeof (TilingAnimation)).GetComponent<TilingAnimation> ().Speed = 1f;
		roots.Add (canvas);
		roots.Add (Make ("Menu_Camera", null, typeof (Camera), typeof (Camera_Rotation)));
		// The camera just added is the last item in the list.
		roots[roots.Count - 1].GetComponent<Camera_Rotation> ().Speed = 5f;
		roots.Add (Make ("Detect_Exit_Button", null, typeof (Detect_Exit_Button)));
		roots.Add (Make ("ActivateAdMobRewarded", null, typeof (ActivateAdMobRewarded)));
		roots.Add (Daily_Reward (c));
		Common (roots, c);
		Wiring.Wire (roots);
	}

	static GameObject Daily_Reward (Transform canvas)
	{
		GameObject root = Make ("DailyRewardManager", null, typeof (DailyRewardManager));
		DailyRewardManager drm = root.GetComponent<DailyRewardManager> ();
		// The popup is a child of the manager. The doubled-reward and update popups below are its
		// siblings, not inside it.
		Transform popup = Make ("DailyRewardPoup", root.transform, typeof (Image)).transform;
		drm.RewardButtons = new List<DailyRewardButton> ();
		// Five day buttons, days 1 to 5, are added in order; only day 5 gets is5thDay.
		for (int day = 1; day <= 5; day++) drm.RewardButtons.Add (Day_Button (popup, day));
		Make ("Button_Collect", popup, typeof (Button));
		Make ("Button_Double", popup, typeof (Button), typeof (CanvasGroup), typeof (Check_RewardedVideo), typeof (VideoAd_For_DailyBonus));
		Make ("PoupupRewardDoubled", root.transform, typeof (Image));
		Make ("UpdatePopup", root.transform, typeof (Image));
		drm.ColTextActive = Color.white;
		drm.ColTextInactive = Color.gray;
		drm.ColTBGActive = Color.green;
		drm.ColTBGInActive = Color.gray;
		drm.ColTBGCurrent = Color.yellow;
		drm.SCoinActive = Art ("SCoinActive");
		drm.SCoinInActive = Art ("SCoinInActive");
		drm.SActive = Art ("SActive");
		drm.SInActive = Art ("SInActive");
		return root;
	}

	/// <summary>One day of the popup; its widgets are its own (the wiring step would share them by name).</summary>
	static DailyRewardButton Day_Button (Transform popup, int day)
	{
		// Each day's texts, images and marks are fresh children of that day's button, and
		// MainImage is the button's own Image.
		GameObject b = Make ("Day_" + day, popup, typeof (Button), typeof (Image), typeof (DailyRewardButton));
		Transform t = b.transform;
		DailyRewardButton d = b.GetComponent<DailyRewardButton> ();
		d.T_Day = Add<Text> ("T_Day", t);
		d.TReward = Add<Text> ("TReward", t);
		d.TCollected = Add<Text> ("TCollected", t);
		d.ImCollectedBG = Add<Image> ("ImCollectedBG", t);
		d.Coin = Add<Image> ("Coin", t);
		d.MainImage = b.GetComponent<Image> ();
		d.RightMark = Make ("RightMark", t, typeof (Image));
		d.Lock = Make ("Lock", t, typeof (Image));
		d.is5thDay = day == 5;
		return d;
	}

	// Scene 2 ---------------------------------------------------------------------------------------

	static void Store ()
	{
		List<GameObject> roots = new List<GameObject> ();
		GameObject canvas = Make ("Store", null, typeof (Canvas), typeof (Store_Script));
		Transform c = canvas.transform;
		Store_Script s = canvas.GetComponent<Store_Script> ();
		s.S_Selected = Art ("S_Selected");
		s.S_NotSelected = Art ("S_NotSelected");
		s.ColText_Selected = Color.yellow;
		s.ColText_NotSelected = Color.white;
		// Both section transforms are declared in one statement; the power-up section has no
		// children here.
		Transform balls = Make ("SectionBall", c).transform, tracks = Make ("SectionTrack", c).transform;
		Make ("SectionPowerups", c);
		s.Balls = new List<GameObject> ();
		// Four balls numbered from 1 and three track themes numbered from 0.
		for (int i = 1; i <= 4; i++) s.Balls.Add (Make ("Ball_" + i, balls, typeof (MeshRenderer)));
		s.Tracks = new List<GameObject> ();
		for (int i = 0; i < 3; i++) s.Tracks.Add (Make ("Track_Theme_" + i, tracks, typeof (MeshRenderer)));
		foreach (string n in new[] { "Button_BallSelected", "Button_BallPurchase", "Button_BallSelect" }) Make (n, balls, typeof (Button));
		Make ("TextStatus_Ball", balls, typeof (Text));
		foreach (string n in new[] { "Button_TrackSelected", "Button_TrackPurchase", "Button_TrackSelect" }) Make (n, tracks, typeof (Button));
		Make ("TextStatus_Track", tracks, typeof (Text));
		s.PriceBall = 500;
		s.PriceTrack = 800;
		// The same prices as the power-up buttons of scene 3 (Gameplay.cs).
		s.PriceLaser = 100;
		s.PriceStops = 150;
		s.PriceJump = 150;
		Make ("ButtonUnlockAll", c, typeof (Button));
		// The popup is hidden while its video button inside stays active itself, so the button
		// only shows once the popup is activated.
		Make ("Button_Video_Popup", Hidden (Make ("Popup_Coins", c, typeof (Image))).transform, typeof (Button));
		// The power-up instructions: its OK button calls CompleteShowingPowerups and fades it out.
		GameObject tips = Hidden (Make ("PowerUpPopup", c, typeof (CanvasGroup), typeof (GraphicRaycaster), typeof (FadeOutCanvasGroup)));
		FadeOutCanvasGroup fade = tips.GetComponent<FadeOutCanvasGroup> ();
		fade.CG = tips.GetComponent<CanvasGroup> ();
		fade.Speed = 0.5f;
		Make ("ParticlePos", c);
		Extra_Credits_Button (c);
		roots.Add (canvas);
		Common (roots, c);
		Wiring.Wire (roots);
	}
}
