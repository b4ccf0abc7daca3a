/*
 * Holds the Stop power-up's stock, its selection flags and its state. Update re-reads the stored
 * count each frame and derives StopState from isActive, then isSelected, then whether any stops
 * remain. OnClickMe toggles selection with PowerUp_Controller, refusing while Jump is selected or
 * both slots are full. BuyNewStop trades Price credits for one stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Powerup_Stop_Selection : MonoBehaviour {

	public Text T_Counter;
	public int Price;
	public int TotalStops;
	public bool isActive;
	public int MaxTime;
	public PowerUp_Controller PC;
	public bool isSelected;
	public GameObject ImRight;
	public NotificationManager NM;
	public enum Powerup_State{Empty, Ideal, ReadyToUse, Active}
	public Powerup_State StopState;
	void Start () {
		StopState = Powerup_State.Ideal;
	}
	/// <summary>
	/// A direct write to StopState lasts only until this recomputation unless isActive or
	/// isSelected backs it.
	/// </summary>
	void Update () {
		TotalStops = PlayerPrefs.GetInt ("TotalStops", 0);
		T_Counter.text = TotalStops.ToString ();
		if(isActive == true){
			StopState = Powerup_State.Active;
			ImRight.SetActive (true);
		}else if(isSelected == true){
			StopState = Powerup_State.ReadyToUse;
			ImRight.SetActive (true);
		}else{
			if(TotalStops > 0){
				StopState =  Powerup_State.Ideal;
				ImRight.SetActive (false);
			}else{
				StopState = Powerup_State.Empty;
				ImRight.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Callers must check the balance first: PurchasePowerups enables its button only when Credits
	/// is at least Price.
	/// </summary>
	public void BuyNewStop(){
		int FinalCredits = PlayerPrefs.GetInt ("Credits", 0);
		FinalCredits -= Price;
		PlayerPrefs.SetInt ("Credits", FinalCredits);
		PlayerPrefs.Save ();
		TotalStops++;
		PlayerPrefs.SetInt ("TotalStops", TotalStops);
		PlayerPrefs.Save ();
	}
	public void OnClickMe(){
		// A click in the Active state falls through every branch and does nothing.
		if(StopState == Powerup_State.ReadyToUse){
			PC.RemovePowerUp (PowerUp_Controller.Powerups.Stop);
			isSelected = false;
		}else if(StopState == Powerup_State.Ideal){
			// This mirrors the Jump-side check, so the two power-ups can never be selected
			// together from either button.
			if(PC.PowerUp1 == PowerUp_Controller.Powerups.Jump || PC.PowerUp2 == PowerUp_Controller.Powerups.Jump){
				NM.ShowNotification ("Stop power up cannot be used with Jump power up selected!");
			}else if(PC.CurrentActivePowerUps < 2){
				isSelected = true;
				PC.AddPowerUp (PowerUp_Controller.Powerups.Stop);
			}else{
				NM.ShowNotification ("Maximum 2 power ups can be activated at a time!");
			}
		}else if(StopState == Powerup_State.Empty){
			NM.ShowNotification ("Stop power up is empty!");
		}
	}
}
