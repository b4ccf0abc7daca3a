/*
 * Spawns a copy of MusicMan each time this object wakes.
 */
using UnityEngine;

public class InstantiateMusic : MonoBehaviour {

	public GameObject MusicMan;
	void Awake ()
	{
		Instantiate (MusicMan);
	}
}
