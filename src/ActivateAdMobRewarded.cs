/*
 * Starting CheckAfter seconds after Start, polls the Unity Ads "rewardedVideo" placement and, once
 * it is NotAvailable or NoFill with Ad.isRewardedVideoRequested false, calls
 * Ad.RequestRewardBasedVideo and stops.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ActivateAdMobRewarded : MonoBehaviour {

    public bool StartCheck;
    public float CheckAfter = 8;

    private void Start () {
        StartCheck = false;
        Invoke ("StartChecking", CheckAfter);
    }

    private void Update () {
        if (StartCheck) {
            if (Advertisement.GetPlacementState ("rewardedVideo") == PlacementState.NotAvailable || Advertisement.GetPlacementState ("rewardedVideo") == PlacementState.NoFill) {
                if (!Ad.isRewardedVideoRequested) {
                    Ad.RequestRewardBasedVideo ();
                    StartCheck = false;
                    // Disabling the component stops Update, so the request is made at most once.
                    enabled = false;
                }
            }
        }
    }

    private void StartChecking () {
        StartCheck = true;
    }
}
