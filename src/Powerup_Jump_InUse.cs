/*
 * Runs the Jump power-up once it has been started. StartJump consumes one stored jump and marks
 * the selection active. Update then counts the duration down while no popup is open, and on expiry
 * clears the selection and frees the controller slot. CheckForJump gives the ball one upward
 * impulse and then blocks further jumps until AllowJumpAgain is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Powerup_Jump_InUse : MonoBehaviour {

	public PowerUp_Controller PC;
	public float T;
	public Powerup_Jump_Selection PJS;
	public bool hasNoted;
	public Image ImOutline;
	int JumpDuration;

	public GameObject SwipeTouch;
	public Rigidbody Ball;
	public float JumpForce;
	public bool AllowedJump;
	public GameObject HandAnimation;

	void Start () {
		AllowedJump = true;
	}
	/// <summary>
	/// Acts only on a ReadyToUse selection, so a repeat call while the jump is active cannot
	/// consume a second stored jump. Setting isActive stops Powerup_Jump_Selection.Update from
	/// changing the state back on the next frame.
	/// </summary>
	public void StartJump(){
		if(PJS.JumpState == Powerup_Jump_Selection.Powerup_State.ReadyToUse){
			PJS.JumpState = Powerup_Jump_Selection.Powerup_State.Active;
			SwipeTouch.SetActive (true);
			PlayerPrefs.SetInt ("TotalJumps", PlayerPrefs.GetInt ("TotalJumps", 0) -1);
			PlayerPrefs.Save ();
			hasNoted = false;
			PJS.isActive = true;
			PJS.isSelected = false;
			JumpDuration = PJS.MaxTime;
			T = JumpDuration;
		}
	}
	void Update () {
		if(PJS.JumpState == Powerup_Jump_Selection.Powerup_State.Active && PC.PopupEnabled == false){
			if (T > 0) {
				T -= Time.deltaTime;
				// Example: with MaxTime 10, after 2.5 s the fill is 7.5 / 10 = 0.75.
				ImOutline.fillAmount = T / JumpDuration;
				if(Ball.IsSleeping () == false && AllowedJump == true){
					HandAnimation.SetActive (true);
				}else{
					HandAnimation.SetActive (false);
				}
			} else {
				// hasNoted makes the expiry steps run only once, even though T stays at or below
				// zero.
				if(hasNoted == false){
					if(PlayerPrefs.GetInt("InputType",0) == 0){
						SwipeTouch.SetActive (false);
					}
					HandAnimation.SetActive (false);
					hasNoted = true;
					PJS.isActive = false;
					PC.RemovePowerUp (PowerUp_Controller.Powerups.Jump);
				}
			}
		}
	}
	public void CheckForJump(){
		if(PJS.isActive && AllowedJump == true && Ball.IsSleeping() == false){
			// VelocityChange ignores mass, so JumpForce 6 adds 6 units/s of upward speed whatever
			// the ball weighs.
			Ball.AddForce(Vector3.up * JumpForce, ForceMode.VelocityChange);
			AllowedJump = false;
		}
	}
	public void AllowJumpAgain(){
		AllowedJump = true;
	}
}
