using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Called in Start, so the object survives scene loads only after its own Start has run.
		DontDestroyOnLoad(gameObject);
	}

}
