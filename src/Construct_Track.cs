/*
 * Generates a random track in edit mode each time the component is enabled. Update creates a new
 * parent named after Track_Number and places the start piece. It then chains random middle pieces
 * and one random end piece, each placed at the previous piece's first My_Ends transform, and
 * disables itself. With NextTrack set, the next run first hands the finished pieces to an
 * AssignAndGenerateWalkthroughPath on the old parent, advances Track_Number and hides that parent.
 */
using System.Collections.Generic;

using UnityEngine;



[ExecuteInEditMode]

public class Construct_Track : MonoBehaviour

{

	public Track_List TL;

	public bool NextTrack;

	public int Max_Objs;

	public GameObject PathParentPrefab;

	public GameObject PathObjPrefab;



	[Header ("Will be used at runt time")]

	public int Track_Number;

	public int Total_Tracks;

	public int Total_Ends;

	public Transform Current_Parent;

	public Transform Track_Parent;

	public int Current_Track_Number;

	public List<Transform> Current_Track_Objs = new List<Transform> ();
	



	void Clear_All_Tracks ()

	{

		// NextTrack keeps the previous track. It is cleared again at the end of every run, so it
		// must be set again before each track that should be kept.
		if (NextTrack)

		{

			Track_Parent.gameObject.AddComponent<AssignAndGenerateWalkthroughPath> ();

			foreach (Transform t in Current_Track_Objs)

			{

				Track_Parent.GetComponent<AssignAndGenerateWalkthroughPath> ().TrackObjs.Add (t);

			}

			Track_Parent.GetComponent<AssignAndGenerateWalkthroughPath> ().TrackNumber = Track_Number;

			Track_Number++;

			Track_Parent.gameObject.SetActive (false);

		}

		Current_Track_Number = 0;

		// A kept parent no longer matches, because Track_Number was just advanced, so only an
		// unkept track is destroyed and replaced.
		if (Track_Parent && Track_Parent.name == "Track_" + Track_Number.ToString ())

		{

			DestroyImmediate (Track_Parent.gameObject);

		}

		Current_Track_Objs.Clear ();

	}



	void Set_Track_Parent ()

	{

		Total_Tracks = TL.Track_Objs.Count;

		Total_Ends = TL.End_Objss.Count;
		GameObject g = Instantiate (TL.EmptyObject, Vector3.zero, Quaternion.identity);
		Track_Parent = g.transform;
		Track_Parent.name = "Track_" + Track_Number.ToString ();

	}
	


	void  Set_Start_Object ()

	{

		Current_Track_Number++;
		GameObject g = Instantiate (TL.Start_Obj, Track_Parent.position, Track_Parent.rotation);
		g.transform.SetParent (Track_Parent);
		g.name = "_" + TL.Start_Obj.name;
		Current_Track_Objs.Add (g.transform);
		Current_Parent = g.GetComponent<My_Ends> ().Ends [0];

	}



	void Set_End_Object ()

	{

		Current_Track_Number++;

		// The integer Range excludes its maximum, so the index runs from 0 to Total_Ends - 1.
		int i = Random.Range (0, Total_Ends);

		GameObject g = Instantiate (TL.End_Objss [i], Current_Parent.position, Current_Parent.rotation);
		g.transform.SetParent (Track_Parent);
		g.name = "_" + TL.End_Objss [i].name;
		Current_Track_Objs.Add (g.transform);
		Current_Parent = g.GetComponent<My_Ends> ().Ends [0];
		// Generation happens once per enable.
		enabled = false;
		NextTrack = false;

	}



	void Generate_Other_Objects ()

	{

		Current_Track_Number++;

		int i = Random.Range (0, Total_Tracks);

		GameObject g = Instantiate (TL.Track_Objs [i], Current_Parent.position, Current_Parent.rotation);
		g.transform.SetParent (Track_Parent);
		g.name = TL.Track_Objs [i].name;
		Current_Track_Objs.Add (g.transform);
		Current_Parent = g.GetComponent<My_Ends> ().Ends [0];

		// The start piece makes the count 1, and each middle piece adds one. With Max_Objs 5,
		// middle pieces are placed at counts 2, 3 and 4, and the end piece brings the total to 5.
		// Values below 4 still give one middle piece, so a track has at least three pieces.
		if (Current_Track_Number < Max_Objs - 1)

		{

			Generate_Other_Objects ();

		}

		 else

		{

			Set_End_Object ();

		}

	}



	void Update ()

	{

		Clear_All_Tracks ();

		Set_Track_Parent ();

		Set_Start_Object ();

		Generate_Other_Objects ();

	}

}
