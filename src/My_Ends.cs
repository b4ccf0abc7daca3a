/*
 * Lists the connection points of a track piece; Construct_Track attaches the next piece at the
 * first entry.
 */
using System.Collections.Generic;

using UnityEngine;



public class My_Ends : MonoBehaviour 

{



	public List<Transform> Ends;

}
