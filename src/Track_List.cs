/*
 * Holds the prefabs Construct_Track draws from: middle and end pieces chosen at random, the start
 * piece, and an empty parent object.
 */
using System.Collections.Generic;

using UnityEngine;



public class Track_List : MonoBehaviour 

{



	public List<GameObject> Track_Objs;

	public List<GameObject> End_Objss;

	public GameObject Start_Obj;
	public GameObject EmptyObject;



}
