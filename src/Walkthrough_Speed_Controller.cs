/*
 * Derives a base speed from the saved "Selected_Level" and cycles through three multiples of it,
 * passing each to ApplySpeed on this GameObject's Check_Cam_Path and updating TxtSpeed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Walkthrough_Speed_Controller : MonoBehaviour {

    public Text TxtSpeed;
    int Speed_Type;
    float Current_Speed;
    float New_Speed;
    public float Level_Num;

    void Awake () {
        // Level 10 gives 0.1 + 10 × 0.00013 = 0.1013; a missing key counts as level 1, and level 2
        // is fixed at 0.15.
        Level_Num = PlayerPrefs.GetInt ("Selected_Level", 1);
        if (Level_Num != 2) {
            Current_Speed = 0.1f + Level_Num * 0.00013f;
        } else {
            Current_Speed = 0.15f;
        }
    }

    void Start () {
        Speed_Type = 0;
        // After the 0.1 s delay the first call applies the base speed.
        Invoke ("Get_Speed", 0.1f);
    }

    void Get_Speed () {
        Apply_Next_Speed ();
    }

    /// <summary>
    /// Each call moves one step around the cycle: base speed, then ×1.5, then ×0.5, then base
    /// again; Speed_Type records which was applied last.
    /// </summary>
    public void Apply_Next_Speed () {
        if (Speed_Type == 1) {
            Speed_Type = 2;
            Apply_Speed_Double ();
            return;
        }
        if (Speed_Type == 2) {
            Speed_Type = 0;
            Apply_Speed_Half ();
            return;
        }
        Speed_Type = 1;
        Apply_Speed_Normal ();
    }

    void Apply_Speed_Normal () {
        New_Speed = Current_Speed;
        TxtSpeed.text = "Speed : x2";
        GetComponent<Check_Cam_Path> ().ApplySpeed (New_Speed);
    }

    void Apply_Speed_Half () {
        New_Speed = Current_Speed * 0.5f;
        TxtSpeed.text = "Speed : x1";
        GetComponent<Check_Cam_Path> ().ApplySpeed (New_Speed);
    }

    void Apply_Speed_Double () {
        New_Speed = Current_Speed * 1.5f;
        TxtSpeed.text = "Speed : x3";
        GetComponent<Check_Cam_Path> ().ApplySpeed (New_Speed);
    }

}
