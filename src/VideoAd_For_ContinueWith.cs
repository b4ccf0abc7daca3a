/*
 * Shows the Unity Ads "rewardedVideo" placement behind the BlackSpecial overlay and, when it is
 * watched to the end, spawns the BestRecord effect at ParticlePos and calls
 * UM.Continue_From_Level_Fail. Without a ready Unity ad it calls Ad.Show_AdMobRewardedVideo with
 * "Continue_After_Fail".
 */
using UnityEngine;

public class VideoAd_For_ContinueWith : MonoBehaviour {

    public UI_Manager UM;
    public GameObject BlackSpecial;
    public Transform ParticlePos;

    void Start () {
        // The overlay comes from Loading_Manager here, replacing any inspector value.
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
                Ad.Show_AdMobRewardedVideo("Continue_After_Fail");
            }
        }
    }

    void OnVideoFinished (UnityEngine.Advertisements.ShowResult result) {
        BlackSpecial.SetActive(false);
        // Skipped or failed results only hide the overlay.
        if (result == UnityEngine.Advertisements.ShowResult.Finished) {
            GiveReward_ContinueWith ();
        }
    }

    public void GiveReward_ContinueWith () {
        GameObject BR = Instantiate (Resources.Load ("BestRecord") as GameObject);
        BR.transform.position = ParticlePos.position;
        UM.Continue_From_Level_Fail ();
    }

}
