using UnityEngine;

public class BringPanelInFront : MonoBehaviour
{
    public Transform Obj;
    public Transform Target;

	// Use this for initialization
	void Awake ()
    {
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
