// Stand-in for the GoogleMobileAd plugin (AdMob interstitials, rewarded videos, banners): requests fill unless Fill is false; events are raised synchronously.
using System;

public static class GoogleMobileAd
{
	public static bool Fill = true;

	public static event Action OnInterstitialLoaded;
	public static event Action OnInterstitialOpened;
	public static event Action OnInterstitialClosed;
	public static event Action OnRewardedVideoLoaded;
	public static event Action OnRewardedVideoAdClosed;
	public static event Action<int> OnRewardedVideoAdFailedToLoad;
	public static event Action<string, int> OnRewarded;

	static bool interstitialLoaded, rewardedLoaded;

	static void Print(string what) { Console.WriteLine("ads: admob " + what); }

	public static void Init() { Print("init"); }

	public static void LoadInterstitialAd()
	{
		Print("load interstitial -> " + (Fill ? "loaded" : "no fill"));
		interstitialLoaded = Fill;
		if (Fill) OnInterstitialLoaded?.Invoke();
	}

	/// <summary>
	/// Here no ad is displayed, so opened and closed fire one after the other within this call
	/// instead of waiting for the player.
	/// </summary>
	public static void ShowInterstitialAd()
	{
		Print("show interstitial" + (interstitialLoaded ? "" : " -> none loaded"));
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		OnInterstitialOpened?.Invoke();
		OnInterstitialClosed?.Invoke();
	}

	public static void LoadRewardedVideo()
	{
		Print("load rewarded video -> " + (Fill ? "loaded" : "no fill"));
		rewardedLoaded = Fill;
		// 3 is AdMob's ERROR_CODE_NO_FILL.
		if (Fill) OnRewardedVideoLoaded?.Invoke(); else OnRewardedVideoAdFailedToLoad?.Invoke(3);
	}

	/// <summary>
	/// Here the reward is always one of "coins", not the amount configured for the ad unit.
	/// </summary>
	public static void ShowRewardedVideo()
	{
		Print("show rewarded video" + (rewardedLoaded ? " -> rewarded coins 1" : " -> none loaded"));
		if (!rewardedLoaded) return;
		rewardedLoaded = false;
		OnRewarded?.Invoke("coins", 1);
		OnRewardedVideoAdClosed?.Invoke();
	}

	public static GoogleMobileAdBanner CreateAdBanner()
	{
		Print("create banner -> " + (Fill ? "loaded" : "no fill"));
		return new GoogleMobileAdBanner(Fill);
	}
}

public class GoogleMobileAdBanner
{
	public bool IsLoaded { get; private set; }
	public bool IsOnScreen { get; private set; }

	public GoogleMobileAdBanner(bool loaded) { IsLoaded = loaded; }

	public void Show()
	{
		Console.WriteLine("ads: admob show banner" + (IsLoaded ? "" : " -> not loaded"));
		if (IsLoaded) IsOnScreen = true;
	}

	public void Hide()
	{
		Console.WriteLine("ads: admob hide banner");
		IsOnScreen = false;
	}
}
