/*
 * Lowers this object by 0.001 in local Y on its next update, then disables itself; enabling it
 * again lowers it once more.
 */
using UnityEngine;



[ExecuteInEditMode]

public class Downward_Skywalk : MonoBehaviour

{
	void Update ()

	{

		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y - 0.001f, transform.localPosition.z);

		print ("Position set for " + name);

		enabled = false;
	}
}
