/*
 * Runs the Stop power-up once it has been started. StartStop consumes one stored stop and marks
 * the selection active. Update counts MaxTime down while no popup is open, showing the hand
 * animation while the ball is awake. On expiry it runs once to hide the prompts and free the
 * controller slot. CheckForStop acts on the ball only during that active window.
 */
using UnityEngine;
using UnityEngine.UI;

public class Powerup_Stop_InUse : MonoBehaviour {

	public PowerUp_Controller PC;
	public float T;
	public Powerup_Stop_Selection PSS;
	public bool hasNoted;
	public Image ImOutline;
	int StopDuration;

	public GameObject SwipeTouch;
	public Rigidbody Ball;
	public GameObject HandAnimation;

	public void StartStop(){
		// Acts only on a ReadyToUse selection, so repeated calls cannot consume more than one
		// stop.
		if(PSS.StopState == Powerup_Stop_Selection.Powerup_State.ReadyToUse){
			PSS.StopState = Powerup_Stop_Selection.Powerup_State.Active;
			SwipeTouch.SetActive (true);
			PlayerPrefs.SetInt ("TotalStops", PlayerPrefs.GetInt ("TotalStops", 0) -1);
			PlayerPrefs.Save ();
			hasNoted = false;
			PSS.isActive = true;
			PSS.isSelected = false;
			StopDuration = PSS.MaxTime;
			T = StopDuration;
		}
	}
	void Update () {
		if(PSS.StopState == Powerup_Stop_Selection.Powerup_State.Active && PC.PopupEnabled == false){
			if (T > 0) {
				T -= Time.deltaTime;
				ImOutline.fillAmount = T / StopDuration;
				// Unlike Jump, the hand animation here depends only on whether the ball is moving.
				if(Ball.IsSleeping () == false){
					HandAnimation.SetActive (true);
				}else{
					HandAnimation.SetActive (false);
				}
			} else {
				if(hasNoted == false){
					// The swipe input is hidden only when the InputType pref is 0.
					if(PlayerPrefs.GetInt("InputType",0) == 0){
						SwipeTouch.SetActive (false);
					}
					HandAnimation.SetActive (false);
					hasNoted = true;
					PSS.isActive = false;
					PC.RemovePowerUp (PowerUp_Controller.Powerups.Stop);
				}
			}
		}
	}
	public void CheckForStop(){
		// Ignored unless the selection is active. When active, it switches isKinematic on and back
		// off within the same call.
		if(PSS.isActive){
			Ball.isKinematic = true;
			Ball.isKinematic = false;
		}
	}
}
