/*
 * When enabled in edit mode, reverses a path by swapping the local positions of its nodes end to
 * end, then renames them by index. The nodes are found either by their generated names or from a
 * list assigned by hand. It then empties its lists, resets its flags and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CorrectPathDirection : MonoBehaviour
{
	public List<Transform> Objs;
	public List<Vector3> LocalPos;
	public int TotalNodes;
	public bool ManualObjs;
	public bool AwakwardNumbers;

	void Start ()
	{
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!ManualObjs)
		{
			if (AwakwardNumbers)
			{
			// This mode takes "0000" and then, for each i from 1 to TotalNodes, "0000 (i)" or else
			// "0001 (i)"; names that are not found are skipped.
			Objs.Add (GameObject.Find ("0000").transform);
			for (int i = 1; i <= TotalNodes; i++)
			{
				string Obj_N = "0000 (" + i + ")";
				GameObject go = GameObject.Find (Obj_N);
				if (go)
					{
						Objs.Add (go.transform);
					}
				 else
					{
					Obj_N = "0001 (" + i + ")";
					go = GameObject.Find (Obj_N);
					if (go)
					{
						Objs.Add (go.transform);
					}
				} 
			}




			}

			else
			{
				for (int i = 0; i < TotalNodes; i++)
				{
					string Cur_N;
					if (i < 10)
					{
						// For example, 7 gives "0007" and 12 gives "0012".
						Cur_N = "000" + i;
					} 
					else
					{
						Cur_N = "00" + i;					
					}
					GameObject go = GameObject.Find (Cur_N);
					if (go)
					{
						Objs.Add (go.transform);
					}
				}
			}
		} 

		else
		{
			// An empty manual list resets the flags; the loops below then run over nothing.
			if (Objs.Count == 0)
			{

				ManualObjs = false;
				TotalNodes = 0;
				print ("Objects not assigned");
				this.enabled = false;
			}

		}

		// The first pass saves every position and gives each node a temporary name: 500, 501, and
		// so on.
		for (int i = 0; i < Objs.Count; i++)
		{
			LocalPos.Add (Objs [i].localPosition);
			Objs [i].gameObject.name = (500 + i).ToString ();
		}
		for (int i = 0; i < Objs.Count; i++)
		{
			// Node count-1-i takes node i's saved position. With 3 nodes, node 2 gets node 0's
			// position and node 0 gets node 2's.
			Objs [Objs.Count - (1 + i)].localPosition = LocalPos [i];
			if (i < 10)
			{
				Objs [i].gameObject.name = "0" + i;
			} 
			else
			{
				Objs [i].gameObject.name = i.ToString ();
			}
		}

		Objs.Clear ();
		LocalPos.Clear ();
		ManualObjs = false;
		TotalNodes = 0;
		print ("Done");
		this.enabled = false;	
		

	
	}

}
