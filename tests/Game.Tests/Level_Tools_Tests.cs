/*
 * Runs the level-editing tools on objects made with script commands, then checks positions, names,
 * counts and saved PlayerPrefs. Kit sets up one piece with two ends, the lists of start, track and
 * end objects, and the builder. Build_And_Keep builds once, keeps that track with NextTrack and
 * builds the next one. The scanners are checked through the PlayerPrefs keys they write, which
 * Set_My_Position then reads back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level-editing tools, on objects made with the host's `new`.</summary>
public class Level_Tools_Tests
{
	/// <summary>A piece whose first end is 4 ahead (a second one 3 aside), the lists, the builder on the main camera.</summary>
	static readonly string[] Kit = { "new Piece My_Ends", "new End", "new Side", "new Empty", "new PathParent", "new PathNode", "new Lists Track_List",
		"new Builder MainCamera Camera Construct_Track", "set End:Transform.parent Piece", "set End:Transform.localPosition.z 4",
		"set Side:Transform.parent Piece", "set Side:Transform.localPosition.x 3", "set My_Ends.Ends End,Side",
		"set Track_List.Start_Obj Piece", "set Track_List.Track_Objs Piece", "set Track_List.End_Objss Piece", "set Track_List.EmptyObject Empty",
		"set Construct_Track.TL Lists", "set Construct_Track.Max_Objs 4", "set Construct_Track.PathParentPrefab PathParent", "set Construct_Track.PathObjPrefab PathNode" };

	/// <summary>
	/// Reads a world position through Session.Get; the cast throws if the path yields no Vector3.
	/// </summary>
	static Vector3 At (string name) { return (Vector3)Session.Get (name + ":Transform.position"); }

	/// <summary>
	/// Compares within 0.01 so float drift through chained transforms does not fail a check, and
	/// reports both vectors on failure.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual) { Assert.True (Vector3.Distance (expected, actual) < 0.01f, "expected " + expected + ", got " + actual); }

	/// <summary>Builds Track_0, then keeps it (NextTrack) and builds Track_1.</summary>
	static AssignAndGenerateWalkthroughPath Build_And_Keep (params string[] first)
	{
		Session.Start ();
		Session.Run (Kit);
		Session.Run (first);
		// Track_0 is inactive once kept, as the next test asserts, so its path tool is taken
		// through Session.Get.
		Session.Run ("frames 1", "set Construct_Track.NextTrack true", "set Construct_Track.enabled true", "frames 1");
		return ((GameObject)Session.Get ("Track_0:Transform.gameObject")).GetComponent<AssignAndGenerateWalkthroughPath> ();
	}

	[Fact]
	public void Construct_Track_chains_the_pieces_and_NextTrack_keeps_the_track_for_its_path ()
	{
		AssignAndGenerateWalkthroughPath kept = Build_And_Keep ();
		Construct_Track ct = Session.Find<Construct_Track> ();
		Assert.Equal ("Track_1", ct.Track_Parent.name);
		Assert.Equal (4, ct.Current_Track_Objs.Count);
		// After keeping a track, the builder disables itself and clears NextTrack, and the kept
		// track is hidden.
		Assert.False (ct.enabled || ct.NextTrack || kept.gameObject.activeSelf);
		// The first and last pieces carry a leading underscore; all four are Piece because the kit
		// uses it for start, track and end.
		Assert.Equal (new[] { "_Piece", "Piece", "Piece", "_Piece" }, kept.TrackObjs.Select (t => t.name));
		// Piece i sits at z 4i, so piece 2 is at (0, 0, 8).
		for (int i = 0; i < 4; i++) Near (new Vector3 (0f, 0f, 4f * i), kept.TrackObjs[i].position);
		// Each kept track's path tool is numbered after it.
		Session.Run ("set Construct_Track.NextTrack true", "set Construct_Track.enabled true", "frames 1");
		Assert.Equal (1, ((GameObject)Session.Get ("Track_1:Transform.gameObject")).GetComponent<AssignAndGenerateWalkthroughPath> ().TrackNumber);
	}

	[Fact]
	public void The_walkthrough_path_has_a_lifted_node_per_piece_and_CorrectPathDirection_reverses_it ()
	{
		Build_And_Keep ();
		Session.Run ("click AssignAndGenerateWalkthroughPath.GeneratePathNow", "new Fixer CorrectPathDirection", "frames 1",
			"set CorrectPathDirection.Objs 000,001,002,003", "set CorrectPathDirection.ManualObjs true", "set CorrectPathDirection.enabled true", "frames 1");
		Assert.Equal ("Track_0", ((Transform)Session.Get ("_WalkthroughPath_0:Transform.parent")).name);
		// Path nodes are lifted 2 above the pieces and, after CorrectPathDirection, run backwards:
		// node 00 at z 12 and node 03 at z 0.
		for (int i = 0; i < 4; i++) Near (new Vector3 (0f, 2f, 12f - 4f * i), At ("0" + i));
		// The fixer empties its Objs list when it is done.
		Assert.Empty (Session.Find<CorrectPathDirection> ().Objs);
	}

	[Fact]
	public void Edge_Scanner_saves_where_it_meets_the_ground_and_Set_My_Position_reads_it_back ()
	{
		Session.Start ();
		Session.Run ("new Ground BoxCollider", "new Flag Set_My_Position", "new Scanner Edge_Scanner", "set Scanner:Transform.position.y 3",
			"set Scanner:Transform.position.z -5", "set Edge_Scanner.Speed 6", "set Edge_Scanner.Obj Flag", "set Edge_Scanner.Start_Scaning true", "frames 60");
		// The scanner starts at y 3, z -5 and moves 6 units a second, 0.1 per frame at 60 fps, and
		// disables itself on contact.
		Assert.False (Session.Find<Edge_Scanner> ().enabled);
		// The ground's default box collider has its top at y 0.5 and its near face at z -0.5, so
		// the saved z lands within about one step of that face.
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("Y_Flag"), 3);
		Assert.InRange (PlayerPrefs.GetFloat ("Z_Flag"), -0.5f, -0.39f);
		// Set_My_Position moves the flag to the saved y and z.
		Session.Run ("set Set_My_Position.Set_Position true", "frames 1");
		Near (new Vector3 (0f, 0.5f, PlayerPrefs.GetFloat ("Z_Flag")), At ("Flag"));
	}

	[Fact]
	public void WriteTextFile_writes_each_tracks_Max_Hits_under_Assets_Resources ()
	{
		Session.Start ();
		// The writer's output lands relative to the current directory, so the test points it at a
		// project folder under persistent data and restores the old directory in finally.
		string old = Directory.GetCurrentDirectory (), project = Path.Combine (Application.persistentDataPath, "project");
		// Track_7's Max_Hits is set to 9 so that exactly one line differs from the default 4.
		Directory.CreateDirectory (Path.Combine (project, "Assets", "Resources"));
		((GameObject)Resources.Load ("Track_7")).GetComponent<Track_Data> ().LD.Max_Hits = 9;
		try {
			Directory.SetCurrentDirectory (project);
			Session.Run ("new Writer WriteTextFile", "set WriteTextFile.ShouldWrite true", "frames 1");
		} finally { Directory.SetCurrentDirectory (old); }
		string[] lines = File.ReadAllLines (Path.Combine (project, "Assets", "Resources", "NewFile.txt"));
		// One line per level, 150 in all, each in the form "Level N = Max_Hits".
		Assert.Equal (150, lines.Length);
		Assert.Equal (new[] { "Level 1 = 4", "Level 7 = 9", "Level 150 = 4" }, new[] { lines[0], lines[6], lines[149] });
	}

	[Fact]
	public void A_turned_end_turns_the_next_piece_and_a_rebuild_replaces_the_unkept_track ()
	{
		Session.Start ();
		Session.Run (Kit);
		// Turning End 90 degrees about y turns each next piece, so four pieces trace a square:
		// (0,0,0), (0,0,4), (4,0,4), (4,0,0).
		Session.Run ("set End:Transform.localEulerAngles.y 90", "frames 1");
		Construct_Track ct = Session.Find<Construct_Track> ();
		Transform first = ct.Track_Parent;
		Vector3[] square = { Vector3.zero, new Vector3 (0f, 0f, 4f), new Vector3 (4f, 0f, 4f), new Vector3 (4f, 0f, 0f) };
		for (int i = 0; i < 4; i++) Near (square[i], ct.Current_Track_Objs[i].position);
		Near (Vector3.zero, ct.Current_Parent.position);
		// Re-enabling the builder without NextTrack destroys the old track, so first compares
		// false, and builds a new Track_0 as the only object with that name.
		Session.Run ("set Construct_Track.enabled true", "frames 1");
		Assert.False (first);
		Assert.Equal ("Track_0", ct.Track_Parent.name);
		Assert.Single (Object.FindObjectsOfType<Transform> (), t => t.name == "Track_0");
	}

	[Fact]
	public void Path_rules_regenerating_clears_the_old_path_and_nodes_found_by_name_are_reversed ()
	{
		AssignAndGenerateWalkthroughPath kept = Build_And_Keep ();
		// Generating twice at PathHeight 5 leaves a single path object and lifts node 002 to (0,
		// 5, 8).
		Session.Run ("set Track_0:AssignAndGenerateWalkthroughPath.PathHeight 5", "click AssignAndGenerateWalkthroughPath.GeneratePathNow", "click AssignAndGenerateWalkthroughPath.GeneratePathNow");
		Assert.Equal (5, kept.PathObjs.Count);
		Assert.Equal (1, kept.transform.Cast<Transform> ().Count (t => t.name == "_WalkthroughPath_0"));
		Near (new Vector3 (0f, 5f, 8f), At ("002"));
		// With no Objs given, TotalNodes 3 finds nodes 0000 to 0002 by name and reverses them:
		// node 0 moves to z 10 and node 2 to z 0.
		Session.Run ("new 0000", "new 0001", "new 0002", "set 0001:Transform.position.z 5", "set 0002:Transform.position.z 10",
			"new Fixer CorrectPathDirection", "frames 1",
			"set CorrectPathDirection.TotalNodes 3", "set CorrectPathDirection.enabled true", "frames 1");
		for (int i = 0; i < 3; i++) Near (new Vector3 (0f, 0f, 10f - 5f * i), At ("0" + i));
	}

	[Fact]
	public void Center_Point_Scanner_saves_the_middle_between_the_edges_on_its_axis ()
	{
		Session.Start ();
		// The 6-wide ground has edges at x -3 and 3; the scanner starts at x -5, turned 90 degrees
		// so it travels along +x.
		Session.Run ("new Ground BoxCollider", "set Ground:BoxCollider.size.x 6", "new Marker", "new Middle Center_Point_Scanner Set_My_Position",
			"set Middle:Transform.position.y 3", "set Middle:Transform.position.x -5", "set Middle:Transform.localEulerAngles.y 90",
			"set Center_Point_Scanner.Speed 6", "set Center_Point_Scanner.Global_Axis X", "set Center_Point_Scanner.Prefab_Obj Marker",
			"set Center_Point_Scanner.Start_Scaning true", "frames 120");
		Center_Point_Scanner c = Session.Find<Center_Point_Scanner> ();
		Assert.True (c.Scan_Completed && !c.Start_Scaning);
		// The start edge is found within a step of -3 and the end at 3, so the saved middle is
		// about 0.
		Assert.InRange (c.Start_Point, -3f, -2.89f);
		Assert.Equal (3f, c.End_Point, 2);
		Assert.Equal ((c.Start_Point + c.End_Point) / 2f, PlayerPrefs.GetFloat ("X_Middle"), 4);
		// The start, end and middle markers stand on the ground's top, the end one at the last edge hit.
		Transform[] markers = Object.FindObjectsOfType<Transform> ().Where (t => t.name == "Marker(Clone)").ToArray ();
		Assert.Equal (new[] { c.Start_Point, c.End_Point, c.Center_Point }, markers.Select (m => m.position.x));
		Assert.All (markers, m => Assert.Equal (0.5f, m.position.y, 3));
		Session.Run ("set Set_My_Position.Set_Position true", "frames 1");
		// Set_My_Position moves Middle to the saved x, and y and z are 0.
		Near (new Vector3 (c.Center_Point, 0f, 0f), At ("Middle"));
	}

	[Fact]
	public void Placement_tools_put_the_start_piece_the_end_the_material_and_remove_colliders_once ()
	{
		Session.Start ();
		// AssignStartBlock puts Flag under Start_3 at local z 2, so at world (5, 0, 2), with local
		// scale y 3 and the other axes 0. It also moves startposition up from Holder to Start_3.
		Session.Run ("new Start_3", "new Holder", "new startposition", "new Flag", "new Tool AssignStartBlock", "set Start_3:Transform.position.x 5",
			"set Holder:Transform.parent Start_3", "set startposition:Transform.parent Holder", "set AssignStartBlock.Piece Flag",
			"set AssignStartBlock.LocalPos.z 2", "set AssignStartBlock.LocalScale.y 3", "frames 1", "set AssignStartBlock.enabled true", "frames 2",
			"new End", "new Post My_Ends Assign_End", "set My_Ends.Ends Post", "new Walkway Downward_Skywalk",
			"new Board MeshRenderer Assign_Materials", "new Leg MeshRenderer", "set Leg:Transform.parent Board", "set Assign_Materials.Set_Mat true",
			"new A BoxCollider", "new B BoxCollider", "new Cleaner Destroy_Objects");
		// A material made without a shader is enough here, because Assign_Materials is checked by
		// identity.
		Material mat = new Material ((Shader)null);
		Session.Find<Assign_Materials> ().Mat = mat;
		Session.Run ("frames 1");
		Transform piece = GameObject.Find ("Start_3").transform.Cast<Transform> ().Single (t => t.name == "Flag");
		Assert.Equal ("Start_3", ((Transform)Session.Get ("startposition:Transform.parent")).name);
		Near (new Vector3 (5f, 0f, 2f), piece.position);
		Near (new Vector3 (0f, 3f, 0f), piece.localScale);
		// Assign_End replaces Post with End in My_Ends and removes itself.
		Assert.Equal ("End", Session.Find<My_Ends> ().Ends.Single ().name);
		Assert.Null (Session.Find<Assign_End> ());
		// Downward_Skywalk lowers the walkway to y -0.001; the same check after three more frames
		// shows it lowers it only once.
		Assert.Equal (-0.001f, At ("Walkway").y, 5);
		Assert.All (Session.Find<Assign_Materials> ().Objs, r => Assert.Same (mat, r.material));
		Assert.Equal (2, Session.Find<Assign_Materials> ().Objs.Length);
		// The cleaner collects every box collider itself, hiding each, and destroys one a frame.
		Destroy_Objects cleaner = Session.Find<Destroy_Objects> ();
		// After one frame the first collected object is gone while B keeps its collider; three
		// frames later both are gone and the cleaner has disabled itself.
		Assert.True (cleaner.Objs.Count == 1 && !cleaner.Objs[0] && GameObject.Find ("B").GetComponent<BoxCollider> ());
		Session.Run ("frames 3");
		Assert.True (cleaner.Objs.Count == 2 && !cleaner.Objs[1] && !cleaner.enabled);
		Assert.Null (GameObject.Find ("B"));
		Assert.Equal (-0.001f, At ("Walkway").y, 5);
	}
}
