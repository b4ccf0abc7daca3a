/*
 * While Start_Scaning is set, moves forward along local Z until a downward ray first hits
 * something. It then saves the hit point in PlayerPrefs under X_, Y_ and Z_ plus the name of the
 * current entry in Obj, and stops. Each new scan needs Start_Scaning on and Found_Edge off again.
 * After the last entry in Obj, the component disables itself.
 */
using System.Collections.Generic;

using UnityEngine;



public class Edge_Scanner : MonoBehaviour

{

	public float Speed;

	public List<Transform> Obj;

	public bool Start_Scaning;

	public bool Found_Edge;

	RaycastHit H;

	public int Current_Obj;



	void Update ()

	{	

		if (Start_Scaning)

		{

			transform.Translate (0, 0, Speed * Time.deltaTime);

			if (!Found_Edge && Physics.Raycast (transform.position, Vector3.down, out H))

			{

				print ("Found the edge. Object Position Saved");

				Found_Edge = true;

				// These are the same keys Set_My_Position reads to place an object with this name.
				PlayerPrefs.SetFloat ("X_" + Obj [Current_Obj].name, H.point.x);

				PlayerPrefs.SetFloat ("Y_" + Obj [Current_Obj].name, H.point.y);

				PlayerPrefs.SetFloat ("Z_" + Obj [Current_Obj].name, H.point.z);

				Start_Scaning = false;

				Current_Obj++;

				if (Current_Obj == Obj.Count)

				{

					print ("All objects positions are saved for current set");

					this.enabled = false;

				}

			}

		}
	}

}
