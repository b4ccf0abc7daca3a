/*
 * Keeps a button faded and non-interactive until a rewarded video is ready from either Unity Ads
 * or the Ad flag, polling every frame. Once a video is ready, it restores full opacity and starts
 * the ShineScript shining if one is attached.
 */
using UnityEngine;

public class Check_RewardedVideo : MonoBehaviour {

	CanvasGroup CG;
	ShineScript SS;
	bool isLogged;

	void Start ()
	{
		if (GetComponent <CanvasGroup> ())
		{
			CG = GetComponent <CanvasGroup> ();
		}
		if (GetComponent <ShineScript> ())
		{
			SS = GetComponent <ShineScript> ();
		}
		MakeItDisable ();
		CheckForVideoAd ();
	}

	void Update ()
	{
		CheckForVideoAd ();
	}

	void CheckForVideoAd ()
	{
		if (UnityEngine.Advertisements.Advertisement.IsReady ())
		{
			MakeItEnable ();
		}
		else if (Ad.isAdmobRewardedLoaded)
		{
			MakeItEnable ();
		}
		else
		{
			MakeItDisable ();
		}
	}

	void MakeItEnable ()
	{
		CG.interactable = true;
		CG.alpha = 1f;
		if (SS)
		{
			if (!SS.IsShining)
			{
				SS.StartShining ();
			}
		}
	}

	void MakeItDisable ()
	{
		CG.interactable = false;
		CG.alpha = 0.3f;
		if (SS)
		{
			SS.StopShining ();
		}
	}

}
