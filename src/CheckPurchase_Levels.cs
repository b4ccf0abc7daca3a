/*
 * Starting at Start, checks every 0.2 seconds and hides this object once the stored Levels_Played
 * count reaches MaximumLevelManager.MaxTotalLevels; the checks stop then.
 */
using UnityEngine;



public class CheckPurchase_Levels : MonoBehaviour
{



	void Start()
	{

		CheckNow ();
	}



	void CheckNow ()

	{

		if (PlayerPrefs.GetInt ("Levels_Played") >= MaximumLevelManager.MaxTotalLevels)

		{

			gameObject.SetActive (false);

		}

		 else {  

			Invoke ("CheckNow", 0.2f);

		}

	}







}
