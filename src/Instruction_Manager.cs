/*
 * Runs the first-play tutorial over the game UI. CheckForInstructions picks a tip from the saved
 * input type (buttons or swipe) and the selected level, and each OnClick handler saves that tip as
 * seen in PlayerPrefs and moves on to the next. Below level 3 the chain is horizontal controls,
 * then shoot if not yet seen; from level 3 it is vertical controls, then shoot. Each step
 * spotlights one canvas by raising its sorting order above the overlay and switching off the
 * raycasters beneath. CompletedInstructions ends the chain, adding a power-up tip above level 3,
 * before EnableNormalGamePlay restores every layer and input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Instruction_Manager : MonoBehaviour {
    public Canvas C_Overlay;
    public Canvas C_ButtonsHorizontal;
    public Canvas C_ButtonsVertical;
    public Canvas C_SwipeHorizontal;
    public Canvas C_SwipeVertical;
    public Canvas C_Shoot;
    public Canvas C_Swipe;
    public GameObject Tip_Buttons_H;
    public GameObject Tip_Buttons_V;
    public GameObject Tip_Shoot;
    public GraphicRaycaster PauseGR;
    /// <summary>
    /// True from the first tip shown until EnableNormalGamePlay runs.
    /// </summary>
    public bool isInstructionShowing;
    public Text T_Button;
    public Text T_Swipe;
    /// <summary>
    /// These images are tinted ColOpeq only while the vertical-buttons tip is up, and ColTrans
    /// otherwise.
    /// </summary>
    public List<Image> UpDownButtons;
    public Color ColTrans;
    public Color ColOpeq;

    public UI_Manager UM;
    public Input_Control IC;

    //PowerUps Instructions
    public GameObject PopupPowerUps;
    public Canvas C_Powerups;
    public GameObject Tip1;
    public GameObject Tip3;
    public GameObject PanelUp;
    public PurchasePowerups PP_1;
    public PurchasePowerups PP_2;
    public PurchasePowerups PP_3;
    public CanvasGroup CG1;
    public CanvasGroup CG2;
    public CanvasGroup CG3;
    public GameObject PowerupButton;
    public GameObject AdButton;
    public ShineScript SS;
    // Use this for initialization
    void Awake() {
        // Everything starts hidden, and nothing shows until CheckForInstructions is called.
        C_Overlay.gameObject.SetActive(false);
        C_SwipeHorizontal.gameObject.SetActive(false);
        C_SwipeVertical.gameObject.SetActive(false);
        PopupPowerUps.SetActive(false);
        Tip_Buttons_H.SetActive(false);
        Tip_Buttons_V.SetActive(false);
        Tip_Shoot.SetActive(false);
    }

    void MakeButtonsOpeq() {
        foreach(Image I in UpDownButtons) {
            I.color = ColOpeq;
        }
    }

    void MakeButtonsTransparent() {
        foreach(Image I in UpDownButtons) {
            I.color = ColTrans;
        }
    }

    public void CheckForInstructions() {
        // InputType 0 means buttons and any other value means swipe. Levels 1 and 2 teach
        // horizontal moves and level 3 upward teaches vertical ones. A tip already seen goes
        // straight to CompletedInstructions.
        if(PlayerPrefs.GetInt("InputType", 0) == 0) {
            //Buttons

            if (PlayerPrefs.GetInt("Selected_Level", 1) < 3) {
                //Horizontal Buttons
                if (PlayerPrefs.GetInt("Instructions_ButtonsH", 0) == 0) {
                    // When the shoot tip was already seen, clicking this tip finishes the tutorial
                    // rather than leading on, so the button text changes to match.
                    if (PlayerPrefs.GetInt("Instructions_Shoot", 0) == 1) {
                        T_Button.text = "Got it";
                    }

                    Show_Button_Horizontal();
                } else {
                    CompletedInstructions();
                }
            } else {

                //Vertical Buttons
                if (PlayerPrefs.GetInt("Instructions_ButtonsV", 0) == 0) {
                    Show_ButtonVertical();
                } else {
                    CompletedInstructions();
                }
            }

        } else {
            //Swipe

            if (PlayerPrefs.GetInt("Selected_Level", 1) < 3) {
                //Horizontal Swipe


                if (PlayerPrefs.GetInt("Instructions_SwipeH", 0) == 0) {
                    if (PlayerPrefs.GetInt("Instructions_Shoot", 0) == 1) {
                        T_Swipe.text = "Got it";
                    }

                    Show_SwipeHorizontal();
                } else {
                    CompletedInstructions();
                }
            } else {

                //Vertical Swipe
                if (PlayerPrefs.GetInt("Instructions_SwipeV", 0) == 0) {
                    Show_SwipeVertical();
                } else {
                    CompletedInstructions();
                }
            }


        }
    }

    /// <summary>
    /// Every Show_ method uses this layering: the taught canvas at 3, the overlay at 2 and the rest
    /// at 1, with raycasters off on the lower canvases so only the highlighted controls and the tip
    /// take taps. PauseGR stays off until EnableNormalGamePlay.
    /// </summary>
    void Show_Button_Horizontal() {
        // In game mode 1 StartTime is cleared while the tip is up; EnableNormalGamePlay later
        // calls IC.CheckForTimer if UM.TimerStartedOnce is set.
        if(PlayerPrefs.GetInt("GameMode", 0) == 1) {
            UM.StartTime = false;
        }
        Tip_Buttons_H.SetActive(true);
        C_Overlay.gameObject.SetActive(true);
        C_Powerups.sortingOrder = 1;
        C_ButtonsHorizontal.sortingOrder = 3;
        C_Overlay.sortingOrder = 2;
        C_Shoot.sortingOrder = 1;
        C_Powerups.GetComponent<GraphicRaycaster>().enabled = false;
        C_ButtonsHorizontal.GetComponent<GraphicRaycaster>().enabled = true;
        C_Shoot.GetComponent<GraphicRaycaster>().enabled = false;
        isInstructionShowing = true;
        PauseGR.enabled = false;
    }

    void Show_ButtonVertical() {
        if (PlayerPrefs.GetInt("GameMode", 0) == 1) {
            UM.StartTime = false;
        }
        // The vertical buttons turn opaque under the spotlight; OnClick_VerticalButtons and
        // EnableNormalGamePlay make them transparent again.
        MakeButtonsOpeq();
        Tip_Buttons_V.SetActive(true);
        C_Overlay.gameObject.SetActive(true);
        C_Powerups.sortingOrder = 1;
        C_ButtonsVertical.sortingOrder = 3;
        C_Overlay.sortingOrder = 2;
        C_Shoot.sortingOrder = 1;
        // The horizontal buttons are pushed down here as well, because OnClick_HorizontalButtons
        // can lead to this tip.
        C_ButtonsHorizontal.sortingOrder = 1;
        C_Powerups.GetComponent<GraphicRaycaster>().enabled = false;
        C_ButtonsVertical.GetComponent<GraphicRaycaster>().enabled = true;
        C_Shoot.GetComponent<GraphicRaycaster>().enabled = false;
        C_ButtonsHorizontal.GetComponent<GraphicRaycaster>().enabled = false;
        isInstructionShowing = true;
        PauseGR.enabled = false;
    }

    void Show_Shoot() {
        if (PlayerPrefs.GetInt("GameMode", 0) == 1) {
            UM.StartTime = false;
        }
        Tip_Shoot.SetActive(true);
        C_Overlay.gameObject.SetActive(true);
        C_Powerups.sortingOrder = 1;
        C_Shoot.sortingOrder = 3;
        C_Overlay.sortingOrder = 2;
        C_Shoot.GetComponent<GraphicRaycaster>().enabled = true;
        C_Powerups.GetComponent<GraphicRaycaster>().enabled = false;

        // Only the control set in use is pushed down: the button canvases for buttons input, or
        // the swipe canvas's raycaster for swipe input.
        if (PlayerPrefs.GetInt("InputType", 0) == 0) {
            C_ButtonsHorizontal.sortingOrder = 1;
            C_ButtonsVertical.sortingOrder = 1;
            C_ButtonsHorizontal.GetComponent<GraphicRaycaster>().enabled = false;
            C_ButtonsVertical.GetComponent<GraphicRaycaster>().enabled = false;
        } else {
            C_Swipe.GetComponent<GraphicRaycaster>().enabled = false;
        }
        isInstructionShowing = true;
        PauseGR.enabled = false;
    }

    void Show_SwipeHorizontal() {
        if (PlayerPrefs.GetInt("GameMode", 0) == 1) {
            UM.StartTime = false;
        }
        C_SwipeHorizontal.gameObject.SetActive(true);
        C_Overlay.gameObject.SetActive(true);
        C_Powerups.sortingOrder = 1;
        C_SwipeHorizontal.sortingOrder = 3;
        // C_Swipe sits at 4, above both the tip canvas and the overlay, and its raycaster stays
        // on, so swipe input remains live during the tip.
        C_Swipe.sortingOrder = 4;
        C_Overlay.sortingOrder = 2;
        C_Shoot.sortingOrder = 1;
        C_Powerups.GetComponent<GraphicRaycaster>().enabled = false;
        C_Swipe.GetComponent<GraphicRaycaster>().enabled = true;
        C_SwipeHorizontal.GetComponent<GraphicRaycaster>().enabled = true;
        C_Shoot.GetComponent<GraphicRaycaster>().enabled = false;
        isInstructionShowing = true;
        PauseGR.enabled = false;
    }

    void Show_SwipeVertical() {
        if (PlayerPrefs.GetInt("GameMode", 0) == 1) {
            UM.StartTime = false;
        }
        C_SwipeVertical.gameObject.SetActive(true);
        C_Overlay.gameObject.SetActive(true);
        C_Powerups.sortingOrder = 1;
        C_SwipeVertical.sortingOrder = 3;
        C_Swipe.sortingOrder = 4;
        C_Overlay.sortingOrder = 2;
        C_Shoot.sortingOrder = 1;
        C_Powerups.GetComponent<GraphicRaycaster>().enabled = false;
        C_Swipe.GetComponent<GraphicRaycaster>().enabled = true;
        C_SwipeVertical.GetComponent<GraphicRaycaster>().enabled = true;
        C_Shoot.GetComponent<GraphicRaycaster>().enabled = false;
        isInstructionShowing = true;
        PauseGR.enabled = false;
    }

    public void OnClick_HorizontalButtons() {
        Tip_Buttons_H.SetActive(false);
        C_Overlay.gameObject.SetActive(false);
        // Saved at once, so the seen flag persists before the next step starts.
        PlayerPrefs.SetInt("Instructions_ButtonsH", 1);
        PlayerPrefs.Save();

        // Below level 3 the next step is the shoot tip unless it was already seen; from level 3
        // the chain goes on to the vertical tip.
        if (PlayerPrefs.GetInt("Selected_Level", 1) < 3) {
            //Shoot

            if (PlayerPrefs.GetInt("Instructions_Shoot", 0) == 0) {
                Show_Shoot();
            } else {
                CompletedInstructions();
            }
        } else {
            //Show Vertical Buttons
            Show_ButtonVertical();
        }
        
    }
    public void OnClick_VerticalButtons() {
        Tip_Buttons_V.SetActive(false);
        C_Overlay.gameObject.SetActive(false);
        PlayerPrefs.SetInt("Instructions_ButtonsV", 1);
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt("Instructions_Shoot", 0) == 0) {
            Show_Shoot();
        } else {
            CompletedInstructions();
        }
        // Runs after the next step is chosen, so the buttons go transparent even when Show_Shoot
        // follows.
        MakeButtonsTransparent();
    }
    public void OnClick_HorizontalSwipe() {
        C_SwipeHorizontal.gameObject.SetActive(false);
        C_Overlay.gameObject.SetActive(false);
        PlayerPrefs.SetInt("Instructions_SwipeH", 1);
        PlayerPrefs.Save();

        if (PlayerPrefs.GetInt("Selected_Level", 1) < 3) {
            //Shoot

            if (PlayerPrefs.GetInt("Instructions_Shoot", 0) == 0) {
                Show_Shoot();
            } else {
                CompletedInstructions();
            }
        } else {
            //Show Vertical Swipe
            Show_SwipeVertical();
        }
    }
    public void OnClick_VerticalSwipe() {
        C_SwipeVertical.gameObject.SetActive(false);
        C_Overlay.gameObject.SetActive(false);
        PlayerPrefs.SetInt("Instructions_SwipeV", 1);
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt("Instructions_Shoot", 0) == 0) {
            Show_Shoot();
        } else {
            CompletedInstructions();
        }
    }

    public void OnClick_Shoot() {
        Tip_Shoot.SetActive(false);
        // The overlay is handed to FadeOutOverlay.DisableNow instead of being switched off
        // directly as in the other click handlers.
        C_Overlay.gameObject.GetComponent<FadeOutOverlay>().DisableNow();
        PlayerPrefs.SetInt("Instructions_Shoot", 1);
        PlayerPrefs.Save();

        CompletedInstructions();
    }

    /// <summary>
    /// Example: level 3 goes straight to EnableNormalGamePlay because the power-up tip needs a
    /// level above 3, while level 4 with PowerUpInstructions at 0 shows the tip.
    /// </summary>
    void CompletedInstructions() {
        //Completed Instructions. Now activate Powerups if level is greater than 3

        if (PlayerPrefs.GetInt("Selected_Level", 1) > 3 && PlayerPrefs.GetInt("PowerUpInstructions", 0) == 0) {
            //Show PowerUps
            SS.StartShining();
            Tip1.SetActive(true);
            PanelUp.SetActive(false);
            // Makes sure at least one laser is in stock for the power-up tip by raising a zero
            // count to 1; any existing count is kept.
            if(PlayerPrefs.GetInt("TotalLasers", 0) == 0) {
                PlayerPrefs.SetInt("TotalLasers", 1);
                PlayerPrefs.Save();
            }
            C_ButtonsVertical.sortingOrder = 1;
            C_Shoot.sortingOrder = 1;
            C_ButtonsHorizontal.sortingOrder = 1;
            C_Swipe.sortingOrder = 1;
            C_Overlay.sortingOrder = 2;
            // Power-ups take the spotlight, and every control canvas drops to 1 with its raycaster
            // off.
            C_Powerups.sortingOrder = 3;
            C_Overlay.gameObject.SetActive(true);
            C_Powerups.GetComponent<GraphicRaycaster>().enabled = true;
            C_Swipe.GetComponent<GraphicRaycaster>().enabled = false;
            C_ButtonsVertical.GetComponent<GraphicRaycaster>().enabled = false;
            C_Shoot.GetComponent<GraphicRaycaster>().enabled = false;
            C_ButtonsHorizontal.GetComponent<GraphicRaycaster>().enabled = false;
            // All three purchase buttons are disabled and the first two groups are dimmed to 0.6
            // and locked; CG3 keeps whatever state it had.
            PP_1.MakeItDisable();
            PP_2.MakeItDisable();
            PP_3.MakeItDisable();
            CG1.interactable = false;
            CG2.interactable = false;
            CG1.alpha = 0.6f;
            CG2.alpha = 0.6f;
        } else {
            //Start Game normally
            EnableNormalGamePlay();
        }
    }

    /// <summary>
    /// Ends the power-up tip and saves it as seen, so CompletedInstructions goes straight to normal
    /// play next time.
    /// </summary>
    public void OnPowerUpInstructionShown() {
        C_Overlay.gameObject.SetActive(false);
        PlayerPrefs.SetInt("PowerUpInstructions", 1);
        PlayerPrefs.Save();
        EnableNormalGamePlay();
    }

    /// <summary>
    /// Undoes every spotlight change. Sorting orders return to 2 (C_Swipe to 1), all raycasters and
    /// PauseGR are switched back on, the shine is parked at PosLeft and disabled, and the purchase
    /// buttons return to their defaults.
    /// </summary>
    void EnableNormalGamePlay() {
        SS.StopShining();
        SS.enabled = false;
        SS.ImShine.position = SS.PosLeft.position;
        AdButton.SetActive(true);
        PowerupButton.SetActive(true);
        PP_1.SetBackToDefault();
        PP_2.SetBackToDefault();
        PP_3.SetBackToDefault();
        CG1.interactable = true;
        CG2.interactable = true;
        CG3.interactable = true;
        CG1.alpha = 1f;
        CG2.alpha = 1f;
        Tip3.SetActive(false);
        C_ButtonsVertical.sortingOrder = 2;
        C_Shoot.sortingOrder = 2;
        C_ButtonsHorizontal.sortingOrder = 2;
        C_Swipe.sortingOrder = 1;
        C_Powerups.sortingOrder = 2;

        C_Powerups.GetComponent<GraphicRaycaster>().enabled = true;
        C_Swipe.GetComponent<GraphicRaycaster>().enabled = true;
        C_ButtonsVertical.GetComponent<GraphicRaycaster>().enabled = true;
        C_Shoot.GetComponent<GraphicRaycaster>().enabled = true;
        C_ButtonsHorizontal.GetComponent<GraphicRaycaster>().enabled = true;
        PanelUp.SetActive(true);
        isInstructionShowing = false;
        PauseGR.enabled = true;
        // The timer is rechecked only if it had started before, which pairs with the StartTime
        // clear in the Show_ methods for game mode 1.
        if (UM.TimerStartedOnce) {
            IC.CheckForTimer();
        }
        MakeButtonsTransparent();
    }
}
