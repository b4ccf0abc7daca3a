/*
 * Downloads a text file whose first line is an image URL and whose remainder is a link. It shows
 * the downloaded image by fading the CanvasGroup in, and when goPromoGame runs it opens the link
 * and logs where the click came from.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CrossPromo : MonoBehaviour {

	string promoText;
	string thumbURL;
	string link;
	string URL1 = "https://promo.example/Games/android1.txt";
	string URL2 = "https://promo.example/Games/android2.txt";

	IEnumerator Start ()
	{
		GetComponent<CanvasGroup>().alpha = 0;  //hide image
		WWW www = new WWW (URL1);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			// Splitting with a count of 2 keeps everything after the first newline in words[1],
			// even when that part holds more newlines.
			string[] words = www.text.Split(new char[]{'\n'},2);
			
			thumbURL = words[0];
			link = words[1];
			StartCoroutine(setThumb());
		}
		else
		{
			Debug.Log("ERROR: "+ www.error);
		}



		GameObject.Find("PromoText").GetComponent<Text>().text = "New Free Game";
	}
	
	IEnumerator setThumb ()
	{
		WWW www = new WWW (thumbURL);
		yield return www;
		GameObject.Find ("PromoImage").GetComponent<RawImage>().texture = www.texture;
		GetComponent<CanvasGroup> ().alpha = 1;  //display image
	}
	
	public void goPromoGame (string Location)
	{
		Application.OpenURL(link);
		AnalyticsManager.LogEvent_GA("PromotionClicks", "XML", Location);
	}
}
