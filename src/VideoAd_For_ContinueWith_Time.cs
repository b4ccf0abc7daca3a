/*
 * Offers a rewarded video whose full viewing spawns the BestRecord effect at ParticlePos and calls
 * UM.Continue_From_Level_Fail_Time; the Unity Ads "rewardedVideo" placement is used when ready,
 * with BlackSpecial covering the screen meanwhile.
 */
using UnityEngine;

public class VideoAd_For_ContinueWith_Time : MonoBehaviour {

    public UI_Manager UM;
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
            // With no ready Unity ad, Ad.Show_AdMobRewardedVideo gets "Continue_With_45_Seconds"
            // only if Ad.isRewardedVideoRequested is set; otherwise nothing happens beyond the
            // Ad.Hide_Banner call.
            if(Ad.isRewardedVideoRequested)
            {
                Ad.Show_AdMobRewardedVideo("Continue_With_45_Seconds");
            }
        }
    }

    void OnVideoFinished (UnityEngine.Advertisements.ShowResult result) {
        BlackSpecial.SetActive(false);
        if (result == UnityEngine.Advertisements.ShowResult.Finished) {
            GiveReward_ContinueWith ();
        }
    }

    public void GiveReward_ContinueWith () {
        GameObject BR = Instantiate (Resources.Load ("BestRecord") as GameObject);
        BR.transform.position = ParticlePos.position;
        UM.Continue_From_Level_Fail_Time ();
    }

}
