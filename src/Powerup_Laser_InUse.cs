/*
 * Runs the Laser power-up once it has been started. StartLaser consumes one stored laser, marks
 * the selection active and calls IC.EnablePredctinoLine. Update then counts MaxTime down, and on
 * expiry it calls IC.DisablePredctionLine once and frees the controller slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class Powerup_Laser_InUse : MonoBehaviour {

	public Input_Control IC;
	public PowerUp_Controller PC;
	public float T;
	public Powerup_Laser_Selection PLS;
	public bool hasNoted;
	public Image ImOutline;
	int LaserDuration;

	public void StartLaser(){
		// Acts only on a ReadyToUse selection, so it cannot consume a second laser while one is
		// active. Setting isActive keeps the selection's Update reporting Active.
		if(PLS.LaserState == Powerup_Laser_Selection.Powerup_State.ReadyToUse){
			PlayerPrefs.SetInt ("TotalLasers", PlayerPrefs.GetInt ("TotalLasers", 0) -1);
			PlayerPrefs.Save ();
			PLS.LaserState = Powerup_Laser_Selection.Powerup_State.Active;
			hasNoted = false;
			PLS.isActive = true;
			PLS.isSelected = false;
			IC.EnablePredctinoLine ();
			LaserDuration = PLS.MaxTime;
			T = LaserDuration;
		}
	}
	void Update () {
		// The countdown pauses while a popup is open or while IC.IsCompleted is true, and resumes
		// when both clear. For example, with MaxTime 8, after 2 s the fill is 6 / 8 = 0.75.
		if(IC.IsCompleted == false && PLS.LaserState == Powerup_Laser_Selection.Powerup_State.Active && PC.PopupEnabled == false){
			if (T > 0) {
				T -= Time.deltaTime;
				ImOutline.fillAmount = T / LaserDuration;
			} else {
				if(hasNoted == false){
					hasNoted = true;
					PLS.isActive = false;
					PC.RemovePowerUp (PowerUp_Controller.Powerups.Laser);
					IC.DisablePredctionLine ();
				}
			}
		}
	}
}
