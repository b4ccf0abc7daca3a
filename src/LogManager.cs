/*
 * Sends log messages to an on-screen Text panel and to the Unity console, as chosen by inspector
 * settings. Awake copies those settings into statics so the static AddLog can be called from
 * anywhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogManager : MonoBehaviour {

    public Text LogText;
    static public Text TLog;
    public bool TextLogs;
    static public bool EnableLog;

    public bool Verbose;
    static public bool EnableVerbose;
    public GameObject PanelLog;
    static public GameObject PanelLogObj;

    private void Awake() {
        PanelLogObj = PanelLog;
        EnableLog = TextLogs;
        TLog = LogText;
        EnableVerbose = Verbose;

        if(TextLogs) {
            PanelLogObj.SetActive(true);
        } else {
            PanelLogObj.SetActive(false);
        }
    }

    /// <summary>
    /// Example: AddLog("Ready", 2) appends "Ready\n\n", and a NumEnters of 0 or less adds no
    /// newline. With no Text assigned, only the console output can happen.
    /// </summary>
    static public void AddLog(string S, int NumEnters = 1) {
        if(EnableLog == true) {
            if (TLog) {
                TLog.text += S;
                for (int i = 0; i < NumEnters; i++) {
                    TLog.text += "\n";
                }
            }
        }

        if(EnableVerbose == true) {
            print(S);
        }
    }

    public void ClearLogs() {
        if (TLog) {
            TLog.text = string.Empty;
        }
    }

}
