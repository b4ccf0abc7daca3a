/*
 * On Start, shows ExitButton only if the static isVisited flag has been set; the flag keeps its
 * value across scene loads.
 */
using UnityEngine;

public class Detect_Exit_Button : MonoBehaviour 
{

	public GameObject ExitButton;
	public static bool isVisited = false;
	void Start ()
	{
		if (!isVisited)
		{
			ExitButton.SetActive (false);
		} 
		else
		{
			ExitButton.SetActive (true);
		}
	}

}
