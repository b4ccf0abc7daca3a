/*
 * Scrolls the renderer's main texture sideways by Speed × 0.1 per second, jumping back to 0 once
 * the offset passes 1.
 */
using UnityEngine;

public class TilingAnimation : MonoBehaviour {

    public float Speed;
    public float CurrentOffset;

	// Update is called once per frame
	void Update ()
    {
        if (CurrentOffset > 1f)
        {
            CurrentOffset = 0;
        }
        CurrentOffset += Speed * 0.1f * Time.deltaTime;
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(CurrentOffset, 0f);

    }
}
