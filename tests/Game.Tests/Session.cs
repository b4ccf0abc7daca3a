using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, one test at a time: a fresh PlayerPrefs folder, the game's and
/// the stand-ins' static state as it was at load, the host's scenes, and the output kept.
/// </summary>
public static class Session
{
	static readonly List<KeyValuePair<FieldInfo, object>> statics = new[] { typeof (UI_Manager).Assembly, typeof (Engine).Assembly }
		.SelectMany (a => a.GetTypes ())
		.Where (t => !t.ContainsGenericParameters)
		.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where (f => !f.IsInitOnly && !f.IsLiteral)
		.Select (f => new KeyValuePair<FieldInfo, object> (f, f.GetValue (null)))
		.ToList ();

	public static StringWriter Output;

	/// <summary>PlayerPrefs of a player who has chosen buttons on the right and seen every tip.</summary>
	public static readonly object[] Veteran = { "FirstControls", 1, "ControlSide", 1, "InputType", 0, "Instructions_ButtonsH", 1, "Instructions_ButtonsV", 1,
		"Instructions_Shoot", 1, "Instructions_SwipeH", 1, "Instructions_SwipeV", 1, "PowerUpInstructions", 1 };

	/// <summary>Starts on scene 0 with these PlayerPrefs (key, value pairs) and runs to the main menu.</summary>
	public static void Start (params object[] prefs)
	{
		Engine.Reset ();
		foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue (null, s.Value);
		FirebaseAnalytics.Events.Clear ();
		UnityEngine.Purchasing.Billing.Paid_For_Test.Clear ();
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "minigolf_tests", Guid.NewGuid ().ToString ("N"));
		PlayerPrefs.Reload ();
		for (int i = 0; i + 1 < prefs.Length; i += 2) {
			if (prefs[i + 1] is int) PlayerPrefs.SetInt ((string)prefs[i], (int)prefs[i + 1]);
			else if (prefs[i + 1] is float) PlayerPrefs.SetFloat ((string)prefs[i], (float)prefs[i + 1]);
			else PlayerPrefs.SetString ((string)prefs[i], (string)prefs[i + 1]);
		}
		Output = new StringWriter ();
		Console.SetOut (Output);
		Program.Start ();
		Until (() => Scene == 1, 600);
		Engine.Frames (5);
	}

	public static int Scene { get { return SceneManager.GetActiveScene ().buildIndex; } }

	/// <summary>Runs frames until the condition holds; fails the test after max frames.</summary>
	public static void Until (Func<bool> condition, int max = 1200)
	{
		for (int i = 0; i < max; i++) {
			if (condition ()) return;
			Engine.Frame ();
		}
		Assert.True (condition (), "still waiting after " + max + " frames");
	}

	public static void Run (params string[] commands)
	{
		foreach (string c in commands) Program.Execute (c);
	}

	public static object Get (string path) { return Program.Get (path); }

	public static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

	/// <summary>From the menu into a level, until the ball is in play (walkthrough skipped).</summary>
	public static void Play (int level)
	{
		Run ("click Main_Menu.Select_Level " + level);
		Until (() => Scene == 3 && Find<Input_Control> () != null);
		if (level != 1) {
			Engine.Frames (20);
			Run ("click Check_Cam_Path.End_Walkthrough");
		}
		Until (() => Find<UI_Manager> ().Panel_In_Game_UI.activeSelf);
	}

	/// <summary>Sets the power on the player's slider and shoots, the ball left moving.</summary>
	public static void Hit (float power)
	{
		string slider = PlayerPrefs.GetInt ("ControlSide", 0) == 0 ? "SliderLeft" : "SliderRight";
		Run ("set Input_Control." + slider + ".value " + power.ToString (System.Globalization.CultureInfo.InvariantCulture), "click Input_Control.OnSliderChange", "click Input_Control.On_Shoot_Click");
	}

	/// <summary>A shot (Hit), then runs until the ball rests.</summary>
	public static void Shoot (float power)
	{
		Hit (power);
		Engine.Frames (3);
		Until (() => Find<Input_Control> () == null || !Find<Input_Control> ().enabled || Find<Input_Control> ().BallR.IsSleeping ());
		Engine.Frames (2);
	}

	public static bool Logged (string name, string text = "")
	{
		return FirebaseAnalytics.Events.Any (e => e.Name == name && string.Join (" ", e.Parameters.Select (p => p.Key + "=" + p.Value)).Contains (text));
	}
}
