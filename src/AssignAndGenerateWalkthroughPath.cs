/*
 * Builds a walkthrough path under this object in edit mode, each time the component is enabled
 * again. It reads the parent and node prefabs from the Construct_Track on the main camera and
 * destroys the objects it spawned last time. It then spawns a parent near the first track piece
 * and one child node at each track piece, and disables itself. Construct_Track adds this component
 * and fills TrackObjs and TrackNumber; PathObjs records every spawned object so the next run can
 * remove them.
 */
using System.Collections.Generic;

using UnityEngine;



[ExecuteInEditMode]

public class AssignAndGenerateWalkthroughPath : MonoBehaviour

{

	public int TrackNumber;

	public List<Transform> TrackObjs = new List<Transform> (); 

	public List<GameObject> PathObjs = new List<GameObject> (); 



	public float PathHeight = 2f;

	GameObject PrefabPath;

	GameObject ObjPath;

	public bool RefreshPath;

	public GameObject goParent;

	public Construct_Track CT;



	void Start ()

	{

		// Turned off at once, so a path is built only when the component is enabled again by hand.
		this.enabled = false;

	}



	void ClearPath ()

	{

		if (PathObjs.Count > 0)

		{

			foreach (GameObject g in PathObjs)

			{

				// The immediate form is needed because the deferred Destroy cannot be used in edit
				// mode.
				DestroyImmediate (g);

			}

			PathObjs.Clear ();

		}

	}





	void Update ()

	{

		print ("Path Generated");

		GeneratePathNow ();

	}



	public void GeneratePathNow ()

	{

		PrefabPath = Camera.main.GetComponent<Construct_Track> ().PathParentPrefab;

		ObjPath = Camera.main.GetComponent<Construct_Track> ().PathObjPrefab;

		ClearPath ();

		// TrackObjs must hold at least one entry. The parent starts 1.5 above the first piece.
		goParent = Instantiate (PrefabPath, new Vector3 (TrackObjs [0].position.x, TrackObjs [0].position.y + 1.5f, TrackObjs [0].position.z), Quaternion.identity);

		goParent.transform.SetParent (transform);

		goParent.name = "_WalkthroughPath_" + TrackNumber.ToString ();

		PathObjs.Add (goParent);



		for (int i = 0; i < TrackObjs.Count; i++)

		{

			GameObject goPath = Instantiate (ObjPath, TrackObjs [i].position, Quaternion.identity);

			goPath.transform.SetParent (goParent.transform);

			PathObjs.Add (goPath);

			// Names keep three digits up to 99: 7 gives "007" and 12 gives "012", but 100 gives
			// "0100".
			if (i < 10)

			{

				goPath.name = "00" + i.ToString ();

			} 

			else

			{

				goPath.name = "0" + i.ToString ();

			}

		}

		// Raised only after the children are attached, so all of them move with it. With the
		// default PathHeight, the parent ends up 2 higher in its local space.
		goParent.transform.localPosition = new Vector3 (goParent.transform.localPosition.x, goParent.transform.localPosition.y + PathHeight, goParent.transform.localPosition.z);

		this.enabled = false;

	}







}
