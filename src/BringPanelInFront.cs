using UnityEngine;

public class BringPanelInFront : MonoBehaviour
{
    public Transform Obj;
    public Transform Target;

	// Use this for initialization
	void Awake ()
    {
        // Disabled in Awake, yet Unity still calls Start once, so the reparent below runs a single
        // time.
        enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        // Detaching before reparenting moves Obj to the end of Target's children, drawing it in
        // front.
        Obj.SetParent(null);
        Obj.SetParent(Target);
    }
}
