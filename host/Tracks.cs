using System;
using UnityEngine;

/// <summary>
/// The Resources: Track_1…Track_150, BestRecord and the blank prefabs (music, environment, magnet). Every track is the same straight lane: the ball
/// starts at the origin (scene 3), the goal is 10 ahead, a wall on layer 9 stands to the right for
/// the laser's bounce, and the walkthrough spline runs above the lane through two camera points.
/// </summary>
public static class Tracks
{
	public const int Max_Hits = 4;
	public const float Max_Time = 60f;
	public static readonly Vector3 Goal_Position = new Vector3 (0f, 0f, 10f);

	public static void Register ()
	{
		for (int i = 1; i <= MaximumLevelManager.MaxTotalLevels; i++) {
			int level = i;
			Engine.Register_Resource ("Track_" + level, () => Track (level));
		}
		Engine.Register_Resource ("BestRecord", () => Wiring.Make ("BestRecord", typeof (ParticleSystem)));
		Engine.Register_Resource ("Music", () => Wiring.Make ("Music", typeof (AudioSource), typeof (DontDestroy_OnLOad)));
		Engine.Register_Resource ("Environment", () => Wiring.Make ("Environment", typeof (MeshRenderer), typeof (DontDestroy_OnLOad)));
		Engine.Register_Resource ("Magnet", () => Wiring.Make ("Magnet"));
	}

	static GameObject Track (int level)
	{
		GameObject root = Wiring.Make ("Track_" + level, typeof (Track_Data));
		GameObject spline = Wiring.Make ("Spline", root.transform, typeof (Spline));
		foreach (float z in new[] { -6f, 4f, 14f }) Wiring.Make ("Node", spline.transform).transform.position = new Vector3 (0f, 3f, z);
		Track_Data data = root.GetComponent<Track_Data> ();
		data.S = spline.GetComponent<Spline> ();
		data.LD = new Level_Details { Max_Hits = Max_Hits, Max_Time = Max_Time };

		GameObject goal = Wiring.Make ("Goal", root.transform, typeof (BoxCollider), typeof (AudioSource), typeof (End_Trigger));
		goal.transform.position = Goal_Position;
		goal.GetComponent<BoxCollider> ().isTrigger = true;
		Wiring.Make ("Audio_Applause", goal.transform, typeof (AudioSource));

		GameObject wall = Wiring.Make ("Wall", root.transform, typeof (BoxCollider), typeof (MeshRenderer));
		wall.layer = 9;
		wall.transform.position = new Vector3 (4f, 0f, 5f);
		wall.GetComponent<BoxCollider> ().size = new Vector3 (1f, 2f, 12f);

		for (int p = 0; p < 2; p++) {
			GameObject point = Wiring.Tagged ("Points", Wiring.Make (p == 0 ? "0000" : "0001", root.transform, typeof (BoxCollider)));
			point.transform.position = new Vector3 (0f, 3f, p == 0 ? -6f : 8f);
			point.transform.eulerAngles = new Vector3 (25f, p * 20f, 0f);
			point.GetComponent<BoxCollider> ().isTrigger = true;
		}
		Wiring.Wire (new[] { root });
		return root;
	}
}
