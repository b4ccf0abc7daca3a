using UnityEngine;

public class SettingsManager : MonoBehaviour {

	/// <summary>
	/// 0 for buttons, 1 for swipes; Input_Control reads "InputType".
	/// </summary>
	public void OnControlsChanged (int Type)
	{
		PlayerPrefs.SetInt ("InputType", Type);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// "ControlSide" 0 is the left side, 1 the right side.
	/// </summary>
	public void SetSide_Right ()
	{
		PlayerPrefs.SetInt ("ControlSide", 1);
		PlayerPrefs.Save ();
	}

}
