using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Lives on the persistent object with Ad. Loads scenes after a delay, keeps the win/lose counters
/// that decide when an ad is due, and shows the skippable video ad.
/// </summary>
public class Loading_Manager : MonoBehaviour {

	public enum Ad_Type {Interstitial, VideoSkipable}
	public Ad_Type AdType;

	public int CurrentTotalPlayWin, CurrentTotalPlayLose;
	public int TargetTotalPlayWin;
	public int TotalPlayWin1, TotalPlayWin2, TotalPlayLose;

	public GameObject Black_Screen, BlackVideoAd;

	int Scene_To_Load = -1;
	float Load_Timer;
	bool Cover_Load;

	void Start ()
	{
		TargetTotalPlayWin = TotalPlayWin1;
		Black_Screen.SetActive (false);
		BlackVideoAd.SetActive (false);
	}

	/// <summary>
	/// Loads Level, or the scene after it when Next is true, after Delay seconds. Black covers the
	/// load with the black screen.
	/// </summary>
	public void Load_Level (int Level, float Delay, bool Next, bool Black)
	{
		Scene_To_Load = Next ? Level + 1 : Level;
		Load_Timer = Delay;
		Cover_Load = Black;
		if (Black)
		{
			Black_Screen.SetActive (true);
		}
	}

	void Update ()
	{
		if (Scene_To_Load >= 0)
		{
			// Unscaled, so a load asked for on a paused screen still happens.
			Load_Timer -= Time.unscaledDeltaTime;
			if (Load_Timer <= 0f)
			{
				int S = Scene_To_Load;
				Scene_To_Load = -1;
				Time.timeScale = 1f;
				SceneManager.LoadScene (S);
				if (Cover_Load)
				{
					Invoke ("HideBlackScreen", 0.5f);
				}
			}
		}
	}

	public void HideBlackScreen ()
	{
		Black_Screen.SetActive (false);
	}

	/// <summary>
	/// Whatever the result, or when no video is ready, UI_Manager.OnAdClosed goes on with the
	/// navigation.
	/// </summary>
	public void Show_Skippable_Video_Ad ()
	{
		if (Advertisement.IsReady ("video"))
		{
			LogManager.AddLog ("Showing Skippable Video Ad");
			BlackVideoAd.SetActive (true);
			ShowOptions options = new ShowOptions ();
			options.resultCallback = OnSkippableVideoClosed;
			Advertisement.Show ("video", options);
		}
		else
		{
			LogManager.AddLog ("Skippable Video Ad not shown");
			FindObjectOfType <UI_Manager> ().OnAdClosed ();
		}
	}

	void OnSkippableVideoClosed (ShowResult result)
	{
		BlackVideoAd.SetActive (false);
		FindObjectOfType <UI_Manager> ().OnAdClosed ();
	}

}
