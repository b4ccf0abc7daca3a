/*
 * Rewards a fully watched Unity Ads "rewardedVideo" by adding RewardCredits to the "Credits"
 * PlayerPrefs value, spawning a BestRecord effect and calling SC.GetCoinsIncreament; if Unity Ads
 * is not ready, Ad.Show_AdMobRewardedVideo("Credits") is called when Ad.isRewardedVideoRequested
 * is set.
 */
using UnityEngine;

public class VideoAd_For_ExtraCredits : MonoBehaviour {

    public int RewardCredits;
    public GameObject BlackSpecial;
    public Transform ParticlePos;
    public ShowCoins SC;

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
                Ad.Show_AdMobRewardedVideo("Credits");
            }
        }
    }

    void OnVideoFinished (UnityEngine.Advertisements.ShowResult result) {
        BlackSpecial.SetActive(false);
        // Ad.Show_Banner is called for every result, pairing the Ad.Hide_Banner call in
        // ShowVideoAd.
        Ad.Show_Banner();
        if (result == UnityEngine.Advertisements.ShowResult.Finished) {
            GiveReward_ExtraCredits ();
        }
    }

    public void GiveReward_ExtraCredits () {
        // A missing key counts as 0; with 100 stored and RewardCredits 50 the new value is 150,
        // saved at once.
        PlayerPrefs.SetInt ("Credits", PlayerPrefs.GetInt ("Credits", 0) + RewardCredits);
        PlayerPrefs.Save ();
        GameObject BR = Instantiate (Resources.Load ("BestRecord") as GameObject);
        BR.transform.position = ParticlePos.position;
        SC.GetCoinsIncreament();
    }

}
