/*
 * Toggles a debug object with a three-finger touch or by releasing Backspace. After a two-second
 * delay, a text is refreshed every half second with the Unity Ads placement state.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class TimeTrial_Test
    : MonoBehaviour
{
    public bool IsChecked;
    public GameObject Obj;
    public Text T;

    void Start()
    {
        Obj.SetActive(false);
        Input.multiTouchEnabled = true;

        InvokeRepeating("UpdateDetails", 2, 0.5f);
    }

    void Update()
    {
        if (Input.touchCount == 3 || Input.GetKeyUp(KeyCode.Backspace))
        {
            // IsChecked makes a held gesture toggle only once, and it resets on the first frame
            // where neither condition holds.
            if (!IsChecked)
            {
                IsChecked = true;
                SwitchObj();
            }
        } else
        {
            IsChecked = false;
        }
    }

    void SwitchObj()
    {
        Obj.SetActive(!Obj.activeSelf);
    }

    void UpdateDetails()
    {
        T.text = "Unity Ad Status : " + Advertisement.GetPlacementState().ToString();
    }
}
