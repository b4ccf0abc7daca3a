using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the saved "Credits" on this object's Text, refreshed every frame.
/// </summary>
public class ShowCoins : MonoBehaviour {

	Text T_Coins;

	void Update ()
	{
		Show_Credits ();
	}

	/// <summary>
	/// Refreshes at once; Update keeps following the saved value afterwards.
	/// </summary>
	public void GetCoinsIncreament ()
	{
		Show_Credits ();
	}

	void Show_Credits ()
	{
		if (!T_Coins)
		{
			T_Coins = GetComponent <Text> ();
		}
		T_Coins.text = PlayerPrefs.GetInt ("Credits", 0).ToString ();
	}

}
