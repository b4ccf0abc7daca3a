/*
 * Spawns Env once per run; the static flag blocks repeats.
 */
using UnityEngine;

public class Instantiate_Environment : MonoBehaviour {

	public static bool isLoaded;
	public GameObject Env;
	void Awake ()
	{
		if(isLoaded == false)
		{
			isLoaded = true;
			Instantiate (Env);
		}
	}
 }
