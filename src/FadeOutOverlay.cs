/*
 * Fades an image toward ColTrance after DisableNow is called. After 3.5 seconds it deactivates the
 * object and restores the colour captured in Start, so the image shows its original colour if
 * enabled again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOutOverlay : MonoBehaviour
{
    public Image Im;
    public Color ColTrance;
    public float Speed;
    public bool IsOver;

    Color DefaultCol;

    // Use this for initialization
    void Start()
    {
        DefaultCol = Im.color;
        IsOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsOver)
        {
            // Lerping from the current colour eases out, slowing as it nears the target.
            Im.color = Color.Lerp(Im.color, ColTrance, Speed * Time.deltaTime);
        }
    }

    //-----------

    public void DisableNow()
    {
        IsOver = true;
        Invoke("DisableIt", 3.5f);
    }

    void DisableIt()
    {
        IsOver = false;
        Im.color = DefaultCol;
        gameObject.SetActive(false);
    }
}
