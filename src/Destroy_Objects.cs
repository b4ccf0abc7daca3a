/*
 * Collects active BoxColliders in the scene, one every 0.02 seconds. Each one found is stored and
 * its object deactivated, so the next FindObjectOfType search moves on to another. Update destroys
 * the stored colliders one per frame for as long as the component stays enabled. The component
 * disables itself once a search finds none.
 */
using System.Collections.Generic;

using UnityEngine;



public class Destroy_Objects : MonoBehaviour

{

	public string Obj_Name;

	public BoxCollider Obj;

	public List<BoxCollider> Objs = new List<BoxCollider> ();

	public int L;

	void Start ()

	{

		L = 0;

		Destroy_Component ();

	}



	void Update ()

	{

		if (L < Objs.Count)

		{

			// The true argument also allows destroying components that belong to assets.
			DestroyImmediate (Objs [L], true);
			L++;

		} 

		else

		{

			print ("All Components Destroyed");

		}
	}

	void Destroy_Component ()

	{

		Obj = FindObjectOfType<BoxCollider> ();

		if (Obj)

		{

			print ("Component is being added from : " + Obj.name);

			Objs.Add (Obj);

			Obj.gameObject.SetActive (false);

			// Invoke keeps running even after the component is disabled.
			Invoke ("Destroy_Component", 0.02f);

		} 

		else

		{

			CancelInvoke ("Destroy_Component");

			print ("Object not found");

			this.enabled = false;

		}
	}

}
