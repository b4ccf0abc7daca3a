using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through the store's billing. Only a paid answer changes anything.
/// </summary>
public class Unity_IAP : MonoBehaviour {

	const string Product_Unlock_All = "unlock_all";
	const string Product_All_Levels = "all_levels";

	public void BuyUnlockAll ()
	{
		Billing.Buy (Product_Unlock_All, OnPurchaseResult);
	}

	public void BuyAllLevels ()
	{
		Billing.Buy (Product_All_Levels, OnPurchaseResult);
	}

	void OnPurchaseResult (string Product_Id, bool Paid)
	{
		if (!Paid)
		{
			LogManager.AddLog ("Purchase of " + Product_Id + " not completed");
			return;
		}

		if (Product_Id == Product_Unlock_All)
		{
			// Store_Script.Start honours the saved flag on later visits.
			PlayerPrefs.SetInt ("Purchase_All_Balls", 1);
			PlayerPrefs.Save ();
			Store_Script SS = FindObjectOfType <Store_Script> ();
			if (SS)
			{
				SS.Unlock_All_Balls ();
			}
		}
		else if (Product_Id == Product_All_Levels)
		{
			// Every level up to the last one becomes choosable.
			if (PlayerPrefs.GetInt ("Levels_Played", 0) < MaximumLevelManager.MaxTotalLevels)
			{
				PlayerPrefs.SetInt ("Levels_Played", MaximumLevelManager.MaxTotalLevels);
				PlayerPrefs.Save ();
			}
		}
		LogManager.AddLog ("Purchase of " + Product_Id + " completed");
	}

}
