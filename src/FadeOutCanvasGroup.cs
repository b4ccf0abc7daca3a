/*
 * Fades a canvas group to invisible once DisableNow is called. Input is blocked at once, Update
 * lowers the alpha each frame, and the object is deactivated two seconds later.
 */
using UnityEngine;

public class FadeOutCanvasGroup : MonoBehaviour {

    public CanvasGroup CG;

    public float Speed;
    public bool IsOver;

    // Use this for initialization
    void Start()
    {
        IsOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsOver)
        {
            // The fade is linear: with Speed 0.5, an alpha of 1 reaches 0 in two seconds.
            CG.alpha = Mathf.MoveTowards(CG.alpha, 0, Speed * Time.deltaTime);
        }
    }

    //-----------

    public void DisableNow()
    {
        IsOver = true;
        CG.interactable = false;
        GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;

        Invoke("DisableIt", 2);
    }

    void DisableIt()
    {
        gameObject.SetActive(false);
    }
}
