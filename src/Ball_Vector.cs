/*
 * Copies BallFollow's position and yaw every frame while keeping pitch and roll at zero.
 */
using UnityEngine;

public class Ball_Vector : MonoBehaviour {

	public Transform BallFollow;
	Vector3 NewRot;

	void Update ()
	{	
		transform.position = BallFollow.position;
		NewRot = BallFollow.eulerAngles;
		NewRot.x = 0;
		NewRot.z = 0;
		transform.eulerAngles = NewRot;
	}
}
