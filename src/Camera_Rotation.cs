/*
 * Spins this object around the world Y axis at Speed degrees per second.
 */
using UnityEngine;

public class Camera_Rotation : MonoBehaviour {

	public float Speed;

	void Update ()
	{
		Vector3 E = transform.eulerAngles;
		E.y += Speed * Time.deltaTime;
		transform.eulerAngles = E;
	}
}
