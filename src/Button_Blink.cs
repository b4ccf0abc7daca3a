/*
 * Pulses this object's scale by easing toward a target that switches between Max_Scale and one
 * every Interval seconds. The first target is Max_Scale.
 */
using UnityEngine;

public class Button_Blink : MonoBehaviour {

	public float Max_Scale;
	public float Interval;
	public float Speed;
	Vector3 Target_Scale;

	void Start ()
	{
		Invoke ("Change_Target", Interval);
		Target_Scale = Vector3.one * Max_Scale;
	}

	void Change_Target ()
	{
		if (Target_Scale == Vector3.one)
		{
			Target_Scale = Vector3.one * Max_Scale;
		}
		else
		{
			Target_Scale = Vector3.one;
		}
		Invoke ("Change_Target", Interval);
	}
	
	void Update ()
	{
		transform.localScale = Vector3.Lerp (transform.localScale, Target_Scale, Speed * Time.deltaTime);
	}
}
