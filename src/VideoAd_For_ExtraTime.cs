/*
 * Clears UM.StartTime while a Unity Ads "rewardedVideo" plays; a Finished result adds 45 to
 * UM.T_Remaining, sets StartTime back to true, clears UM.isAskedForTime, spawns a BestRecord
 * effect and logs an analytics event. Otherwise Ad.Show_AdMobRewardedVideo("ExtraTime") is called
 * if Ad.isRewardedVideoRequested is set.
 */
using UnityEngine;

public class VideoAd_For_ExtraTime : MonoBehaviour {

    public UI_Manager UM;
    public GameObject BlackSpecial;
    public Transform ParticlePos;

    void Start () {
        BlackSpecial = FindObjectOfType<Loading_Manager>().BlackVideoAd;
    }

    public void ShowVideoAd () {
        Ad.Hide_Banner();
        if (UnityEngine.Advertisements.Advertisement.IsReady ()) {
            UM.StartTime = false;
            BlackSpecial.SetActive(true);
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions ();
            options.resultCallback = OnVideoFinished;
            UnityEngine.Advertisements.Advertisement.Show ("rewardedVideo", options);
        } else {
            if(Ad.isRewardedVideoRequested)
            {
                Ad.Show_AdMobRewardedVideo("ExtraTime");
            }
        }
    }

    /// <summary>
    /// On Skipped or Failed, StartTime stays false, since only the Finished branch restores it.
    /// </summary>
    void OnVideoFinished (UnityEngine.Advertisements.ShowResult result) {
        BlackSpecial.SetActive(false);
        if (result == UnityEngine.Advertisements.ShowResult.Finished) {
            GiveReward_ExtraTime ();
        }
    }

    public void GiveReward_ExtraTime () {
        UM.T_Remaining += 45;
        UM.StartTime = true;
        UM.isAskedForTime = false;
        GameObject BR = Instantiate (Resources.Load ("BestRecord") as GameObject);
        BR.transform.position = ParticlePos.position;
        // The level comes from whichever UI_Manager FindObjectOfType returns, not from UM; level 7
        // logs "Level_7".
        AnalyticsManager.LogEvent_GA ("RewardedVideo", "Extra_45_Seconds", "Level_" + FindObjectOfType<UI_Manager> ().Selected_Level.ToString ());

    }

}
