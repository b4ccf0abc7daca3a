/*
 * Shows a rewarded video and, on a complete Unity Ads view, greys out and disables the CRV button
 * and calls UM.DoubleTheReward, with a BestRecord effect at ParticlePos. Unity Ads is preferred;
 * Ad.Show_AdMobRewardedVideo("DoubleReward") is the fallback when Ad.isRewardedVideoRequested is
 * set.
 */
using UnityEngine;

public class VideoAd_For_DoubleReward : MonoBehaviour {

    public UI_Manager UM;
    public GameObject BlackSpecial;
    public Transform ParticlePos;
    public Check_RewardedVideo CRV;

    void Start () {
        BlackSpecial = FindObjectOfType<Loading_Manager>().BlackVideoAd;
    }

    public void ShowVideoAd () {
        Ad.Hide_Banner();
        if (UnityEngine.Advertisements.Advertisement.IsReady ()) {
            // UM.StartTime is cleared only on the Unity Ads path and is not set back anywhere in
            // this class.
            UM.StartTime = false;
            BlackSpecial.SetActive(true);
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions ();
            options.resultCallback = OnVideoFinished;
            UnityEngine.Advertisements.Advertisement.Show ("rewardedVideo", options);
        } else {
            if(Ad.isRewardedVideoRequested)
            {
                Ad.Show_AdMobRewardedVideo("DoubleReward");
            }
        }
    }

    void OnVideoFinished (UnityEngine.Advertisements.ShowResult result) {
        BlackSpecial.SetActive(false);
        if (result == UnityEngine.Advertisements.ShowResult.Finished) {
            GiveReward_Double ();
        }
    }

    public void GiveReward_Double () {
        // These steps assume CRV also carries ShineScript and CanvasGroup components on the same
        // GameObject.
        CRV.GetComponent<ShineScript>().StopShining();
        CRV.GetComponent<ShineScript>().ImShine.gameObject.SetActive(false);
        CRV.enabled = false;
        CRV.GetComponent<CanvasGroup>().interactable = false;
        CRV.GetComponent<CanvasGroup>().alpha = 0.4f;
        GameObject BR = Instantiate (Resources.Load ("BestRecord") as GameObject);
        BR.transform.position = ParticlePos.position;
        UM.DoubleTheReward ();
    }

}
