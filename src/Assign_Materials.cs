/*
 * While Set_Mat is on, each update gathers every MeshRenderer on this object and its children
 * again and gives each one Mat.
 */
using UnityEngine;



[ExecuteInEditMode]

public class Assign_Materials : MonoBehaviour

{

	public MeshRenderer[] Objs;

	public bool Set_Mat;

	public Material Mat;



	void Update ()

	{

		if (Set_Mat)

		{

			Objs = GetComponentsInChildren<MeshRenderer> ();

			foreach (MeshRenderer g in Objs)

			{

				g.material = Mat;

			}
		}
	}
}
