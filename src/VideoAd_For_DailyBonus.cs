/*
 * Shows the Unity Ads "rewardedVideo" placement behind the BlackSpecial overlay, or calls
 * Ad.Show_AdMobRewardedVideo("DailyBonus") when Unity Ads is not ready but
 * Ad.isRewardedVideoRequested is set.
 */
using UnityEngine;

public class VideoAd_For_DailyBonus : MonoBehaviour {

    public DailyRewardManager DRM;
    public GameObject BlackSpecial;

    void Start () {
        // ShowVideoAd needs this overlay lookup done first.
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
                Ad.Show_AdMobRewardedVideo("DailyBonus");
            }
        }
    }

    /// <summary>
    /// The overlay is hidden for every result, but DRM.OnRewardDoubled runs only for
    /// ShowResult.Finished, not for Skipped or Failed.
    /// </summary>
    void OnVideoFinished (UnityEngine.Advertisements.ShowResult result) {
        BlackSpecial.SetActive(false);
        if (result == UnityEngine.Advertisements.ShowResult.Finished) {
            GiveReward_DoubleReward ();
        }
    }

    public void GiveReward_DoubleReward () {
        DRM.OnRewardDoubled ();
    }

}
