using UnityEngine;

/// <summary>
/// Sweeps the shine image from PosLeft to PosRight again and again while shining.
/// </summary>
public class ShineScript : MonoBehaviour {

	public Transform ImShine;
	public Transform PosLeft, PosRight;
	public float Speed = 400f;
	public bool IsShining;

	public void StartShining ()
	{
		IsShining = true;
		ImShine.position = PosLeft.position;
	}

	public void StopShining ()
	{
		IsShining = false;
		ImShine.position = PosLeft.position;
	}

	void Update ()
	{
		if (IsShining)
		{
			// Unscaled, so the shine keeps moving on a paused screen.
			ImShine.position = Vector3.MoveTowards (ImShine.position, PosRight.position, Speed * Time.unscaledDeltaTime);
			if (ImShine.position == PosRight.position)
			{
				ImShine.position = PosLeft.position;
			}
		}
	}

}
