/*
 * Opens and closes the settings panel, which starts hidden from Awake.
 */
using UnityEngine;

public class SettingsCanvas : MonoBehaviour {

	public GameObject Panel_Settings;

	void Awake ()
	{
		Panel_Settings.SetActive (false);
	}

	public void OpenSettings ()
	{
		Panel_Settings.SetActive (true);
	}

	public void CloseSettings ()
	{
		Panel_Settings.SetActive (false);
	}

}
