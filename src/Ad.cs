/*
 * Drives AdMob through the GoogleMobileAd wrapper. On startup it delays SDK initialisation, or
 * skips it when the no-ads purchase flag is set, and then spaces out the first interstitial and
 * banner requests by the delays held in InitDelays. Static flags record what has been requested,
 * loaded or shown, and the static show methods read them. Plugin callbacks update those flags and
 * request the next ad after each close. A finished rewarded video is paid out by routing the
 * stored RewardType string to the matching reward component in the scene.
 */
using UnityEngine;

public class Ad : MonoBehaviour {

	/// <summary>
	/// Stops rewarded requests from overlapping; load failure, close and completion each clear it
	/// so the next request can go out.
	/// </summary>
	static public bool isRewardedVideoRequested;
	static public bool isInterstitialLoaded;
    static public bool isAdmobRewardedLoaded;
    static public bool isBannerLoaded;
    /// <summary>
    /// Set by Show_AdMobRewardedVideo and read when the reward callback fires, so it decides which
    /// reward component is paid.
    /// </summary>
    static public string RewardType;
    /// <summary>
    /// Filled in Awake from a Loading_Manager on the same GameObject; the static interstitial
    /// methods use it for the black screen, so an Ad instance must have woken before they run.
    /// </summary>
    static public Loading_Manager LM = null;
    /// <summary>
    /// Set after the first failed rewarded load and never cleared in this class, so the automatic
    /// retry happens at most once while the app runs.
    /// </summary>
    static bool FailTry;

    void Awake() {
        LM = GetComponent<Loading_Manager>();
    }

    // Use this for initialization
    void Start () {
        // A missing key reads as 0, which means ads are still wanted.
        if(PlayerPrefs.GetInt("Purchase_No_Ads", 0) == 0) {
            Invoke("InitNow", InitDelays.AdMob_Delay);
        } else {
            LogManager.AddLog("Remove Ads Purchased. Will not initialize AdMob");
        }

        // Handlers are attached on both branches, so the callbacks are wired even when
        // initialisation is skipped.
        GoogleMobileAd.OnInterstitialLoaded += OnInterstisialsLoaded;
        GoogleMobileAd.OnInterstitialOpened += OnInterstisialsOpen;
        GoogleMobileAd.OnInterstitialClosed += OnInterstisialsClosed;

        GoogleMobileAd.OnRewardedVideoLoaded += OnRewardedVideoLoaded;
        GoogleMobileAd.OnRewardedVideoAdClosed += OnRewardedVideoAdClosed;
        GoogleMobileAd.OnRewardedVideoAdFailedToLoad += OnRewardedVideoAdFailedToLoad;
        GoogleMobileAd.OnRewarded += OnRewardedVideoAdCompleted;
    }

    public void InitNow() {
        LogManager.AddLog("Initializing AdMob");
        GoogleMobileAd.Init();
        // After Init, each request waits for its own delay; if InitDelays has not copied its
        // values in, those statics are 0.
        Invoke("RequestInterstitial", InitDelays.InterstitialAd_Delay);
        Invoke("RequestBanner_Now", InitDelays.BannerAd_Delay);
    }

    static public void RequestRewardBasedVideo() {
        // Example: two calls in a row send one load, and the second call is ignored until a
        // callback clears isRewardedVideoRequested.
        if(isRewardedVideoRequested == false) {
            LogManager.AddLog("Requesting AdMob Rewarded Video");
            isAdmobRewardedLoaded = false;
            isRewardedVideoRequested = true;
            GoogleMobileAd.LoadRewardedVideo();
        }
    }

    void OnRewardedVideoAdFailedToLoad(int Arg) {
        isRewardedVideoRequested = false;
        isAdmobRewardedLoaded = false;
        LogManager.AddLog("AdMob Rewarded Video failed to load" );
        if (!FailTry) {
            FailTry = true;
            RequestRewardBasedVideo();
        }
    }

    void OnRewardedVideoLoaded() {
        LogManager.AddLog("AdMob Rewarded Video Loaded");
        isAdmobRewardedLoaded = true;
    }

    void OnRewardedVideoAdClosed() {
        isRewardedVideoRequested = false;
        RequestRewardBasedVideo();
    }

