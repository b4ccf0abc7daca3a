/*
 * Fades a full-screen image from opaque to transparent, then asks Loading_Manager to load build
 * index 1. Outside test mode this sequence runs from Start. In test mode two buttons are shown
 * instead, and ContinueFromTester starts the same timed sequence.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoToMainMenu
    : MonoBehaviour
{
    public Image Im;

    public float Speed;
    public float Duration;
    public Color Col_Trans;
    public Color Col_Opeq;

    Color Target_Color;

    public bool Allow;

    public Button B1;
    public Button B2;
    public bool isTestMode;

    //-------------

    void Start()
    {
        if (!isTestMode)
        {
            B1.gameObject.SetActive(false);
            B2.gameObject.SetActive(false);
        }else
        {
            B1.gameObject.SetActive(true);
            B2.gameObject.SetActive(true);
        }

        if (!isTestMode)
        {
            // The fade target switches half a second in, and loading fires after Duration seconds,
            // so if Duration is under 0.5 the load call comes before the fade begins.
            Invoke("Set_Screen_Trans", 0.5f);
            Invoke("Load_Now", Duration);
        }

        Target_Color = Col_Opeq;

        Im.color = Col_Opeq;
    }

    public void ContinueFromTester()
    {
        B1.interactable = false;
        B2.interactable = false;

        Invoke("Set_Screen_Trans", 0.5f);
        Invoke("Load_Now", Duration);
    }

    void Update()
    {
        if (Allow)
        {
            // The fade runs only while Allow is set, and Load_Now clears it.
            Im.color = Color.Lerp(Im.color, Target_Color, Speed * Time.deltaTime);
        }
    }

    void Set_Screen_Opeq()
    {
        Target_Color = Col_Opeq;
    }

    void Set_Screen_Trans()
    {
        Target_Color = Col_Trans;
    }

    void Load_Now()
    {
        Allow = false;
        Im.color = Col_Trans;

       FindObjectOfType<Loading_Manager>().Load_Level(1, 0.1f, false, false);
    }
}
