/*
 * Counts rewarded-video views during a level and reports them, tagged with the selected level,
 * through AnalyticsManager.LogEvent_GA. Video_Count_Increase both logs each view and raises the
 * counter; OnCompleting or OnFailing later sends the running total after a 0.3 second delay.
 */
using UnityEngine;

public class Extra_Tracking
    : MonoBehaviour
{
    public int Selected_Level;
    public int Video_Count;

    void Start()
    {
        Video_Count = 0;
        // The level defaults to 1 when the PlayerPrefs key is missing.
        Selected_Level = PlayerPrefs.GetInt("Selected_Level", 1);
    }

    // ------ Extra Video
    public void Video_Count_Increase()
    {
        AnalyticsManager.LogEvent_GA("RewardedVideo", "Level_ExtraShots", Selected_Level);
        Video_Count++;
    }
 
    // ------- Video - Walkthrough
    public void OnSkipping_Walkthrough()
    {
        AnalyticsManager.LogEvent_GA("Walkthrough", "Skip", Selected_Level);
    }

    // ----- Level Ended / Completed
    public void OnCompleting()
    {
        // The count is read when the delayed send runs, so views added in those 0.3 seconds are
        // included.
        Invoke("Send_Counts_Success", 0.3f);
    }

    void Send_Counts_Success()
    {
        AnalyticsManager.LogEvent_GA("VideoAds_LevelComplete", "Level_" + Selected_Level, Video_Count);
    }

    // ----- Level Failed
    public void OnFailing()
    {
        Invoke("Send_Counts_Fail", 0.3f);
    }

    void Send_Counts_Fail()
    {
        AnalyticsManager.LogEvent_GA("VideoAds_LevelFail", "Level_" + Selected_Level, Video_Count);
    }
}
