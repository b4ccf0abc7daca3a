/*
 * Drives one buy button for whichever power-up PowerUp names. Each frame it dims the button and
 * disables it unless the stored Credits cover that power-up's Price, which is read from the
 * matching selection component. A click delegates to that component's Buy method. MakeItDisable
 * and SetBackToDefault switch the button off and back to DefaultPowerup.
 */
using UnityEngine;

public class PurchasePowerups : MonoBehaviour {

	public PowerUp_Controller.Powerups PowerUp;
	public CanvasGroup CG;
	public Powerup_Laser_Selection PLS;
	public Powerup_Jump_Selection PJS;
	public Powerup_Stop_Selection PSS;
	public PowerUp_Controller.Powerups DefaultPowerup;

	public void MakeItDisable(){
		// With None the button stays dimmed and disabled until SetBackToDefault restores
		// DefaultPowerup.
		PowerUp = PowerUp_Controller.Powerups.None;
	}
	public void SetBackToDefault(){
		PowerUp = DefaultPowerup;
	}
	void Update () {
		// Example: with Credits 40 and a Price of 50, alpha drops to 0.6 and clicks are blocked.
		// Once Credits reach 50, the button is restored on the next frame.
		if(PowerUp == PowerUp_Controller.Powerups.Laser){
			if(PlayerPrefs.GetInt("Credits",0) >= PLS.Price){
				CG.alpha = 1.0f;
				CG.interactable = true;
			}else{
				CG.alpha = 0.6f;
				CG.interactable = false;
			}
		}else if(PowerUp == PowerUp_Controller.Powerups.Jump){
			if(PlayerPrefs.GetInt("Credits",0) >= PJS.Price){
				CG.alpha = 1.0f;
				CG.interactable = true;
			}else{
				CG.alpha = 0.6f;
				CG.interactable = false;
			}
		}else if(PowerUp == PowerUp_Controller.Powerups.Stop){
			if(PlayerPrefs.GetInt("Credits",0) >= PSS.Price){
				CG.alpha = 1.0f;
				CG.interactable = true;
			}else{
				CG.alpha = 0.6f;
				CG.interactable = false;
			}
		}else{
			CG.alpha = 0.6f;
			CG.interactable = false;
		}
	}
	public void OnClickMe(){
		// With None no purchase is made.
		if(PowerUp == PowerUp_Controller.Powerups.Laser){
			PLS.BuyNewLaser ();
		}else if(PowerUp == PowerUp_Controller.Powerups.Jump){
			PJS.BuyNewJump ();
		}else if(PowerUp == PowerUp_Controller.Powerups.Stop){
			PSS.BuyNewStop ();
		}
	}
}
