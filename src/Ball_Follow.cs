/*
 * Moves this object onto Target_Ball every frame, either instantly, at a capped speed or by
 * easing, as PropogationType selects. Start also raises the ball's angular velocity limit and
 * turns off Camera_Rotation on this object.
 */
using UnityEngine;

public class Ball_Follow : MonoBehaviour {

	public Transform Target_Ball;
	public float Speed;

	public enum Propogation
	{
		Sudden,
		MoveTowards,
		Lerp
	};
	public Propogation PropogationType;

	void Start ()
	{
		Target_Ball.GetComponent <Rigidbody> ().maxAngularVelocity = 200f;
		GetComponent <Camera_Rotation> ().enabled = false;
	}
	
	void Update ()
	{
		if (PropogationType == Propogation.MoveTowards)
		{
			transform.position = Vector3.MoveTowards (transform.position, Target_Ball.position, Speed * Time.deltaTime);
		}
		else if (PropogationType == Propogation.Lerp)
		{
			transform.position = Vector3.Lerp (transform.position, Target_Ball.position, Speed * 0.15f * Time.deltaTime);
		}
		else
		{
			transform.position = Target_Ball.position;
		}
	}
}
