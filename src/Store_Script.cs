/*
 * Runs a store screen with three tabs: balls, tracks and consumable power-ups. Ownership,
 * selection, power-up counts and the credit balance all live in PlayerPrefs. Each purchase reads
 * the balance, subtracts the price, writes it back and saves before it changes what is shown.
 * Balls and tracks are browsed the same way: a current index steps through a list of preview
 * objects with wrap-around, and a Show method turns on one preview and picks a button state by
 * checking the saved selection and ownership keys. Start must run first, because it sizes the
 * lists and loads the values the click handlers use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Store_Script : MonoBehaviour
{    
    /// <summary>
    /// The header images swap between S_Selected and S_NotSelected, and the header texts between
    /// the two colors, so that only the active tab is marked.
    /// </summary>
    [Header("Store UI")]
    public Image ImHeader_Balls;
    public Image ImHeader_Tracks;
    public Image ImHeader_Powerups;
    public Sprite S_Selected;
    public Sprite S_NotSelected;
    public Text TextHeader_Balls;
    public Text TextHeader_Tracks;
    public Text TextHeader_Powerups;
    public Color ColText_Selected;
    public Color ColText_NotSelected;
    public GameObject SectionBall;
    public GameObject SectionTrack;
    public GameObject SectionPowerups;

    [Header("Section Ball")]
    public List<GameObject> Balls;
    public GameObject Button_BallSelected;
    public GameObject Button_BallPurchase;
    public GameObject Button_BallSelect;
    public Text TextStatus_Ball;
    public GameObject LockBall;
    /// <summary>
    /// CurrentBall is a 0-based index into Balls, while SelectedBall is 1-based to match the
    /// Ball_n_Status keys, so index 2 is saved as 3.
    /// </summary>
    public int CurrentBall;
    public int SelectedBall;
    public int PriceBall;
    public int TotalBalls;

    [Header("Section Track")]
    public List<GameObject> Tracks;
    public GameObject Button_TrackSelected;
    public GameObject Button_TrackPurchase;
    public GameObject Button_TrackSelect;
    public Text TextStatus_Track;
    public GameObject LockTrack;
    /// <summary>
    /// Both track fields are 0-based and go into the IsPurchaseTrack_ keys unchanged, unlike the
    /// ball fields.
    /// </summary>
    public int CurrentTrack;
    public int SelectedTrack;
    public int PriceTrack;
    public int TotalTracks;

    [Header("Section Powerup")]
    public GameObject ImCounterLaser;
    public GameObject ImPlusLaser;
    public Text TextCounterLaser;
    public int TotalLasers;
    public int PriceLaser;
    public Text TPriceLaser;

    public GameObject ImCounterStops;
    public GameObject ImPlusStops;
    public Text TextCounterStops;
    public int TotalStops;
    public int PriceStops;
    public Text TPriceStops;

    public GameObject ImCounterJump;
    public GameObject ImPlusJump;
    public Text TextCounterJump;
    public int TotalJump;
    public int PriceJump;
    public Text TPriceJump;

    [Header("Other Elements")]
    public static bool Level_Request;
    public GameObject ButtonUnlockAll;
    public GameObject Popup_Coins;
    /// <summary>
    /// Loop counter shared by ShowBall, ShowTrack and Unlock_All_Balls. None of them calls another
    /// while its loop is running, so sharing it does not clash.
    /// </summary>
    int i;
    public ShowCoins SC;
    public GameObject PowerUpPopup;

    void Start()
    {
        // The counts must be set before ShowBall and ShowTrack run, because both loop up to them.
        TotalBalls = Balls.Count;
        TotalTracks = Tracks.Count;

        // The default of 1 means the first ball. Subtracting one turns the saved 1-based value
        // into a list index.
        SelectedBall = PlayerPrefs.GetInt("Selected_Ball", 1);
        CurrentBall = SelectedBall - 1;
        // The first ball and track 0 are marked owned on every start, so the default selections
        // are always owned.
        PlayerPrefs.SetInt("Ball_1_Status", 1);
        PlayerPrefs.Save();
        ShowBall();

        SelectedTrack = PlayerPrefs.GetInt("Selected_Track", 0);
        CurrentTrack = SelectedTrack;
        PlayerPrefs.SetInt("IsPurchaseTrack_0", 1);
        PlayerPrefs.Save();
        ShowTrack();

        // If the unlock-all purchase has been recorded, every ownership key is rewritten and the
        // unlock button stays hidden.
        if (PlayerPrefs.GetInt("Purchase_All_Balls", 0) == 1)
        {
            ButtonUnlockAll.SetActive(false);
            Unlock_All_Balls();
        }

        // The counts must load before the Check_ calls below, which draw them.
        TotalLasers = PlayerPrefs.GetInt("TotalLasers", 0);
        TotalStops = PlayerPrefs.GetInt("TotalStops", 0);
        TotalJump = PlayerPrefs.GetInt("TotalJumps", 0);

        TPriceLaser.text = PriceLaser.ToString();
        TPriceStops.text = PriceStops.ToString();
        TPriceJump.text = PriceJump.ToString();

        Check_Laser();
        Check_Stops();
        Check_Jump();
       
        // The store always opens on the power-up tab.
        SelectSection_Powerup();

        Ad.Show_Banner();

        // The instructions popup keeps appearing until CompleteShowingPowerups stores the flag.
        if (PlayerPrefs.GetInt("PowerupInstructions", 0) == 0)
        {
            PowerUpPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Marks the popup as seen. Start checks this key, so the popup does not open on later visits.
    /// </summary>
    public void CompleteShowingPowerups()
    {
        PlayerPrefs.SetInt("PowerupInstructions", 1);
        PlayerPrefs.Save();
    }

    #region Select Section
    /// <summary>
    /// Each of the three section methods turns on only its own root and marks only its own header,
    /// leaving exactly one tab visible.
    /// </summary>
    public void SelectSection_Ball()
    {
        SectionBall.SetActive(true);
        SectionTrack.SetActive(false);
        SectionPowerups.SetActive(false);
        TextHeader_Balls.color = ColText_Selected;
        TextHeader_Tracks.color = ColText_NotSelected;
        TextHeader_Powerups.color = ColText_NotSelected;
        ImHeader_Balls.sprite = S_Selected;
        ImHeader_Tracks.sprite = S_NotSelected;
        ImHeader_Powerups.sprite = S_NotSelected;
    }

    public void SelectSection_Track()
    {
        SectionBall.SetActive(false);
        SectionTrack.SetActive(true);
        SectionPowerups.SetActive(false);
        TextHeader_Balls.color = ColText_NotSelected;
        TextHeader_Tracks.color = ColText_Selected;
        TextHeader_Powerups.color = ColText_NotSelected;
        ImHeader_Balls.sprite = S_NotSelected;
        ImHeader_Tracks.sprite = S_Selected;
        ImHeader_Powerups.sprite = S_NotSelected;
    }

    public void SelectSection_Powerup()
    {
        SectionBall.SetActive(false);
        SectionTrack.SetActive(false);
        SectionPowerups.SetActive(true);
        TextHeader_Balls.color = ColText_NotSelected;
        TextHeader_Tracks.color = ColText_NotSelected;
        TextHeader_Powerups.color = ColText_Selected;
        ImHeader_Balls.sprite = S_NotSelected;
        ImHeader_Tracks.sprite = S_NotSelected;
        ImHeader_Powerups.sprite = S_Selected;
    }
    #endregion Select Section
   
    #region Ball Section
    /// <summary>
    /// Navigation wraps around: with 4 balls, Next from index 3 goes to 0, and Previous from 0 goes
    /// to 3.
    /// </summary>
    public void OnClick_Next_Ball()
    {
        CurrentBall++;
        if (CurrentBall >= TotalBalls)
        {
            CurrentBall = 0;
        }
        ShowBall();
    }

    public void OnClick_Previous_Ball()
    {
        CurrentBall--;
        if (CurrentBall < 0)
        {
            CurrentBall = TotalBalls - 1;
        }
        ShowBall();
    }

    /// <summary>
    /// Turns on only the preview at CurrentBall, then picks one of three states. It is selected if
    /// it matches SelectedBall; otherwise it is owned or locked depending on the saved status key,
    /// which defaults to 0, meaning locked.
    /// </summary>
    void ShowBall()
    {
        for (i = 0; i < TotalBalls; i++)
        {
            if (i == CurrentBall)
            {
                Balls[i].SetActive(true);
            }
            else
            {
                Balls[i].SetActive(false);
            }
        }

        // The +1 converts the 0-based index to the 1-based SelectedBall.
        if (CurrentBall + 1 == SelectedBall)
        {
            BallisSelected();
        }
        else
        {
            if (PlayerPrefs.GetInt("Ball_" + (CurrentBall + 1).ToString() + "_Status", 0) == 1)
            {
                BallisPurchased();
            }
            else
            {
                BallisNotPurchased();
            }
        }
    }

    /// <summary>
    /// Each state method leaves exactly one of the Selected, Select and Purchase buttons on. Only
    /// the locked state shows the lock and the price text.
    /// </summary>
    void BallisSelected()
    {
        Button_BallSelected.SetActive(true);
        Button_BallSelect.SetActive(false);
        Button_BallPurchase.SetActive(false);
        TextStatus_Ball.text = string.Empty;
        TextStatus_Ball.gameObject.SetActive(false);
        LockBall.SetActive(false);
    }

    void BallisPurchased()
    {
        Button_BallSelected.SetActive(false);
        Button_BallSelect.SetActive(true);
        Button_BallPurchase.SetActive(false);
        TextStatus_Ball.text = string.Empty;
        TextStatus_Ball.gameObject.SetActive(false);
        LockBall.SetActive(false);
    }

    void BallisNotPurchased()
    {
        Button_BallSelected.SetActive(false);
        Button_BallSelect.SetActive(false);
        Button_BallPurchase.SetActive(true);
        TextStatus_Ball.text = PriceBall.ToString();
        TextStatus_Ball.gameObject.SetActive(true);
        LockBall.SetActive(true);
    }

    /// <summary>
    /// A balance equal to the price is enough: 300 credits and a price of 300 leaves 0. Credits and
    /// ownership are saved together before the analytics calls, and a successful buy selects the
    /// ball at once. With too few credits, only Popup_Coins opens and nothing else changes.
    /// </summary>
    public void OnClick_Purchase_Ball()
    {
        int c = PlayerPrefs.GetInt("Credits", 0);
        if (c >= PriceBall)
        {
            c = c - PriceBall;
            PlayerPrefs.SetInt("Credits", c);
            PlayerPrefs.SetInt("Ball_" + (CurrentBall + 1).ToString() + "_Status", 1);
            PlayerPrefs.Save();

            // All item types share the MadeFirstGameCoinPurchase flag, so this event is logged
            // only for the first purchase of any item.
            if (PlayerPrefs.GetInt("MadeFirstGameCoinPurchase", 0) == 0)
            {
                AnalyticsManager.LogEvent_GA("FirstGameCoinPurchase", "Ball", CurrentBall + 1);
                PlayerPrefs.SetInt("MadeFirstGameCoinPurchase", 1);
                PlayerPrefs.Save();
            }

            AnalyticsManager.LogEvent_GA("ItemPurchased", "Ball_Theme", CurrentBall + 1);

            OnClick_Select_Ball();
        }
        else
        {
            Popup_Coins.SetActive(true);
        }
    }

    /// <summary>
    /// Saves the 1-based selection and redraws, which switches the shown ball to the selected
    /// state.
    /// </summary>
    public void OnClick_Select_Ball()
    {
        SelectedBall = CurrentBall + 1;

        AnalyticsManager.LogEvent_GA("ItemSelected", "Ball_Theme", SelectedBall);

        PlayerPrefs.SetInt("Selected_Ball", SelectedBall);
        PlayerPrefs.Save();
        ShowBall();
    }
    #endregion Ball Section
  
    #region Track Section
    /// <summary>
    /// Wraps around the same way as the ball navigation.
    /// </summary>
    public void OnClick_Next_Track()
    {
        CurrentTrack++;
        if (CurrentTrack >= TotalTracks)
        {
            CurrentTrack = 0;
        }
        ShowTrack();
    }

    public void OnClick_Previous_Track()
    {
        CurrentTrack--;
        if (CurrentTrack < 0)
        {
            CurrentTrack = TotalTracks - 1;
        }
        ShowTrack();
    }

    /// <summary>
    /// Makes the same state choice as ShowBall, but the index is compared and used in the key
    /// directly, with no +1.
    /// </summary>
    void ShowTrack()
    {
        for (i = 0; i < TotalTracks; i++)
        {
            if (i == CurrentTrack)
            {
                Tracks[i].SetActive(true);
            }
            else
            {
                Tracks[i].SetActive(false);
            }
        }

        if (CurrentTrack == SelectedTrack)
        {
            TrackisSelected();
        }
        else
        {
            if (PlayerPrefs.GetInt("IsPurchaseTrack_" + CurrentTrack.ToString(), 0) == 1)
            {
                TrackisPurchased();
            }
            else
            {
                TrackisNotPurchased();
            }
        }
    }

    void TrackisSelected()
    {
        Button_TrackSelected.SetActive(true);
        Button_TrackSelect.SetActive(false);
        Button_TrackPurchase.SetActive(false);
        TextStatus_Track.text = string.Empty;
        TextStatus_Track.gameObject.SetActive(false);
        LockTrack.SetActive(false);
    }

    void TrackisPurchased()
    {
        Button_TrackSelected.SetActive(false);
        Button_TrackSelect.SetActive(true);
        Button_TrackPurchase.SetActive(false);
        TextStatus_Track.text = string.Empty;
        TextStatus_Track.gameObject.SetActive(false);
        LockTrack.SetActive(false);
    }

    void TrackisNotPurchased()
    {
        Button_TrackSelected.SetActive(false);
        Button_TrackSelect.SetActive(false);
        Button_TrackPurchase.SetActive(true);
        TextStatus_Track.text = PriceTrack.ToString();
        TextStatus_Track.gameObject.SetActive(true);
        LockTrack.SetActive(true);
    }

    /// <summary>
    /// Follows the same flow as OnClick_Purchase_Ball, but the analytics receive the 0-based track
    /// index.
    /// </summary>
    public void OnClick_Purchase_Track()
    {
        int c = PlayerPrefs.GetInt("Credits", 0);
        if (c >= PriceTrack)
        {
            c = c - PriceTrack;
            PlayerPrefs.SetInt("Credits", c);
            PlayerPrefs.SetInt("IsPurchaseTrack_" + CurrentTrack.ToString(), 1);
            PlayerPrefs.Save();
            if (PlayerPrefs.GetInt("MadeFirstGameCoinPurchase", 0) == 0)
            {
                AnalyticsManager.LogEvent_GA("FirstGameCoinPurchase", "Track", CurrentTrack);
                PlayerPrefs.SetInt("MadeFirstGameCoinPurchase", 1);
                PlayerPrefs.Save();
            }

            AnalyticsManager.LogEvent_GA("ItemPurchased", "Track_Theme", CurrentTrack);

            OnClick_Select_Track();
        }
        else
        {
            Popup_Coins.SetActive(true);
        }
    }

    public void OnClick_Select_Track()
    {
        SelectedTrack = CurrentTrack;

        AnalyticsManager.LogEvent_GA("ItemSelected", "Track_Theme", CurrentTrack);

        PlayerPrefs.SetInt("Selected_Track", SelectedTrack);
        PlayerPrefs.Save();
        ShowTrack();
    }
    #endregion Track Section

    #region Powerups Sections

    /// <summary>
    /// Power-up purchases log the first-purchase event with a value of 1 instead of an item index.
    /// </summary>
    void CheckForFirstPurchase(string ItemName)
    {
        if (PlayerPrefs.GetInt("MadeFirstGameCoinPurchase", 0) == 0)
        {
            AnalyticsManager.LogEvent_GA("FirstGameCoinPurchase", ItemName, 1);
            PlayerPrefs.SetInt("MadeFirstGameCoinPurchase", 1);
            PlayerPrefs.Save();
        }
    }

    // Laser
    public void Buy_Laser()
    {
        // Credits are written and saved before Add_Laser raises the count, which it saves
        // separately.
        int c = PlayerPrefs.GetInt("Credits", 0);
        if (c >= PriceLaser)
        {
            SC.GetCoinsIncreament();
            c = c - PriceLaser;
            PlayerPrefs.SetInt("Credits", c);
            PlayerPrefs.Save();
            CheckForFirstPurchase("Laser");
            AnalyticsManager.LogEvent_GA("ItemPurchased", "Laser", "Successfull");
            Add_Laser();
        }
        else
        {
            Popup_Coins.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the plus image at zero and the counter otherwise; for example, 3 lasers shows "3".
    /// </summary>
    void Check_Laser()
    {
        if (TotalLasers == 0)
        {
            ImCounterLaser.SetActive(false);
            ImPlusLaser.SetActive(true);
        }
        else
        {
            ImCounterLaser.SetActive(true);
            ImPlusLaser.SetActive(false);
            TextCounterLaser.text = TotalLasers.ToString();
        }
    }

    /// <summary>
    /// Increments the count, saves it under the same TotalLasers key Start reads, then redraws.
    /// </summary>
    void Add_Laser()
    {
        TotalLasers++;
        PlayerPrefs.SetInt("TotalLasers", TotalLasers);
        PlayerPrefs.Save();
        Check_Laser();
    }
   
    // Stops
    public void Buy_Stops()
    {
        // Follows the same flow as Buy_Laser, using the stop price and count.
        int c = PlayerPrefs.GetInt("Credits", 0);
        if (c >= PriceStops)
        {
            SC.GetCoinsIncreament();
            c = c - PriceStops;
            PlayerPrefs.SetInt("Credits", c);
            PlayerPrefs.Save();
            CheckForFirstPurchase("Stop");
            AnalyticsManager.LogEvent_GA("ItemPurchased", "Stop", "Successfull");
            Add_Stops();
        }
        else
        {
            Popup_Coins.SetActive(true);
        }
    }

    /// <summary>
    /// Uses the same zero check as Check_Laser, applied to the stop count.
    /// </summary>
    void Check_Stops()
    {
        if (TotalStops == 0)
        {
            ImCounterStops.SetActive(false);
            ImPlusStops.SetActive(true);
        }
        else
        {
            ImCounterStops.SetActive(true);
            ImPlusStops.SetActive(false);
            TextCounterStops.text = TotalStops.ToString();
        }
    }

    /// <summary>
    /// Saves at once, like Add_Laser, so the bought stop is kept with the spent credits.
    /// </summary>
    void Add_Stops()
    {
        TotalStops++;
        PlayerPrefs.SetInt("TotalStops", TotalStops);
        PlayerPrefs.Save();
        Check_Stops();
    }
    
    // Jump
    public void Buy_Jump()
    {
        // Follows the same flow as Buy_Laser, using the jump price and count.
        int c = PlayerPrefs.GetInt("Credits", 0);
        if (c >= PriceJump)
        {
            SC.GetCoinsIncreament();
            c = c - PriceJump;
            PlayerPrefs.SetInt("Credits", c);
            PlayerPrefs.Save();
            CheckForFirstPurchase("Jump");
            AnalyticsManager.LogEvent_GA("ItemPurchased", "Jump", "Successfull");
            Add_Jump();
        }
        else
        {
            Popup_Coins.SetActive(true);
        }
    }

    /// <summary>
    /// Uses the same zero check as Check_Laser, applied to the jump count.
    /// </summary>
    void Check_Jump()
    {
        if (TotalJump == 0)
        {
            ImCounterJump.SetActive(false);
            ImPlusJump.SetActive(true);
        }
        else
        {
            ImCounterJump.SetActive(true);
            ImPlusJump.SetActive(false);
            TextCounterJump.text = TotalJump.ToString();
        }
    }

    /// <summary>
    /// Also saves at once; the key matches the "TotalJumps" read in Start.
    /// </summary>
    void Add_Jump()
    {
        TotalJump++;
        PlayerPrefs.SetInt("TotalJumps", TotalJump);
        PlayerPrefs.Save();
        Check_Jump();
    }

    #endregion Powerups Sections

    #region Others Click Events
    public void OnClick_MainMenu()
    {
        AnalyticsManager.LogEvent_GA("Button_Click", "From_Store", "MainMenu");
        // MainMenu and Play load the same level with the same arguments. Only Level_Request
        // differs: false here, true in OnClick_Play.
        Level_Request = false;
        // A Loading_Manager must be in the scene; otherwise FindObjectOfType returns null and this
        // call throws.
        FindObjectOfType<Loading_Manager>().Load_Level(1, 0.1f, false, false);
    }

    public void OnClick_Play()
    {
        AnalyticsManager.LogEvent_GA("Button_Click", "From_Store", "Play");
        Level_Request = true;
        FindObjectOfType<Loading_Manager>().Load_Level(1, 0.1f, false, false);
    }

    public void OnClick_Settings()
    {
        AnalyticsManager.LogEvent_GA("Button_Click", "From_Store", "Settings");
        // A SettingsCanvas must be in the scene for the same reason.
        FindObjectOfType<SettingsCanvas>().OpenSettings();
    }
    #endregion Others Click Events
  
    #region IAP 

    public void OnClick_UnlockAll()
    {        
        // Only starts the purchase flow. Ownership is written in Unlock_All_Balls, not here.
        FindObjectOfType<Unity_IAP>().BuyUnlockAll();        
    }

    /// <summary>
    /// Writes ownership for every ball and every track. Ball keys run from 1 to TotalBalls and
    /// track keys from 0 to TotalTracks - 1, matching each section's numbering; for example, 5
    /// balls write Ball_1 to Ball_5. The selection is left as it was, and both views are redrawn so
    /// the locks disappear at once.
    /// </summary>
    public void Unlock_All_Balls()
    {
        ButtonUnlockAll.SetActive(false);
        for (i = 1; i <= TotalBalls; i++)
        {
            PlayerPrefs.SetInt("Ball_" + i.ToString() + "_Status", 1);
        }
        for (i = 0; i < TotalTracks; i++)
        {
            PlayerPrefs.SetInt("IsPurchaseTrack_" + i.ToString(), 1);
        }
        PlayerPrefs.Save();
        ShowBall();
        ShowTrack();
    }
    #endregion IAP

    #region MoreGame UI
    public void On_More_Games_Clicked(string EventName)
    {
        // Opens an external store page in the platform's browser or store app, then logs the
        // click.
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
        AnalyticsManager.LogEvent_GA("PromotionClicks", "MoreGames", "Store");
    }
    #endregion MoreGame UI

    #region VideoAd_analytics_buttonTask
    public void Track_VideoAd_Button()
    {

        // Both tracking methods only log an analytics event, one per button, and change no store
        // state.
        AnalyticsManager.LogEvent_GA("RewardedVideo", "Store_VideoAd_Button", "Click");
    }
    public void Track_VideoAd_PopupButton()
    {
        AnalyticsManager.LogEvent_GA("RewardedVideo", "Store_NotEnoughCoins_Popup", "Click");
    }
    #endregion VideoAd_analytics_buttonTask
}
