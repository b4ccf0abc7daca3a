/*
 * Records the ball's rotation and the camera's position and rotation at a fixed interval, then
 * plays them back. Recording starts with one immediate sample and reschedules itself through
 * Invoke until Stop_Recording_Replay. Preparing detaches the ball from physics and from camera
 * following. Playback steps target values frame by frame through Invoke, while Update eases the
 * transforms toward those targets. After the last frame it prepares again, so the replay loops.
 */
using System.Collections.Generic;
using UnityEngine;

public class Replay_System : MonoBehaviour {
	public enum Replay_Status{NotActive, Recording, RecordingStopped, ReadyToPlay, Playing, PlayingStopped}
	public Transform Ball, Cam;
	/// <summary>
	/// Must be above zero. At 30, Frame_Delay is about 0.033 s, and the 1000-sample cap covers
	/// about 33 s.
	/// </summary>
	public float Frame_Rate;
	List<Quaternion> Ball_Rotation = new List<Quaternion>();
	List<Vector3> Cam_Pos = new List<Vector3>();
	List<Quaternion> Cam_Rotation = new List<Quaternion>();
	int Current_Index;
	float Frame_Delay;
	public Replay_Status replayStatus;
	Quaternion Target_Ball_Rotation;
	Vector3 Target_Cam_Pos;
	Quaternion Target_Cam_Rotation;
	/// <summary>
	/// Fraction of the remaining gap closed each frame; for example, 10 at 60 fps closes about 0.17
	/// of it per frame.
	/// </summary>
	public float Delta_Multiplayer;

	int Max_Frames;
	int Num_frames;
	public GameObject Canvas_Replay;

	void Start () {
		Frame_Delay = 1f / Frame_Rate;
		replayStatus = Replay_Status.NotActive;
		Canvas_Replay.SetActive (false);
	}
	void Update () {
		// Eases towards the frame that Play_Replay_Now set last.
		if (replayStatus == Replay_Status.Playing) {
			Cam.position = Vector3.Lerp (Cam.position, Target_Cam_Pos, Delta_Multiplayer * Time.deltaTime);
			Cam.rotation = Quaternion.Lerp (Cam.rotation, Target_Cam_Rotation, Delta_Multiplayer * Time.deltaTime);
			Ball.rotation = Quaternion.Lerp (Ball.rotation, Target_Ball_Rotation, Delta_Multiplayer * Time.deltaTime);
		}
	}
	public void Start_Recording_Replay(){
		replayStatus = Replay_Status.Recording;
		// Samples once synchronously, so the lists are never empty after a recording.
		// Prepare_Replay relies on this when it reads index 0.
		Store_Replay_Data ();
	}
	void Store_Replay_Data(){
		// Samples stop being stored after 1000, but rescheduling continues while status stays
		// Recording.
		if(Num_frames < 1000){
			Num_frames++;
			Ball_Rotation.Add (Ball.rotation);
			Cam_Pos.Add (Cam.position);
			Cam_Rotation.Add (Cam.rotation);
		}
		// Rescheduling stops as soon as the status leaves Recording.
		if(replayStatus == Replay_Status.Recording){
			Invoke ("Store_Replay_Data", Frame_Delay);
		}
	}
	public void Stop_Recording_Replay(){
		// Without a recording (e.g. a hole in one) there is nothing to play.
		if (replayStatus != Replay_Status.Recording) {
			return;
		}
		replayStatus = Replay_Status.RecordingStopped;
		// Drops any sample already scheduled so the lists do not grow after the count is fixed.
		CancelInvoke ("Store_Replay_Data");
		Max_Frames = Num_frames;
		Prepare_Replay ();
	}
	void Prepare_Replay(){
		Canvas_Replay.SetActive (true);
		// Camera following, the collider and physics are switched off, and the ball is parented to
		// the camera so it moves with the camera during playback.
		Cam.GetComponent<Ball_Follow> ().enabled = false;
		Ball.SetParent (Cam);
		Ball.GetComponent<SphereCollider> ().enabled = false;
		replayStatus = Replay_Status.ReadyToPlay;
		Ball.GetComponent<Rigidbody> ().isKinematic = true;
		Target_Ball_Rotation = Ball_Rotation [0];
		Target_Cam_Pos = Cam_Pos [0];
		Target_Cam_Rotation = Cam_Rotation [0];
		Current_Index = 0;
		// Play_Replay runs after 0.1 s and starts stepping frames 1 s later.
		Invoke ("Play_Replay", 0.1f);
	}
	void Play_Replay(){
		if (Max_Frames > 0) {
			Cam.GetComponent<TrailRenderer> ().enabled = true;
			Invoke ("Play_Replay_Now", 1.0f);
			replayStatus = Replay_Status.Playing;
		}
	}
	void Play_Replay_Now(){
		Target_Cam_Pos = Cam_Pos [Current_Index];
		Target_Ball_Rotation = Ball_Rotation [Current_Index];
		Target_Cam_Rotation = Cam_Rotation [Current_Index];
		Current_Index++;
		// After the last frame, Prepare_Replay runs again after 1 s and resets to frame 0.
		if (Current_Index < Max_Frames) {
			Invoke ("Play_Replay_Now", Frame_Delay);
		} else {
			Invoke ("Prepare_Replay",1);
		}
	}
}
