/*
 * Holds the Laser power-up's stock, its selection flags and its state. Update re-reads the stored
 * count each frame and derives LaserState with isActive taking priority over isSelected, then the
 * remaining count. OnClickMe toggles selection with PowerUp_Controller and advances the first-run
 * tutorial. BuyNewLaser trades Price credits for one laser.
 */
using UnityEngine;
using UnityEngine.UI;

public class Powerup_Laser_Selection : MonoBehaviour {

	public Text T_Counter;
	public int Price;
	public int TotalLasers;
	public bool isActive;
	public int MaxTime;
	public PowerUp_Controller PC;
	public bool isSelected;
	public GameObject ImRight;
	public NotificationManager NM;
	public enum Powerup_State{Empty, Ideal, ReadyToUse, Active}
	public Powerup_State LaserState;
	public GameObject Tip2, Tip3, CloseButton;
	void Start () {
		LaserState = Powerup_State.Ideal;
	}
	/// <summary>
	/// Because the state is rebuilt every frame from the flags and the stored count, a direct write
	/// to LaserState does not persist on its own.
	/// </summary>
	void Update () {
		TotalLasers = PlayerPrefs.GetInt ("TotalLasers", 0);
		T_Counter.text = TotalLasers.ToString ();
		if(isActive == true){
			LaserState = Powerup_State.Active;
			ImRight.SetActive (true);
		}else if(isSelected == true){
			LaserState = Powerup_State.ReadyToUse;
			ImRight.SetActive (true);
		}else{
			if(TotalLasers > 0){
				LaserState =  Powerup_State.Ideal;
				ImRight.SetActive (false);
			}else{
				LaserState = Powerup_State.Empty;
				ImRight.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Callers must check the balance first: PurchasePowerups enables its button only when Credits
	/// is at least Price.
	/// </summary>
	public void BuyNewLaser(){
		int FinalCredits = PlayerPrefs.GetInt ("Credits", 0);
		FinalCredits -= Price;
		PlayerPrefs.SetInt ("Credits", FinalCredits);
		PlayerPrefs.Save ();
		TotalLasers++;
		PlayerPrefs.SetInt ("TotalLasers", TotalLasers);
		PlayerPrefs.Save ();
	}
	public void OnClickMe(){
		if(LaserState == Powerup_State.ReadyToUse){
			PC.RemovePowerUp (PowerUp_Controller.Powerups.Laser);
			isSelected = false;
		}else if(LaserState == Powerup_State.Ideal){
			// Laser has no exclusion check, so it can be paired with either Jump or Stop.
			if(PC.CurrentActivePowerUps < 2){
				// First-run tutorial: after OnPopup_Enabled has shown Tip2, picking the laser
				// swaps to Tip3 and reveals CloseButton. It also makes this button's CanvasGroup
				// non-interactable, so the laser cannot be deselected while the tip is shown.
				if(PlayerPrefs.GetInt("PowerUpInstructions",0) == 0){
					Tip2.SetActive (false);
					Tip3.SetActive (true);
					CloseButton.SetActive (true);
					GetComponent<CanvasGroup> ().interactable = false;
				}
				isSelected = true;
				PC.AddPowerUp (PowerUp_Controller.Powerups.Laser);
			}else{
				NM.ShowNotification ("Maximum 2 power ups can be activated at a time!");
			}
		}else if(LaserState == Powerup_State.Empty){
			NM.ShowNotification ("Laser power up is empty!");
		}
	}
}
