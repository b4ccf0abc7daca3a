/*
 * Pulses a Text's color between Min_Col and Max_Col while blinking, and shows Col_Blank otherwise.
 * The component stays disabled until Start_Blink runs.
 */
using UnityEngine;
using UnityEngine.UI; // Required when using UI elements.

public class Blink_Text : MonoBehaviour {

	public Color Max_Col;
	public Color Min_Col;
	public Color Col_Blank;
	public bool Start_On_Start;
	public float Speed;
	Text Txt;
	bool Activate;
	public int Dir;

	void Start ()
	{	
		enabled = false;
		Txt = GetComponent <Text> ();
		Txt.color = Col_Blank;
		if (Start_On_Start)
		{
			Start_Blink();
		}
	}
	
	void Update ()
	{
		if (Activate)
		{
			// Dir 0 eases toward Max_Col and 1 toward Min_Col. The direction flips once alpha
			// comes within 0.05 of the target, because Lerp on its own only approaches it.
			if (Dir == 0)
			{
				Txt.color = Color.Lerp (Txt.color, Max_Col, Speed * Time.deltaTime);
				if (Txt.color.a >= Max_Col.a - (0.05f))
				{
					Dir = 1;
				}
				
			}
			else
			{
				Txt.color = Color.Lerp (Txt.color, Min_Col, Speed * Time.deltaTime);
				if (Txt.color.a <= Min_Col.a + (0.05f))
				{
					Dir = 0;
				}
			}
		}
	}

	public void Start_Blink ()
	{
		Dir = 0;
		enabled = true;
		Txt.color = Min_Col;
		Activate = true;
	}

	public void Stop_Blink ()
	{
		enabled = false;
		Activate = false;
		Txt.color = Col_Blank;
	}
}
