/*
 * Shows a message on a panel for Duration seconds, then hides it through a delayed call. The panel
 * starts hidden from Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour {

	public GameObject Panel_Notification;
	public Text T_Notification;
	public float Duration = 2f;

	void Awake ()
	{
		Panel_Notification.SetActive (false);
	}

	public void ShowNotification (string Message)
	{
		T_Notification.text = Message;
		Panel_Notification.SetActive (true);
		// A new message gets the full duration.
		CancelInvoke ("HideNotification");
		Invoke ("HideNotification", Duration);
	}

	void HideNotification ()
	{
		Panel_Notification.SetActive (false);
	}

}
