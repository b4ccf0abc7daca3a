/*
 * While Start_Scaning is set, moves this object forward along its local Z and casts a ray straight
 * down each frame to measure a surface along one world axis. The first hit records Start_Point and
 * places a marker. Each later hit updates End_Point. The first frame without a hit after that ends
 * the scan: it computes the midpoint, saves it in PlayerPrefs under the axis letter plus this
 * object's name, and marks both the end and the midpoint.
 */
using UnityEngine;



public class Center_Point_Scanner : MonoBehaviour

{

	public enum Axis

	{

		X, 

		Y,

		Z



	};

	public float Speed;

	public bool Start_Scaning;

	public bool Edge_Started;

	/// <summary>
	/// Keeps the last hit, so the end marker and the midpoint use the final point on the surface
	/// after the ray stops hitting.
	/// </summary>
	RaycastHit H;

	public bool Scan_Completed;

	public Axis Global_Axis;

	public float Start_Point;

	public float End_Point;

	public float Center_Point;

	public GameObject Prefab_Obj;

	void Update ()

	{

		if (Start_Scaning)

		{

			transform.Translate (0, 0, Speed * Time.deltaTime);

			if (Physics.Raycast (transform.position, Vector3.down, out RaycastHit Hit))

			{
				H = Hit;

				// Edge_Started splits the scan into before and after the first hit; it is cleared
				// again when the scan finishes.
				if (!Edge_Started)
				{
					Edge_Started = true;
					if (Global_Axis == Axis.X)
					{
						Start_Point = H.point.x;
					} 
					else if (Global_Axis == Axis.Y)
					{
						Start_Point = H.point.y;
					} 
					else if (Global_Axis == Axis.Z)
					{
						Start_Point = H.point.z;
					}
					Instantiate (Prefab_Obj, H.point, Quaternion.identity);
				} 

				if (Global_Axis == Axis.X)
				{
					End_Point = H.point.x;
				} 
				else if (Global_Axis == Axis.Y)
				{
					End_Point = H.point.y;
				} 
				else if (Global_Axis == Axis.Z)
				{
					End_Point = H.point.z;
				}
			}

			 else if (Edge_Started)

			{
				Instantiate (Prefab_Obj, H.point, Quaternion.identity);
				Scan_Completed = true;
				Edge_Started = false;
				Start_Scaning = false;
				// For example, a start of 2 and an end of 8 give 2 + (8 - 2) / 2 = 5. The same
				// formula works when the end lies below the start.
				Center_Point = Start_Point + (End_Point - Start_Point) / 2;
				if (Global_Axis == Axis.X)
				{
					// These are the same keys Set_My_Position reads back to place an object of
					// this name.
					PlayerPrefs.SetFloat ("X_" + name, Center_Point);
					PlayerPrefs.Save ();
					Instantiate (Prefab_Obj, new Vector3 (Center_Point, H.point.y, H.point.z), Quaternion.identity);
				} 
				else if (Global_Axis == Axis.Y)
				{
					PlayerPrefs.SetFloat ("Y_" + name, Center_Point);
					PlayerPrefs.Save ();	
					Instantiate (Prefab_Obj, new Vector3 (H.point.x, Center_Point, H.point.z), Quaternion.identity);
				} 
				else if (Global_Axis == Axis.Z)
				{
					PlayerPrefs.SetFloat ("Z_" + name, Center_Point);
					PlayerPrefs.Save ();
					Instantiate (Prefab_Obj, new Vector3 (H.point.x, H.point.y, Center_Point), Quaternion.identity);
				}
			}
		}
	}
}
