/*
 * Wraps Firebase Analytics. Initialisation waits for InitDelays.GoogleAnalytics_Delay, and static
 * helpers turn a category, a name and a value into one logged event.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("InitNow", InitDelays.GoogleAnalytics_Delay);
	}

    void InitNow() {
        LogManager.AddLog("Initializing Analytics");
        FirebaseAnalytics.Init();
        FirebaseAnalytics.SetEnabled(true);
    }

    static public void LogScreen_GA(string ScreenName) {
        // The screen name becomes the parameter key, not its value: LogScreen_GA("Level_5") logs
        // the event ScreenView with {"Level_5": "Viewed"}.
        LogEvent_GA("ScreenView", ScreenName, "Viewed");
    }

    static public void LogEvent_GA(string EventCategory, string EventName, string EventValue) {
        // Each event carries a single parameter, so Add cannot meet a duplicate key; the three
        // overloads differ only in the type of the value.
        Dictionary<string, object> NewDictionary = new Dictionary<string, object>();
        NewDictionary.Add(EventName, EventValue);
        FirebaseAnalytics.LogEvent(EventCategory, NewDictionary);
    }

    static public void LogEvent_GA(string EventCategory, string EventName, int EventValue) {
        Dictionary<string, object> NewDictionary = new Dictionary<string, object>();
        NewDictionary.Add(EventName, EventValue);
        FirebaseAnalytics.LogEvent(EventCategory, NewDictionary);
    }
    static public void LogEvent_GA(string EventCategory, string EventName, float EventValue) {
        Dictionary<string, object> NewDictionary = new Dictionary<string, object>();
        NewDictionary.Add(EventName, EventValue);
        FirebaseAnalytics.LogEvent(EventCategory, NewDictionary);
    }
}