    void OnRewardedVideoAdCompleted(string S, int Args) {
        LogManager.AddLog("AdMob Rewarded Video Completed. Reward will be given");
        // Clearing the flag first lets the call below actually send a fresh load request.
        isRewardedVideoRequested = false;
        RequestRewardBasedVideo();

        // RewardType must match one of these literals exactly, and any other value gives no
        // reward. Each branch expects an object of that component type to be in the scene when the
        // callback arrives.
        if (RewardType == "Shots") {
            FindObjectOfType<VideoAd_For_ExtraShots>().GiveReward_ExtraShots();
        } else if (RewardType == "Credits") {
            FindObjectOfType<VideoAd_For_ExtraCredits>().GiveReward_ExtraCredits();
        } else if (RewardType == "DailyBonus") {
            FindObjectOfType<VideoAd_For_DailyBonus>().GiveReward_DoubleReward();
        } else if (RewardType == "Continue_After_Fail") {
            FindObjectOfType<VideoAd_For_ContinueWith>().GiveReward_ContinueWith();
        } else if (RewardType == "ExtraTime") {
            FindObjectOfType<VideoAd_For_ExtraTime>().GiveReward_ExtraTime();
        } else if (RewardType == "DoubleReward") {
            FindObjectOfType<VideoAd_For_DoubleReward>().GiveReward_Double();
        } else if (RewardType == "Continue_With_45_Seconds") {
            FindObjectOfType<VideoAd_For_ContinueWith_Time>().GiveReward_ContinueWith();
        }
    }

    /// <summary>
    /// Does not check isAdmobRewardedLoaded itself; it marks the video as used and stores the
    /// reward kind for OnRewardedVideoAdCompleted.
    /// </summary>
    static public void Show_AdMobRewardedVideo(string Reward_Type) {
        LogManager.AddLog("Showing AdMob Rewarded Video");
        isAdmobRewardedLoaded = false;
        RewardType = Reward_Type;
        GoogleMobileAd.ShowRewardedVideo();
    }

    void OnInterstisialsLoaded() {
        LogManager.AddLog("Interstitial Ad Loaded");
        isInterstitialLoaded = true;
    }

    void OnInterstisialsClosed() {
        LogManager.AddLog("Interstitial Ad Closed");
        // UI_Manager is told the ad finished here, the same call ShowInterstitial_Ad makes on its
        // two paths that show nothing.
        FindObjectOfType<UI_Manager>().OnAdClosed();
        RequestInterstitial();

        
    }

    void OnInterstisialsOpen() {
        LM.Black_Screen.SetActive(true);
    }

    static void HideBlackScreen() {
        LM.HideBlackScreen();
    }

    void RequestInterstitial() {
        LogManager.AddLog("Requesting Interstitial");
        GoogleMobileAd.LoadInterstitialAd();
    }

    /// <summary>
    /// Each path either shows the ad, whose close event later calls OnAdClosed, or calls OnAdClosed
    /// at once, so the UI gets its continuation call whether or not an ad appears.
    /// </summary>
    static public void ShowInterstitial_Ad() {
        if (PlayerPrefs.GetInt("Purchase_No_Ads", 0) == 0) {
            if (isInterstitialLoaded) {
                LM.Black_Screen.SetActive(true);
                LogManager.AddLog("Showing Interstitial");
                // Cleared before showing, so a second call while this ad is up takes the
                // not-loaded branch; OnInterstisialsLoaded sets it again after the next request.
                isInterstitialLoaded = false;
                GoogleMobileAd.ShowInterstitialAd();
            } else {
                LogManager.AddLog("Interstitial Ad Still not loaded");
                FindObjectOfType<UI_Manager>().OnAdClosed();
            }
        } else {
            LogManager.AddLog("Interstitial Ad will not be shown. Remove Ads Purchased");
            FindObjectOfType<UI_Manager>().OnAdClosed();
        }
    }

    public void RequestBanner_Now() {
        if(PlayerPrefs.GetInt("Purchase_No_Ads", 0) == 0) {
            LogManager.AddLog("Requesting Banner");
            banner = GoogleMobileAd.CreateAdBanner();
        }
    }

    static public bool isBannerShowing;

    /// <summary>
    /// Stays null until RequestBanner_Now runs and creates it, which it skips when the no-ads flag
    /// is set.
    /// </summary>
    static public GoogleMobileAdBanner banner;
    static public void Show_Banner() {
        // Nothing shows before the banner has loaded, nor after the no-ads purchase.
        if(PlayerPrefs.GetInt("Purchase_No_Ads", 0) == 0 && banner != null && banner.IsLoaded) {
            banner.Show();
            isBannerShowing = true;
        }
    }

    static public void Hide_Banner() {
        if(banner != null) {
            banner.Hide();
        }
        // Cleared even when no banner exists, so the flag is false after any hide.
        isBannerShowing = false;
    }
}
