/*
 * Turns the object's world yaw toward the yaw of the last trigger tagged "Points" that it entered.
 * Set_Default_Angle separately sets the local pitch.
 */
using UnityEngine;

public class Set_Cam_Angle : MonoBehaviour {

	Vector3 Target_Euler;
	float Speed = 100;
	float Default_X = 25;

	void Update () {
		Vector3 EularRotation = transform.eulerAngles;
		// MoveTowardsAngle takes the short way round: from 350 to 10 it turns +20°, which takes
		// 0.2 s at 100°/s.
		EularRotation.y = Mathf.MoveTowardsAngle (EularRotation.y, Target_Euler.y, Speed * Time.deltaTime);
		transform.eulerAngles = EularRotation;
	}
	public void Set_Default_Angle(){
		Vector3 EularRotation = transform.localEulerAngles;
		EularRotation.x = Default_X;
		transform.localEulerAngles = EularRotation;
		// Only the y component of Target_Euler is read by Update.
		Target_Euler.x = Default_X;
	}
	void OnTriggerEnter(Collider C){
		if(C.gameObject.tag == "Points"){
			print (C.gameObject.name);
			// A trigger named "0000" also snaps the whole rotation immediately, instead of easing.
			if(C.name == "0000"){
				transform.eulerAngles = C.transform.eulerAngles;
			}
			Target_Euler.y = C.transform.eulerAngles.y;
		}
	}
}
