/*
 * Builds the gameplay scene in code. It creates the ball, a follower that carries the camera
 * target and the play camera, and a separate walkthrough camera. It creates the UI camera with its
 * canvases, the power-up and rewarded-video buttons, and the booster. It then assigns by hand the
 * references and numbers a scene file would hold. Helpers adds the occluders, fades, rail and
 * environment and moves the blocking check under the follower. The collected top-level objects
 * then go to Wiring.Wire. Any assignment that must win over Wire, or that reads what Wire filled
 * in, comes after that call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 3: the level being played. Enable_Track brings in Track_&lt;level&gt; (Tracks.cs); the
/// ball rests at the origin facing the goal.
/// </summary>
public static class Gameplay
{
	/// <summary>
	/// Shorthand for the Wiring.Make overload that takes no parent, so every object made through it
	/// starts at the top level.
	/// </summary>
	static GameObject Make (string name, params Type[] components) { return Wiring.Make (name, components); }

	public static void Build ()
	{
		// Only top-level objects go in this list. Children such as the play camera and Cam_Target
		// are reached through their parents, and Helpers both adds to it and removes from it.
		List<GameObject> roots = new List<GameObject> ();

		GameObject ball = Wiring.Tagged ("ball", Make ("Ball", typeof (Rigidbody), typeof (SphereCollider), typeof (AudioSource), typeof (TrailRenderer), typeof (Ball_Fall_Control)));
		GameObject follower = Wiring.Tagged ("Ball_Follow", Make ("Ball_Follower", typeof (Ball_Follow), typeof (Camera_Rotation), typeof (TrailRenderer)));
		// Cam_Target is a child of the follower, 2 up and 5 behind it, pitched 15 degrees down. It
		// therefore keeps the same offset from the ball as the follower moves and turns.
		GameObject target = Wiring.Tagged ("Cam_Target", Wiring.Make ("Cam_Target", follower.transform));
		target.transform.localPosition = new Vector3 (0f, 2f, -5f);
		target.transform.localEulerAngles = new Vector3 (15f, 0f, 0f);
		GameObject vector = Make ("BallVector", typeof (Ball_Vector));
		GameObject fall = Wiring.Tagged ("Fall_Detector", Make ("Fall_Detector"));
		// Placed 5 units under the origin, where the ball rests, so it sits below the track.
		fall.transform.position = new Vector3 (0f, -5f, 0f);
		GameObject camera = Wiring.Tagged ("MainCamera", Make ("Main Camera", typeof (Camera), typeof (Replay_System), typeof (BlockingProperties), typeof (Start_Game)));
		// The play camera rides the follower; level 1 keeps it there (Camera_Animation).
		camera.transform.SetParent (follower.transform, false);
		GameObject walkthrough = Make ("Walkthrough_Camera", typeof (Rigidbody), typeof (SphereCollider), typeof (SplineAnimator), typeof (Check_Cam_Path), typeof (Walkthrough_Speed_Controller));
		// Kinematic, so gravity and collisions do not move the body; only the scripts on this
		// object move it.
		walkthrough.GetComponent<Rigidbody> ().isKinematic = true;
		// Its own object, so that SplineAnimator's rotation of the walkthrough does not hide its turn.
		Wiring.Make ("Cam_Angle", walkthrough.transform, typeof (SphereCollider), typeof (Set_Cam_Angle));
		GameObject track = Make ("Enable_Track", typeof (Enable_Track));

		GameObject cam_ui = Wiring.Tagged ("Cam_UI", Make ("Cam_UI", typeof (Camera), typeof (UI_Manager), typeof (Input_Control), typeof (Instruction_Manager), typeof (Camera_Animation), typeof (Extra_Tracking), typeof (AnalyticsCode), typeof (GlobalShare), typeof (TimeTrial_Test)));
		// All eight canvases are children of Cam_UI and each gets a GraphicRaycaster so its UI can
		// receive pointer events. The Find on C_Overlay below depends on this loop having made
		// that name.
		foreach (string name in new[] { "C_Overlay", "C_ButtonsHorizontal", "C_ButtonsVertical", "C_SwipeHorizontal", "C_SwipeVertical", "C_Shoot", "C_Swipe", "C_Powerups" })
			Wiring.Make (name, cam_ui.transform, typeof (Canvas), typeof (GraphicRaycaster));
		cam_ui.transform.Find ("C_Overlay").gameObject.AddComponent<FadeOutOverlay> ();
		Wiring.Make ("PopupFirstControls", cam_ui.transform, typeof (CanvasGroup), typeof (GraphicRaycaster), typeof (FadeOutCanvasGroup));
		// Made inactive, so the sound source stays off until something enables it.
		Wiring.Make ("Audio_Hit", cam_ui.transform, typeof (AudioSource)).SetActive (false);
		GameObject prompt = Wiring.Make ("ExtraShotsPrompt", cam_ui.transform);
		// Hidden until the extra-shots offer shows it.
		prompt.SetActive (false);
		Wiring.Make ("Shine", cam_ui.transform, typeof (ShineScript));
		GameObject output = Make ("OutputVector", typeof (SphereCollider));
		Wiring.Make ("EndVector", output.transform);
		GameObject hit = Make ("HitDetector");
		// The hit position sits half a unit ahead of HitDetector along its local z axis.
		Wiring.Make ("HitBallPosition", hit.transform).transform.localPosition = new Vector3 (0f, 0f, 0.5f);

		GameObject powerups = Make ("PowerUp_Controller", typeof (PowerUp_Controller), typeof (Powerup_Laser_InUse), typeof (Powerup_Jump_InUse), typeof (Powerup_Stop_InUse), typeof (NotificationManager));
		// Each power-up button shows its own count, tick and timer ring (the wiring step would share them by name).
		foreach (Type t in new[] { typeof (Powerup_Laser_Selection), typeof (Powerup_Jump_Selection), typeof (Powerup_Stop_Selection) }) {
			// Each selection button is a child of PowerUp_Controller with its own CanvasGroup. Its
			// T_Counter and ImRight are set through reflection by field name, so the type must
			// have public fields with exactly these names, or GetField returns null and SetValue
			// throws.
			Component selection = Wiring.Make (t.Name, powerups.transform, t, typeof (CanvasGroup)).GetComponent (t);
			t.GetField ("T_Counter").SetValue (selection, Wiring.Make ("T_Counter", selection.transform, typeof (Text)).GetComponent<Text> ());
			t.GetField ("ImRight").SetValue (selection, Wiring.Make ("ImRight", selection.transform));
			// The matching in-use type name is made by text substitution (Powerup_Jump_Selection
			// gives Powerup_Jump_InUse) and looked up in the same assembly. Its instance is the
			// component added to the controller itself, but its ImOutline image lives under the
			// selection button.
			Component in_use = powerups.GetComponent (t.Assembly.GetType (t.Name.Replace ("Selection", "InUse")));
			in_use.GetType ().GetField ("ImOutline").SetValue (in_use, Wiring.Make ("ImOutline", selection.transform, typeof (Image)).GetComponent<Image> ());
		}
		// The order of this array fixes the names: PP_1 buys the laser, PP_2 the jump, PP_3 the
		// stop. Instruction_Manager later finds them by those names.
		PowerUp_Controller.Powerups[] kinds = { PowerUp_Controller.Powerups.Laser, PowerUp_Controller.Powerups.Jump, PowerUp_Controller.Powerups.Stop };
		for (int i = 0; i < 3; i++) {
			PurchasePowerups buy = Wiring.Make ("PP_" + (i + 1), powerups.transform, typeof (PurchasePowerups), typeof (CanvasGroup)).GetComponent<PurchasePowerups> ();
			buy.PowerUp = buy.DefaultPowerup = kinds[i];
			// Each buy button dims on its own (the wiring step would share one "CG" by name).
			buy.CG = buy.GetComponent<CanvasGroup> ();
		}

		GameObject ads = Make ("Rewarded_Videos", typeof (VideoAd_For_ExtraShots), typeof (VideoAd_For_ExtraTime), typeof (VideoAd_For_ContinueWith), typeof (VideoAd_For_ContinueWith_Time), typeof (VideoAd_For_DoubleReward));
		ShineScript shine = Wiring.Make ("Button_Rewarded", ads.transform, typeof (CanvasGroup), typeof (Check_RewardedVideo), typeof (ShineScript)).GetComponent<ShineScript> ();
		// Its own shine (the wiring step would share the tip's by name).
		shine.ImShine = Wiring.Make ("Rewarded_Shine", shine.transform).transform;
		shine.PosLeft = Wiring.Make ("Rewarded_PosLeft", shine.transform).transform;
		(shine.PosRight = Wiring.Make ("Rewarded_PosRight", shine.transform).transform).localPosition = new Vector3 (200f, 0f, 0f);
		GameObject booster = Make ("Booster", typeof (SphereCollider), typeof (Detect_Ball));
		booster.transform.position = new Vector3 (-4f, 0f, 4f);
		// A trigger collider reports overlaps without blocking the ball. The booster stands at
		// (-4, 0, 4), turned 90 degrees about the vertical axis.
		booster.GetComponent<SphereCollider> ().isTrigger = true;
		booster.transform.eulerAngles = new Vector3 (0f, 90f, 0f);
		GameObject blocking = Make ("Blocking_Prevention", typeof (Blocking_Prevention));
		GameObject settings = Make ("Settings", typeof (SettingsCanvas), typeof (SettingsManager));
		Make ("Particles", typeof (ParticleSystem), typeof (ParticleAmountIncreaser));
		// The play camera and Cam_Target are not listed because they hang under the follower.
		// Particles is fetched with GameObject.Find, which only finds an active object with that
		// name.
		roots.AddRange (new[] { output, hit, ball, follower, vector, fall, walkthrough, track, cam_ui, powerups, ads, booster, blocking, settings });
		roots.Add (GameObject.Find ("Particles"));

		// What the inspector would hold: the references the code shares under other names, and
		// the numbers the jobs need.
		camera.GetComponent<Start_Game> ().MagnetPrefab = Resources.Load<GameObject> ("Magnet");
		Input_Control ic = cam_ui.GetComponent<Input_Control> ();
		// Swipes are read on the UI camera, orthographic as UI cameras are.
		ic.SwipeCamera = cam_ui.GetComponent<Camera> ();
		ic.SwipeCamera.orthographic = true;
		ic.ExtraShotsPrompt = prompt;
		ads.GetComponent<VideoAd_For_ExtraShots> ().Popup = prompt;
		// VelocityChange applies the force as a direct change of velocity, ignoring the ball's
		// mass.
		ic.FM = ForceMode.VelocityChange;
		// A straight line from (0,0) to (1,1), so the curve returns its input unchanged between 0
		// and 1.
		ic.PowerCurve = AnimationCurve.Linear (0f, 0f, 1f, 1f);
		ic.MinForce = 1f;
		ic.MaxForce = 25f;
		ic.UpAngle = 30f;
		ic.UpSpeed = 20f;
		ic.StartDistance = 0.5f;
		ic.MaxClickDuraton = 0.3f;
		ic.LerpSpeed = 5f;
		ic.MinSwipeH = ic.MinSwipeV = 0.05f;
		ic.SwipeDistanceHMax = ic.SwipeDistanceVMax = 1f;
		// The three zoom steps narrow the field of view by 8 degrees each (48, 40, 32) and shrink
		// the arrow by 0.2 each (1, 0.8, 0.6).
		ic.FOV_x1 = 48f;
		ic.FOV_x2 = 40f;
		ic.FOV_x3 = 32f;
		ic.Scale_x1 = 1f;
		ic.Scale_x2 = 0.8f;
		ic.Scale_x3 = 0.6f;
		ic.ZoomSpeed_FOV = 40f;
		ic.ZoomSpeed_Arrow = 1f;
		ic.AllowStoringReplay = true;
		ic.Ball = ball.transform;
		ic.Ball_Follower = follower.transform;
		ic.BallVector = vector.transform;
		vector.GetComponent<Ball_Vector> ().BallFollow = follower.transform;
		Ball_Follow follow = follower.GetComponent<Ball_Follow> ();
		follow.Target_Ball = ball.transform;
		follow.PropogationType = Ball_Follow.Propogation.Sudden;
		follower.GetComponent<Camera_Rotation> ().Speed = 10f;
		Replay_System replay = camera.GetComponent<Replay_System> ();
		replay.Ball = ball.transform;
		// Replay records the follower's transform, not the camera's, since the camera rides the
		// follower.
		replay.Cam = follower.transform;
		replay.Frame_Rate = 30f;
		replay.Delta_Multiplayer = 10f;
		walkthrough.GetComponent<SplineAnimator> ().wrapMode = WrapMode.Once;
		ball.GetComponent<Ball_Fall_Control> ().TR = ball.GetComponent<TrailRenderer> ();
		Blocking_Prevention bp = blocking.GetComponent<Blocking_Prevention> ();
		bp.Ball = ball.transform;
		camera.GetComponent<BlockingProperties> ().CTrans = new Color (1f, 1f, 1f, 0.3f);
		booster.GetComponent<Detect_Ball> ().BallPos = booster.transform;
		PowerUp_Controller pc = powerups.GetComponent<PowerUp_Controller> ();
		pc.MaxActivePowerups = 2;
		pc.SpeedScale = 5f;
		// GetComponentInChildren finds the selection objects the loop above made under the
		// controller. Their prices match the store's power-up prices.
		Powerup_Laser_Selection laser = powerups.GetComponentInChildren<Powerup_Laser_Selection> ();
		laser.Price = 100;
		laser.MaxTime = 30;
		Powerup_Jump_Selection jump = powerups.GetComponentInChildren<Powerup_Jump_Selection> ();
		jump.Price = 150;
		jump.MaxTime = 30;
		Powerup_Stop_Selection stop = powerups.GetComponentInChildren<Powerup_Stop_Selection> ();
		stop.Price = 150;
		stop.MaxTime = 30;
		powerups.GetComponent<Powerup_Jump_InUse> ().JumpForce = 5f;
		Instruction_Manager im = cam_ui.GetComponent<Instruction_Manager> ();
		// These lookups depend on the PP_1 to PP_3 names given in the purchase loop.
		im.PP_1 = powerups.transform.Find ("PP_1").GetComponent<PurchasePowerups> ();
		im.PP_2 = powerups.transform.Find ("PP_2").GetComponent<PurchasePowerups> ();
		im.PP_3 = powerups.transform.Find ("PP_3").GetComponent<PurchasePowerups> ();
		im.SS = cam_ui.transform.Find ("Shine").GetComponent<ShineScript> ();
		// The laser is picked during the power-up tip; jump and stop are dimmed through it.
		im.CG1 = jump.GetComponent<CanvasGroup> ();
		im.CG2 = stop.GetComponent<CanvasGroup> ();
		im.CG3 = laser.GetComponent<CanvasGroup> ();
		// Every buy button gets the same three selection components, whichever power-up it sells.
		foreach (PurchasePowerups buy in powerups.GetComponentsInChildren<PurchasePowerups> ()) {
			buy.PLS = laser;
			buy.PJS = jump;
			buy.PSS = stop;
		}
		// The ring pulses on its own image beside the player's controls (not on the UI's root).
		Ring_Animation ring = Wiring.Make ("Ring", cam_ui.transform, typeof (Image), typeof (Ring_Animation)).GetComponent<Ring_Animation> ();
		ring.Im = ring.GetComponent<Image> ();
		ring.Im2 = Wiring.Make ("Ring_Inner", ring.transform, typeof (Image)).GetComponent<Image> ();
		ring.MainObj = ring.transform;
		(ring.PosLeft = Wiring.Make ("Ring_PosLeft", cam_ui.transform).transform).localPosition = new Vector3 (-200f, 0f, 0f);
		(ring.PosRight = Wiring.Make ("Ring_PosRight", cam_ui.transform).transform).localPosition = new Vector3 (200f, 0f, 0f);
		// The ring pulses for one second, growing up to twice its default scale of 1.
		ring.LifeSpan = 1f;
		ring.SpeedScale = ring.SpeedColor = 2f;
		ring.MaxScale = 2f;
		ring.ScaleDefault = 1f;
		// Helpers runs before Wire so its objects join the list. Blocking_Prevention is
		// re-parented under the follower first and dropped from the list, so it is wired through
		// its new parent.
		Helpers (roots, cam_ui, follower, blocking);
		Wiring.Wire (roots);
		// Left empty in the inspector: the booster takes the ball's body on its first hit.
		booster.GetComponent<Detect_Ball> ().RB = null;
		// Build never assigns SliderLeft or SliderRight itself, so this loop must follow Wire; a
		// slider still null at this point would throw on s.gameObject. Each slider gets a
		// FakeSliderFill whose fill image is a new child of the slider.
		foreach (Slider s in new[] { ic.SliderLeft, ic.SliderRight }) {
			FakeSliderFill fill = s.gameObject.AddComponent<FakeSliderFill> ();
			fill.powerSlider = s;
			fill.fakeFillImage = Wiring.Make ("FakeFill", s.transform, typeof (Image)).GetComponent<Image> ();
		}
	}

	/// <summary>Occluders before the ball, the fades, the front panel, a rail, the environment.</summary>
	static void Helpers (List<GameObject> roots, GameObject cam_ui, GameObject follower, GameObject blocking)
	{
		// The check looks from the ball (the follower) back at the camera, 2 up and 5 behind it.
		blocking.transform.SetParent (follower.transform, false);
		// Once under the follower, blocking is no longer a root, so it is taken out of the list.
		// It stays reachable through the follower, which is in the list.
		roots.Remove (blocking);
		GameObject tree = Make ("Tree", typeof (BoxCollider), typeof (MeshRenderer));
		// The tree at z -2.5 and the fence at z -4 stand between the ball at the origin and the
		// play camera about 5 behind it, so both lie in the line of sight.
		tree.transform.position = new Vector3 (0f, 1f, -2.5f);
		GameObject fence = Make ("Fence", typeof (BoxCollider), typeof (AssociateObjects));
		fence.transform.position = new Vector3 (0f, 1.5f, -4f);
		fence.GetComponent<AssociateObjects> ().TargetRenderer = Wiring.Make ("Fence_Mesh", fence.transform, typeof (MeshRenderer)).GetComponent<MeshRenderer> ();
		Transform popup = cam_ui.transform.Find ("PopupFirstControls");
		FadeOutCanvasGroup fade = popup.GetComponent<FadeOutCanvasGroup> ();
		fade.CG = popup.GetComponent<CanvasGroup> ();
		fade.Speed = 0.5f;
		GameObject overlay = cam_ui.transform.Find ("C_Overlay").gameObject;
		FadeOutOverlay shade = overlay.GetComponent<FadeOutOverlay> ();
		// The overlay's Image is added here. It starts black at 70% alpha, with clear given as the
		// colour to fade to.
		shade.Im = overlay.AddComponent<Image> ();
		shade.Im.color = new Color (0f, 0f, 0f, 0.7f);
		shade.ColTrance = Color.clear;
		shade.Speed = 2f;
		BringPanelInFront front = Make ("PanelInFront", typeof (BringPanelInFront)).GetComponent<BringPanelInFront> ();
		front.Obj = popup;
		front.Target = cam_ui.transform;
		GameObject rail = Make ("Rail", typeof (Spline));
		// Two nodes 10 units apart along z at x 20 form the rail. The rider starts one unit to the
		// side of its midpoint.
		foreach (float z in new[] { 0f, 10f }) Wiring.Make ("Node", rail.transform).transform.position = new Vector3 (20f, 0f, z);
		GameObject rider = Make ("Rail_Rider", typeof (Rigidbody), typeof (SplineAnimatorGravity));
		rider.transform.position = new Vector3 (21f, 0f, 5f);
		rider.GetComponent<SplineAnimatorGravity> ().spline = rail.GetComponent<Spline> ();
		GameObject env = Make ("Environment_Loader", typeof (Instantiate_Environment));
		// Resources.Load gives null when no resource named Environment exists.
		env.GetComponent<Instantiate_Environment> ().Env = Resources.Load<GameObject> ("Environment");
		roots.AddRange (new[] { tree, fence, front.gameObject, rail, rider, env });
	}
}
