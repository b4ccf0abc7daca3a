/*
 * Shows the Unity Ads "rewardedVideo" placement with the BlackSpecial overlay up; a Finished
 * result spawns the BestRecord effect at ParticlePos and adds three shots to UM.Shots_Left. When
 * Unity Ads is not ready, Ad.Show_AdMobRewardedVideo("Shots") is called if
 * Ad.isRewardedVideoRequested is set.
 */
using UnityEngine;

public class VideoAd_For_ExtraShots : MonoBehaviour {

    public UI_Manager UM;
    public GameObject Popup;
    public GameObject BlackSpecial;
    public Transform ParticlePos;

    void Start () {
        BlackSpecial = FindObjectOfType<Loading_Manager>().BlackVideoAd;
    }

    public void ShowVideoAd () {
        Ad.Hide_Banner();
        if (UnityEngine.Advertisements.Advertisement.IsReady ()) {
            BlackSpecial.SetActive(true);
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions ();
            options.resultCallback = OnVideoFinished;
            UnityEngine.Advertisements.Advertisement.Show ("rewardedVideo", options);
        } else {
            if(Ad.isRewardedVideoRequested)
            {
                Ad.Show_AdMobRewardedVideo("Shots");
            }
        }
    }

    void OnVideoFinished (UnityEngine.Advertisements.ShowResult result) {
        // The overlay is hidden whatever the result; Skipped and Failed give no shots.
        BlackSpecial.SetActive(false);
        if (result == UnityEngine.Advertisements.ShowResult.Finished) {
            GiveReward_ExtraShots ();
        }
    }

    public void GiveReward_ExtraShots () {
        GameObject BR = Instantiate (Resources.Load ("BestRecord") as GameObject);
        BR.transform.position = ParticlePos.position;
        // Example: 2 shots left becomes 5.
        UM.Shots_Left += 3;
    }

}
