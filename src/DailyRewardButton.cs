/*
 * Represents one day's slot in the daily reward popup. It switches the slot's look between three
 * states, using colours and sprites held by DailyRewardManager. Collected shows the tick and hides
 * the reward text and coin. Current is unlocked and uses the active colours. Upcoming shows the
 * lock and uses the inactive colours. DailyRewardManager fills DayValue and RewardValue and
 * chooses the state for each slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardButton : MonoBehaviour 
{
	public int DayValue;
	public int RewardValue;
	public Text TReward;
	public DailyRewardManager DRM;
	public Text TCollected;
	public Image ImCollectedBG, Coin, MainImage;
	public GameObject RightMark;
	public Text T_Day;
	public GameObject Lock;
	public bool is5thDay;
	/// <summary>
	/// Only this state hides the coin; the other two set its sprite but do not show it again.
	/// </summary>
	public void CollectedReward()
	{
		TCollected.text = "COLLECTED";
		Lock.SetActive (false);
		RightMark.SetActive(true);
		TReward.text = "";
		ImCollectedBG.color = DRM.ColTBGInActive;
		MainImage.sprite = DRM.SActive;
		Coin.gameObject.SetActive (false);

	}
	public void CurrentReward()
	{
		TCollected.text = "UNLOCKED";
		Lock.SetActive (false);
		RightMark.SetActive(false);
		TReward.color = DRM.ColTextActive;
		ImCollectedBG.color = DRM.ColTBGCurrent;
		MainImage.sprite = DRM.SActive;
		Coin.sprite = DRM.SCoinActive;
	}
	public void NextReward()
	{
		TCollected.text = "";
		Lock.SetActive (true);
		RightMark.SetActive(false);
		TReward.color = DRM.ColTextInactive;
		ImCollectedBG.color = DRM.ColTBGInActive;
		MainImage.sprite = DRM.SInActive;
		Coin.sprite = DRM.SCoinInActive;
	}
}
