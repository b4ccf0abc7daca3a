/*
 * Holds the Jump power-up's stock, its selection flags and its state. Update re-reads the stored
 * count from PlayerPrefs each frame and derives JumpState from isActive first, then isSelected,
 * then whether any jumps remain. OnClickMe toggles selection with PowerUp_Controller, refusing
 * while Stop is selected or both slots are full. BuyNewJump trades Price credits for one jump.
 */
using UnityEngine;
using UnityEngine.UI;

public class Powerup_Jump_Selection : MonoBehaviour {

	public Text T_Counter;
	public int Price;
	public int TotalJumps;
	public bool isActive;
	public int MaxTime;
	public PowerUp_Controller PC;
	public bool isSelected;
	public GameObject ImRight;
	public NotificationManager NM;
	public enum Powerup_State{Empty, Ideal, ReadyToUse, Active}
	public Powerup_State JumpState;
	void Start () {
		JumpState = Powerup_State.Ideal;
	}
	/// <summary>
	/// The state is recomputed every frame, so a direct write to JumpState lasts only until the
	/// next Update unless isActive or isSelected backs it.
	/// </summary>
	void Update () {
		TotalJumps = PlayerPrefs.GetInt ("TotalJumps", 0);
		T_Counter.text = TotalJumps.ToString ();
		if(isActive == true){
			JumpState = Powerup_State.Active;
			ImRight.SetActive (true);
		}else if(isSelected == true){
			JumpState = Powerup_State.ReadyToUse;
			ImRight.SetActive (true);
		}else{
			if(TotalJumps > 0){
				JumpState =  Powerup_State.Ideal;
				ImRight.SetActive (false);
			}else{
				JumpState = Powerup_State.Empty;
				ImRight.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Callers must check the balance first: PurchasePowerups enables its button only when Credits
	/// is at least Price. TotalJumps here holds the value that Update last read from PlayerPrefs.
	/// </summary>
	public void BuyNewJump(){
		int FinalCredits = PlayerPrefs.GetInt ("Credits", 0);
		FinalCredits -= Price;
		PlayerPrefs.SetInt ("Credits", FinalCredits);
		PlayerPrefs.Save ();
		TotalJumps++;
		PlayerPrefs.SetInt ("TotalJumps", TotalJumps);
		PlayerPrefs.Save ();
	}
	public void OnClickMe(){
		// A click in the Active state does nothing, and a click in the ReadyToUse state deselects
		// the power-up and frees its slot.
		if(JumpState == Powerup_State.ReadyToUse){
			PC.RemovePowerUp (PowerUp_Controller.Powerups.Jump);
			isSelected = false;
		}else if(JumpState == Powerup_State.Ideal){
			// Jump and Stop exclude each other; Powerup_Stop_Selection makes the reverse check.
			if(PC.PowerUp1 == PowerUp_Controller.Powerups.Stop || PC.PowerUp2 == PowerUp_Controller.Powerups.Stop){
				NM.ShowNotification ("Jump power up cannot be used with Stop power up selected!");
			}else if(PC.CurrentActivePowerUps < 2){
				isSelected = true;
				PC.AddPowerUp (PowerUp_Controller.Powerups.Jump);
			}else{
				NM.ShowNotification ("Maximum 2 power ups can be selected at a time!");
			}
		}else if(JumpState == Powerup_State.Empty){
			NM.ShowNotification ("Jump power up is empty!");
		}
	}
}
