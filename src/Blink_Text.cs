using UnityEngine;
using UnityEngine.UI; // Required when using UI elements.

public class Blink_Text : MonoBehaviour {

	public Color Max_Col;
	public Color Min_Col;
	public Color Col_Blank;
	public bool Start_On_Start;
	public float Speed;
	Text Im;
	bool Activate;
	public int Dir;

	void Start ()
	{	
		// Disabled until Start_Blink; only Start_Blink re-enables it.
		enabled = false;
		Im = GetComponent <Text> ();
		Im.color = Col_Blank;
		if (Start_On_Start)
		{
			Start_Blink();
		}
	}
	
	void Update ()
	{
		if (Activate)
		{
			if (Dir == 0)
			{
				Im.color = Color.Lerp (Im.color, Max_Col, Speed * Time.deltaTime);
				// Lerp only approaches the target, so direction flips within 0.05 alpha of it.
				if (Im.color.a >= Max_Col.a - (0.05f))
				{
					Dir = 1;
				}
				
			}
			else
			{
				Im.color = Color.Lerp (Im.color, Min_Col, Speed * Time.deltaTime);
				if (Im.color.a <= Min_Col.a + (0.05f))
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
		// Starts from Min_Col and fades toward Max_Col first.
		Im.color = Min_Col;
		Activate = true;
	}

	public void Stop_Blink ()
	{
		enabled = false;
		Activate = false;
		Im.color = Col_Blank;
	}
}
