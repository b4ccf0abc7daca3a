/*
 * Runs the daily login reward. Start sets up the buttons for the current block of days from the
 * stored count of collected rewards. It then either shows an update prompt or compares today's
 * date with the date of the last collection to decide whether to open the reward popup. Collecting
 * raises the count, stores today's date, adds coins (twice the amount on the doubled path) and may
 * add a laser. All lasting state is kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DailyRewardManager : MonoBehaviour 
{
	public int TodayDay;
	public int TodayMonth;
	public int TodayYear;
	public int RewardDay;
	public int RewardMonth;
	public int RewardYear;
	public int CollectedRewards;
	public GameObject DailyRewardPoup;
	public List<DailyRewardButton> RewardButtons;
	public int RewardToGive;
	public bool isDoubled;
	public GameObject PoupupRewardDoubled;
	public static bool isRequested;
	public GameObject UpdatePopup;
	public Color ColTextActive, ColTextInactive, ColTBGActive, ColTBGInActive, ColTBGCurrent;
	public Sprite SCoinActive, SCoinInActive, SActive, SInActive;
	int RewardCollectDay;
	public Transform ParticlePos;
	public ShowCoins SC;
	public bool isLaserReward;
	void Start ()
	{
		DailyRewardPoup.SetActive (false);
		PoupupRewardDoubled.SetActive (false);
		TodayDay = DateTime.Today.Day;
		TodayMonth = DateTime.Today.Month;
		TodayYear = DateTime.Today.Year;
		// The defaults for a first launch make CompareDates treat today as later, so the popup
		// opens.
		RewardDay = PlayerPrefs.GetInt ("RewardDay", 1);
		RewardMonth = PlayerPrefs.GetInt ("RewardMonth", 1);
		RewardYear = PlayerPrefs.GetInt ("RewardYear", 2017);
		CollectedRewards = PlayerPrefs.GetInt ("CollectedRewards", 0);
		// Integer division rounds down to a block of five. With 7 collected, 7/5*5+1 = 6, so the
		// buttons show days 6, 7 and onward.
		int value = CollectedRewards/5 * 5 + 1; 
		for (int i = 0; i < RewardButtons.Count; i++)
		{
			RewardButtons [i].DayValue = value + i;
			RewardButtons [i].T_Day.text = "DAY " + RewardButtons [i].DayValue.ToString ();
			
			// Days 1 to 4 have fixed rewards. A button flagged is5thDay gets 100 only when its day
			// is past 4; every other later day gets 400.
			if (RewardButtons [i].DayValue <= 4)
			{
				if (RewardButtons [i].DayValue == 1)
				{
					RewardButtons [i].RewardValue = 50;
					RewardButtons [i].TReward.text = "50";
				}
				else if (RewardButtons [i].DayValue == 2)
				{
					RewardButtons [i].RewardValue = 100;
					RewardButtons [i].TReward.text = "100";
				}
				else if (RewardButtons [i].DayValue == 3)
				{
					RewardButtons [i].RewardValue = 200;
					RewardButtons [i].TReward.text = "200";
				}
				else if (RewardButtons [i].DayValue == 4)
				{
					RewardButtons [i].RewardValue = 300;
					RewardButtons [i].TReward.text = "300";
				}
			}
			else if (RewardButtons [i].is5thDay)
			{
				RewardButtons [i].RewardValue = 100;
				RewardButtons [i].TReward.text = "100";
			}
			else
			{
				RewardButtons [i].RewardValue = 400;
				RewardButtons [i].TReward.text = "400";
			}
		}
		
		// A stored version below the current one shows the update prompt, and the reward check
		// waits for its OK; the stored value 0 means a first install.
		if (PlayerPrefs.GetFloat ("CurrentVersion", 0) < Version_Number () && PlayerPrefs.GetFloat ("CurrentVersion", 0) != 0)
		{
			UpdatePopup.SetActive (true);
		} 
		else
		{
			PlayerPrefs.SetFloat ("CurrentVersion", Version_Number ());
			PlayerPrefs.Save ();
			UpdatePopup.SetActive (false);
			CompareDates ();
		}
	}

	void Update ()
	{
		// Pressing Space runs the whole setup and date check again.
		if (Input.GetKeyUp (KeyCode.Space))
		{
			Start ();
		}
	}

	public void OnUpdaetPopup_OK ()
	{
		UpdatePopup.SetActive (false);
		PlayerPrefs.SetFloat ("CurrentVersion", Version_Number ());
		PlayerPrefs.Save ();
		CompareDates ();
	}

	/// <summary>
	/// The app version as a number from its first two parts, read the same in every locale:
	/// "1.2.3" gives 1.2.
	/// </summary>
	static float Version_Number ()
	{
		string[] parts = Application.version.Split ('.');
		return float.Parse (parts [0] + "." + (parts.Length > 1 ? parts [1] : "0"), System.Globalization.CultureInfo.InvariantCulture);
	}
	void CompareDates ()
	{
		// Each date field is compared on its own, in order. For example, a collection on day 31 of
		// month 1 and today being day 1 of month 2 fails the year test but passes the month test,
		// so the popup opens.
		if (TodayYear > RewardYear)
		{
			ShowDailyRewardPopup ();
		} 
		else if (TodayMonth > RewardMonth)
		{
			ShowDailyRewardPopup ();
		} 
		else if (TodayDay > RewardDay)
		{
			ShowDailyRewardPopup ();
		} 
		else
		{
			BannerAfterDoubleReward ();
		}
	}
	void ShowDailyRewardPopup ()
	{
		for (int i = 0; i < RewardButtons.Count; i++)
		{
			// With 7 collected, days 6 and 7 show as collected, day 8 as current, and later days
			// as upcoming.
			if (RewardButtons [i].DayValue <= CollectedRewards)
			{
				RewardButtons [i].CollectedReward ();
			}
			else if (RewardButtons [i].DayValue == (CollectedRewards + 1)) 
			{
				RewardButtons [i].CurrentReward ();
				RewardToGive = RewardButtons [i].RewardValue;
				RewardCollectDay = RewardButtons [i].DayValue;
				if (RewardButtons [i].is5thDay)
				{
					// This flag is read by CollectDailyReward to add one laser.
					isLaserReward = true;
				}
				//Show Current Day
			}
			else if (RewardButtons [i].DayValue > (CollectedRewards + 1)) 
			{
				RewardButtons [i].NextReward ();
				//Show Next Day
			} 
		}
		DailyRewardPoup.SetActive (true);
	}
	
	public void CollectDailyReward (bool FromDoubled)
	{
		SC.GetCoinsIncreament ();
		CollectedRewards++;
		// These writes are flushed by the Save in either branch below.
		PlayerPrefs.SetInt ("CollectedRewards", CollectedRewards);
		
		PlayerPrefs.SetInt ("RewardDay", TodayDay);
		PlayerPrefs.SetInt ("RewardMonth", TodayMonth);
		PlayerPrefs.SetInt ("RewardYear", TodayYear);
		if (CollectedRewards >= 5)
		{
			AnalyticsManager.LogEvent_GA ("DailyRewards_FivePlus", "RewardDay", CollectedRewards);
		}
		DailyRewardPoup.SetActive (false);
		if (!FromDoubled)
		{
			AnalyticsManager.LogEvent_GA ("DailyReward", "Collected", RewardCollectDay);
		}
		if (isLaserReward)
		{
			int TL = PlayerPrefs.GetInt ("TotalLasers", 0);
			TL++;
			PlayerPrefs.SetInt ("TotalLasers", TL);
			PlayerPrefs.Save ();

		}
		// OnRewardDoubled sets isDoubled before calling here, so a 200 reward adds 400 credits.
		// Only the single path shows the banner here.
		if (isDoubled)
		{
			PlayerPrefs.SetInt ("Credits", PlayerPrefs.GetInt ("Credits", 0) + RewardToGive * 2);
			PlayerPrefs.Save ();
		}
		else
		{
			PlayerPrefs.SetInt ("Credits", PlayerPrefs.GetInt ("Credits", 0) + RewardToGive);
			PlayerPrefs.Save ();
			BannerAfterDoubleReward ();
		}

		// Spawns the "BestRecord" prefab from Resources at ParticlePos as a visual effect.
		GameObject g = Instantiate (Resources.Load ("BestRecord") as GameObject);
		g.transform.position = ParticlePos.position;
	}
	public void OnRewardDoubled ()
	{
		isDoubled = true;
		CollectDailyReward (true);
		AnalyticsManager.LogEvent_GA ("DailyReward", "Doubled", RewardCollectDay);
		AnalyticsManager.LogEvent_GA ("RewardedVideo", "DailyReward", "RewardDoubled");
	}
	public void BannerAfterDoubleReward ()
	{
		// The banner is shown only while the Purchase_No_Ads flag is 0 or missing.
		if (PlayerPrefs.GetInt ("Purchase_No_Ads", 0) == 0)
		{
			Ad.Show_Banner ();
		}
	}
}
