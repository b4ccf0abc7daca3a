/*
 * At scene start, sends one screen-view event for the selected level: Manual scenes report
 * "Level_N" and Auto scenes report the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnalyticsCode : MonoBehaviour {

    public enum Scene_Type { Auto, Manual }
    public Scene_Type SceneType;
    public int LevelNumber;
    public int MaxLevels;

    // Use this for initialization
    void Start() {
        MaxLevels = MaximumLevelManager.MaxTotalLevels;

        LevelNumber = PlayerPrefs.GetInt("Selected_Level", 1);

        // Levels outside 1..MaxLevels log nothing. For example, Selected_Level 5 with 20 levels
        // logs "Level_5" in Manual mode.
        if (LevelNumber > 0 && LevelNumber <= MaxLevels) {
            if (SceneType == Scene_Type.Manual) {
                AnalyticsManager.LogScreen_GA("Level_" + LevelNumber);
            } else {
                AnalyticsManager.LogScreen_GA(SceneManager.GetActiveScene().name);
            }

        }
    }

}
