using UnityEngine;

public class YAnimator : MonoBehaviour {

    public float passedTime;
    public float yOffset;
    public float speed;
    Vector3 normalPosition;

	// Use this for initialization
	void Start () {
        // The start position is the rest point. The object bobs ±yOffset around it with a period
        // of 2π/speed seconds.
        normalPosition = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        passedTime += Time.deltaTime * speed;

        transform.position = normalPosition + Vector3.up * yOffset * Mathf.Sin(passedTime);
	}
}
