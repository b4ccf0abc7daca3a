/*
 * Pulses a ring image by repeatedly growing it and fading its colour from stored defaults toward
 * MaxScale and ColTrans. ResetValues snaps back to the defaults and reschedules itself every
 * LifeSpan seconds. Update moves the ring toward the targets and copies the colour to Im2. On
 * enabling, the ring is placed at the left or right anchor according to the ControlSide pref.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ring_Animation : MonoBehaviour {

	public float LifeSpan;
	public float SpeedScale, SpeedColor, MaxScale, TargetScale;
	public Color TargetColor, ColTrans, ColDefault;
	public float ScaleDefault;
	public Image Im, Im2;

	public Transform MainObj;

	public Transform PosLeft, PosRight;
	void OnEnable () {
		SetSides ();
	}
	public void SetSides(){
		if(PlayerPrefs.GetInt("ControlSide",0) == 0){
			MainObj.position = PosLeft.position;
		}else{
			MainObj.position = PosRight.position;
		}
	}
	/// <summary>
	/// Example: with ScaleDefault 1, MaxScale 2 and SpeedScale 2, the ring reaches full size in 0.5
	/// s. A LifeSpan shorter than that resets it before it gets there.
	/// </summary>
	void ResetValues(){
		Im.color = ColDefault;
		transform.localScale = Vector3.one * ScaleDefault;
		TargetScale = MaxScale;
		TargetColor = ColTrans;
		Invoke ("ResetValues", LifeSpan);
	}
	void Start () {
		ColDefault = Im.color;
		// Only x is read, so the starting scale is treated as uniform.
		ScaleDefault = transform.localScale.x;
		ResetValues ();
	}
	void Update () {
		transform.localScale = Vector3.MoveTowards (transform.localScale, Vector3.one * TargetScale, SpeedScale * Time.deltaTime);
		// Lerp with a per-frame factor eases the colour in ever smaller steps, while the scale
		// moves at a constant rate.
		Im.color = Color.Lerp (Im.color, TargetColor, SpeedColor * Time.deltaTime);
		Im2.color = Im.color;
	}
}
