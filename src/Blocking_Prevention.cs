/*
 * While IsActive, casts rays every frame to find objects between the camera and the ball, and
 * lists them in BlockingProperties.BlockingIDs so BlockingObjects fades them. One ray runs from
 * the main camera along its forward axis and another from this object along its own. Each ray is
 * as long as the camera-to-ball distance. A hit object gets a BlockingObjects component with a new
 * ID the first time it is hit.
 */
using UnityEngine;

public class Blocking_Prevention : MonoBehaviour {

	BlockingObjects BO;
	public bool IsActive;
	BlockingProperties BP;
	public int CurrentID;
	public Transform Ball;
	public float ReducedDistance;

	void Start ()
	{
		BP = Camera.main.GetComponent <BlockingProperties> ();
	}
	
	void Update ()
	{
		if (IsActive)
		{

			RaycastHit[] hits = Physics.RaycastAll(Camera.main.transform.position, Camera.main.transform.forward, Vector3.Distance (Camera.main.transform.position, Ball.transform.position));
			RaycastHit[] hits1 = Physics.RaycastAll(transform.position, transform.forward, Vector3.Distance (Camera.main.transform.position, Ball.transform.position));

			// The ID list is rebuilt from scratch every frame, so objects no longer hit restore
			// their own look on their next Update.
			if (BP.BlockingIDs.Count > 0)
			{
				BP.BlockingIDs.Clear ();
			}
			
			if (hits.Length > 0)
			{
				foreach(RaycastHit hit1 in hits)
	            {
	                if ((hit1.collider.gameObject.tag != "ball" && hit1.collider.gameObject.GetComponent <Renderer> ()) || hit1.collider.gameObject.GetComponent <AssociateObjects> ())
	                {
						BO = hit1.collider.gameObject.GetComponent <BlockingObjects> ();
						if (!BO)
						{
							// IDs come from CurrentID, so the first object gets the starting value
							// set in the inspector and each new one gets the next integer.
							BO = hit1.collider.gameObject.AddComponent <BlockingObjects> ();
							BO.MyID = CurrentID;
							CurrentID += 1;
						}
						BP.BlockingIDs.Add (BO.MyID);
						BO.UnderAttention ();

					}
				}
			}
			
			if (hits1.Length > 0)
			{
				foreach(RaycastHit hit2 in hits1)
	            {
	                if ((hit2.collider.gameObject.tag != "ball" && hit2.collider.gameObject.GetComponent <Renderer> ()) || hit2.collider.gameObject.GetComponent <AssociateObjects> ())
	                {
						BO = hit2.collider.gameObject.GetComponent <BlockingObjects> ();
						if (!BO)
						{
							BO = hit2.collider.gameObject.AddComponent <BlockingObjects> ();
							BO.MyID = CurrentID;
							CurrentID += 1;
						}
						BP.BlockingIDs.Add (BO.MyID);
						BO.UnderAttention ();

					}
				}
			}
			transform.LookAt (Camera.main.transform);
		}
		else
		{
			if (BP.BlockingIDs.Count > 0)
			{
				BP.BlockingIDs.Clear ();
			}
		}
	}
}
