/*
 * Tracks up to two selected power-ups in two ordered slots and lays out their tray icons every
 * frame. The three selection components call AddPowerUp and RemovePowerUp when a power-up is
 * picked or dropped. The three in-use components call RemovePowerUp when their timers run out.
 * Update reads the slot count to move and resize the tray and to grow or shrink each icon.
 * OnPopup_Enabled sets PopupEnabled, which pauses the in-use countdowns, and OnPopup_Disabled
 * starts the power-ups held in the slots.
 */
using UnityEngine;

public class PowerUp_Controller : MonoBehaviour {

	public int MaxActivePowerups;
	public int CurrentActivePowerUps;
	/// <summary>
	/// AddPowerUp fills PowerUp1 before PowerUp2, and RemovePowerUp moves a surviving power-up into
	/// PowerUp1, so when one power-up is held it sits in PowerUp1.
	/// </summary>
	public Powerups PowerUp1, PowerUp2;
	public enum Powerups{None, Laser, Jump, Stop}

	public Transform PowerupController;
	public Transform PowerupLaser, PowerupJump, PowerupStop;
	public RectTransform PowerupTry;
	/// <summary>
	/// Scale units per second for icon growth and shrinkage; for example, SpeedScale 5 at 60 fps
	/// moves each axis about 0.083 per frame, so an icon goes from 0 to full size in 0.2 s.
	/// </summary>
	public float SpeedScale;

	public bool PopupEnabled;
	public Powerup_Laser_InUse PLI;
	public Powerup_Jump_InUse PJI;
	public Powerup_Stop_InUse PSI;

	[Header("Positions")]
	public Transform PosLeft_2;
	public Transform PosLeft_1, PosCenter, PosRight_1, PosRight_2;

	public GameObject Tip1, Tip2, PowerupButton, AdButton, CloseButton;

