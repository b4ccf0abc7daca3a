/*
 * When enabled in edit mode, finds the object named "startposition" and climbs up to three parents
 * to the first one whose name contains "Start". It reparents the marker there and spawns a copy of
 * Piece under it with the stored local position, scale and rotation, then disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AssignStartBlock : MonoBehaviour 
{
	public GameObject Piece;
	public Transform StartObj;
	public Vector3 LocalPos, LocalEuler, LocalScale;
	// Use this for initialization
	void Start () 
	{
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		GameObject g = GameObject.Find ("startposition");
		if (g.transform.parent.name.Contains ("Start"))
		{
			StartObj = g.transform.parent;
		} 
		else if (g.transform.parent.parent.name.Contains ("Start"))
		{
			StartObj = g.transform.parent.parent;
		} 
		else
		{
			// The third ancestor is taken without a name test; the test below decides whether
			// anything is spawned.
			StartObj = g.transform.parent.parent.parent;
		}
		g.transform.SetParent (StartObj);
		if (StartObj && StartObj.name.Contains ("Start"))
		{
			GameObject goPiece = Instantiate (Piece);
			goPiece.name = Piece.name;

			goPiece.transform.SetParent (StartObj);
			// Set after SetParent, so these values are relative to StartObj.
			goPiece.transform.localPosition = LocalPos;
			goPiece.transform.localScale = LocalScale;
			goPiece.transform.localEulerAngles = LocalEuler;

			StartObj = null;
			print ("Done");
		}
		else
		{
			print ("Start Object is not assigned");
		}
		this.enabled = false;
	}
}
