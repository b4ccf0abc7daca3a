/*
 * Only holds a Text reference and ad-status fields for the inspector; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Testing_Log : MonoBehaviour {

    public Text T_Log;
    public bool isUnityAdAvailable;
    public bool isAdMobAdAvailable;
    public bool isAdMobRequested;
    public string UnityAdStatus;

    void Start()
    {
       
    }

    void Update()
    {
        
    }


}