	/// <summary>
	/// Icons start at zero scale, so only those that Update grows for a held power-up ever appear.
	/// </summary>
	void Start () {
		PowerupJump.localScale = Vector3.zero;
		PowerupStop.localScale = Vector3.zero;
		PowerupLaser.localScale = Vector3.zero;
	}
	/// <summary>
	/// Places P in the next free slot. At a count of 2 the call changes nothing, which is why the
	/// selection components check CurrentActivePowerUps &lt; 2 before calling it.
	/// </summary>
	public void AddPowerUp(Powerups P){
		if(CurrentActivePowerUps == 0){
			CurrentActivePowerUps = 1;
			PowerUp1 = P;
		}else if(CurrentActivePowerUps == 1){
			CurrentActivePowerUps = 2;
			PowerUp2 = P;
		}
	}
	/// <summary>
	/// Example: with slots {Laser, Jump}, removing Laser moves Jump into PowerUp1 and clears
	/// PowerUp2, while removing Jump leaves Laser in PowerUp1. With one power-up held, both slots
	/// are cleared whatever P is. At zero nothing changes.
	/// </summary>
	public void RemovePowerUp(Powerups P){
		if(CurrentActivePowerUps == 2){
			if(P == PowerUp1){
				PowerUp1 = PowerUp2;
			}
			PowerUp2 = Powerups.None;
			CurrentActivePowerUps = 1;
		}else if(CurrentActivePowerUps == 1){
			PowerUp1 = Powerups.None;
			PowerUp2 = Powerups.None;
			CurrentActivePowerUps = 0;
		}
	}
	/// <summary>
	/// Runs every frame so the layout follows the count at once: the tray anchor moves left and the
	/// tray widens as more power-ups are held. The matching Check_Powerup_* call then eases each
	/// icon toward its size for that count.
	/// </summary>
	void Update () {
		if(CurrentActivePowerUps == 2){
			PowerupController.position = PosLeft_2.position;
			PowerupTry.sizeDelta = new Vector2 (350,50);
			Check_Powerup_2 ();
		}else if(CurrentActivePowerUps == 1){
			PowerupController.position = PosLeft_1.position;
			PowerupTry.sizeDelta = new Vector2 (250,50);
			Check_Powerup_1 ();
		}else{
			PowerupController.position = PosCenter.position;
			PowerupTry.sizeDelta = new Vector2 (200,50);
			Check_Powerup_0 ();
		}
	}
	/// <summary>
	/// With nothing held, all three icons shrink toward zero.
	/// </summary>
	void Check_Powerup_0(){
		PowerupJump.localScale = Vector3.MoveTowards (PowerupJump.localScale, Vector3.zero, SpeedScale * Time.deltaTime);
		PowerupStop.localScale = Vector3.MoveTowards (PowerupStop.localScale, Vector3.zero, SpeedScale * Time.deltaTime);
		PowerupLaser.localScale = Vector3.MoveTowards (PowerupLaser.localScale, Vector3.zero, SpeedScale * Time.deltaTime);
	}
	/// <summary>
	/// The icon matching PowerUp1 snaps to PosRight_1 and eases up to full size, while every other
	/// icon shrinks.
	/// </summary>
	void Check_Powerup_1(){
		if(PowerUp1 == Powerups.Jump){
			PowerupJump.localScale = Vector3.MoveTowards (PowerupJump.localScale, Vector3.one, SpeedScale * Time.deltaTime);
			PowerupJump.position = PosRight_1.position;
		}else{
			PowerupJump.localScale = Vector3.MoveTowards (PowerupJump.localScale, Vector3.zero, SpeedScale * Time.deltaTime);
		}
		if(PowerUp1 == Powerups.Stop){
			PowerupStop.localScale = Vector3.MoveTowards (PowerupStop.localScale, Vector3.one, SpeedScale * Time.deltaTime);
			PowerupStop.position = PosRight_1.position;
		}else{
			PowerupStop.localScale = Vector3.MoveTowards (PowerupStop.localScale, Vector3.zero, SpeedScale * Time.deltaTime);
		}
		if(PowerUp1 == Powerups.Laser){
			PowerupLaser.localScale = Vector3.MoveTowards (PowerupLaser.localScale, Vector3.one, SpeedScale * Time.deltaTime);
			PowerupLaser.position = PosRight_1.position;
		}else{
			PowerupLaser.localScale = Vector3.MoveTowards (PowerupLaser.localScale, Vector3.zero, SpeedScale * Time.deltaTime);
		}
	}
	/// <summary>
	/// PowerUp1's icon goes to PosCenter and PowerUp2's icon to PosRight_2. Because of the else-if
	/// order, an icon that matches both slots takes the PowerUp1 position.
	/// </summary>
	void Check_Powerup_2(){
		if(PowerUp1 == Powerups.Jump){
			PowerupJump.localScale = Vector3.MoveTowards (PowerupJump.localScale, Vector3.one, SpeedScale * Time.deltaTime);
			PowerupJump.position = PosCenter.position;
		}else if(PowerUp2 == Powerups.Jump){
			PowerupJump.localScale = Vector3.MoveTowards (PowerupJump.localScale, Vector3.one, SpeedScale * Time.deltaTime);
			PowerupJump.position = PosRight_2.position;
		}else{
			PowerupJump.localScale = Vector3.MoveTowards (PowerupJump.localScale, Vector3.zero, SpeedScale * Time.deltaTime);
		}
		if(PowerUp1 == Powerups.Stop){
			PowerupStop.localScale = Vector3.MoveTowards (PowerupStop.localScale, Vector3.one, SpeedScale * Time.deltaTime);
			PowerupStop.position = PosCenter.position;
		}else if(PowerUp2 == Powerups.Stop){
			PowerupStop.localScale = Vector3.MoveTowards (PowerupStop.localScale, Vector3.one, SpeedScale * Time.deltaTime);
			PowerupStop.position = PosRight_2.position;
		}else{
			PowerupStop.localScale = Vector3.MoveTowards (PowerupStop.localScale, Vector3.zero, SpeedScale * Time.deltaTime);
		}
		if(PowerUp1 == Powerups.Laser){
			PowerupLaser.localScale = Vector3.MoveTowards (PowerupLaser.localScale, Vector3.one, SpeedScale * Time.deltaTime);
			PowerupLaser.position = PosCenter.position;
		}else if(PowerUp2 == Powerups.Laser){
			PowerupLaser.localScale = Vector3.MoveTowards (PowerupLaser.localScale, Vector3.one, SpeedScale * Time.deltaTime);
			PowerupLaser.position = PosRight_2.position;
		}else{
			PowerupLaser.localScale = Vector3.MoveTowards (PowerupLaser.localScale, Vector3.zero, SpeedScale * Time.deltaTime);
		}
	}
	/// <summary>
	/// While the PowerUpInstructions pref is 0, the popup opens in a tutorial layout with Tip2
	/// shown and Tip1 and the three buttons hidden. Powerup_Laser_Selection.OnClickMe continues
	/// this flow to Tip3.
	/// </summary>
	public void OnPopup_Enabled(){
		if(PlayerPrefs.GetInt("PowerUpInstructions",0) == 0){
			Tip1.SetActive (false);
			Tip2.SetActive (true);
			AdButton.SetActive (false);
			PowerupButton.SetActive (false);
			CloseButton.SetActive (false);
		}
		PopupEnabled = true;
	}
	/// <summary>
	/// Clearing PopupEnabled first lets the in-use countdowns run. Each Start* method checks its
	/// own ReadyToUse state, so only power-ups selected in the popup are consumed. Both slots are
	/// tested, so slot order does not matter.
	/// </summary>
	public void OnPopup_Disabled(){
		PopupEnabled = false;
		if(CurrentActivePowerUps > 0){
			if(PowerUp1 == Powerups.Laser || PowerUp2 == Powerups.Laser){
				PLI.StartLaser ();
			}if(PowerUp1 == Powerups.Jump || PowerUp2 == Powerups.Jump){
				PJI.StartJump ();
			}if(PowerUp1 == Powerups.Stop || PowerUp2 == Powerups.Stop){
				PSI.StartStop ();
			}
		}
	}
}
