/*
 * Runs the end-of-level flow of a gameplay scene around the shared Save_score object. Start caches
 * and hides the result, flashback and pause panels and clears the level flags. Each frame, Update
 * shows the panel that matches level_comp or level_failed. While CanClick is false, a tally
 * reveals the score, the star bonus and the total in half-second steps; it ends by setting
 * CanClick. While CanClick is true, mouse clicks are raycast through the UI camera and dispatched
 * by the hit object's name to purchases, a confirm dialog, scene loads or a flashback. ResetText
 * clears the tally state and must run before a new tally can start.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Only saves, HouseAds and AYS come from the Inspector. The panels are looked up by name in Start,
/// so any panel missing from the scene leaves a null field, and the SetActive call on it throws.
/// </summary>
public class level_complete : MonoBehaviour {
    public Save_score saves;
    private GameObject UI_target;
    public UISprite yourSprite;
    private GameObject LimitedOffer;
    private GameObject GameCompleteScreen;
    private GameObject LevelFinishScreen;
    private GameObject LevelFailedScreen;
    public GameObject HouseAds;
    [HideInInspector]
    public GameObject FlashBackScreen;
    private GameObject PauseScreen;
    private GameObject wheel_obj;
    private GameObject HUD;
    private GameObject UIROOT;
    private GameObject SendBTN;
    private GameObject TempCar;
    [HideInInspector]
    public bool CanClick;
    /// <summary>
    /// Tally step counter: 0 before the first step, then 1 to 3, then 5 once finished so that no
    /// step branch matches again.
    /// </summary>
    private int SC_Count;
    private float SC_Timer;
    /// <summary>
    /// Holds the running score as a float so the star multiplier can be applied before rounding up.
    /// </summary>
    private float Tot;
    public GameObject AYS;
    /// <summary>
    /// Together with FlashBackButtonPressed, records which action the open AYS dialog confirms,
    /// because AYS_Yes is a single button for both.
    /// </summary>
    private bool SkipButtonPressed;
    private bool FlashBackButtonPressed;
    public int FinalLevel=100;
    /// <summary>
    /// Set when the dialog opens while none of the item is owned, so that AYS_Yes starts a purchase
    /// instead of spending the item.
    /// </summary>
    private bool NotOwned;
    /// <summary>
    /// Accumulates frame time until AllowMoreGamesButton turns on. Nothing shown turns that flag
    /// off again.
    /// </summary>
    private float MG_Timer;
    private bool AllowMoreGamesButton;

    /// <summary>
    /// Every panel is found before any is deactivated. GameObject.Find only returns active objects,
    /// so these cached references are the only way to reach the panels afterwards.
    /// </summary>
    void Start() {
        wheel_obj = GameObject.Find("Wheely");
        HUD = GameObject.Find("HUD");
        UIROOT = GameObject.Find("UI Root");
        // Clears both flags so a stale result does not make Update show a panel on the first
        // frame.
        saves.level_comp = false;
        saves.level_failed = false;
        GameCompleteScreen = GameObject.Find("NGUI_GameCompleteScreen");
        LevelFinishScreen = GameObject.Find("NGUI_LevelFinishedScreen");
        LevelFailedScreen = GameObject.Find("NGUI_LevelFailedScreen");
        FlashBackScreen = GameObject.Find("NGUI_FlashBack");
        PauseScreen = GameObject.Find("NGUI_PauseScreen");
        GameCompleteScreen.SetActive(false);
        LevelFinishScreen.SetActive(false);
        LevelFailedScreen.SetActive(false);
        FlashBackScreen.SetActive(false);
        PauseScreen.SetActive(false);
        // PopOpen is 0 while no result popup is up. Update sets it to 1 when a result appears, and
        // SelectFlashBack sets it back to 0.
        PlayerPrefs.SetInt("PopOpen", 0);
    }

    /// <summary>
    /// Resets the labels and counters every time the component is enabled. Labels that are inactive
    /// at that moment are not found and keep their text.
    /// </summary>
    void OnEnable() {
        ResetText();
    }

    /// <summary>
    /// Does nothing once current_lvl reaches FinalLevel. For example, with FinalLevel 100, level 99
    /// advances to 100, and a later call at 100 is ignored.
    /// </summary>
    public void NextLevel() {
        if (saves.current_lvl < FinalLevel) {
            UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
            saves.level_comp = false;
            saves.current_lvl++;
            // The level is incremented and written to PlayerPrefs before the load starts, so the
            // loaded scene reads the new value.
            PlayerPrefs.SetString("PreviousScene", Application.loadedLevelName);
            PlayerPrefs.SetInt("current_lvl", saves.current_lvl);
            PlayerPrefs.SetInt("LoadSceneNumber", 4);
            StartCoroutine(LoadingLevel("LoadingScene"));
        } 
    }

    void Update() {
        // Clicks on more_btn are ignored during the first three seconds of accumulated frame time.
        if (!AllowMoreGamesButton) {
            MG_Timer += Time.deltaTime;
            if (MG_Timer > 3.0f) {
                MG_Timer = 0.0f;
                AllowMoreGamesButton = true;
            }
        } 
        // Runs on every frame while level_failed stays set, so the panel is reactivated and
        // StartAds is called again each frame until a flashback or a scene change clears the flag.
        if (saves.level_failed) {
            LevelFailedScreen.SetActive(true);
            HouseAds.SetActive(true);
            PlayerPrefs.SetInt("PopOpen", 1);
            // The lookup succeeds only because HouseAds was activated on the line above.
            GameObject Ads = GameObject.Find("HouseAds");
            Ads.GetComponent<houseadnew>().StartAds();
        }
        if (saves.level_comp) {
            PlayerPrefs.SetInt("PopOpen",1);
            // Completing level 15 shows the game-complete panel and checks achievements instead of
            // showing the normal finish panel.
            if (saves.current_lvl == 15) {
                GameCompleteScreen.SetActive(true);
                HouseAds.SetActive(true);
                GameObject GoogleGames = GameObject.Find("GoogleGamesManager");
                GoogleGames.GetComponent<GoogleScript>().SendScore = true;
                GoogleGames.GetComponent<GoogleScript>().CheckAchievements();
            } else {
                    LevelFinishScreen.SetActive(true);
                HouseAds.SetActive(true);
            }
        }
        // The tally and the click handling never run in the same frame, so result buttons only
        // respond after step 3 of the tally has set CanClick.
        if (CanClick) {
            // Buttons are told apart only by the name of the transform the ray hits first.
            // Renaming a button object in the scene silently disables its branch below.
            Camera cam = GameObject.Find("UICamera").camera;
            RaycastHit hit;
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray,out hit)){
                Debug.Log(hit.transform.name);

                // The sale flags are written before the purchase outcome is known, and the offer
                // panel is hidden right away.
                if(hit.transform.name=="LimitedBG"){
                    UIROOT.GetComponent<HUD_CameraScript>().BuySoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().BuySound);
                    PlayerPrefs.SetInt("salecoins",100000 );
                    Unibiller.initiatePurchase("pack_10", string.Empty);
                    PlayerPrefs.SetInt("saletime",0);
                    LimitedOffer = GameObject.Find("NGUI_LimitedOffer");
                    if (LimitedOffer != null)
                    {
                        LimitedOffer.SetActive(false);
                    }

                }
                if(hit.transform.name=="LimitedQuit"){
                    LimitedOffer = GameObject.Find("NGUI_LimitedOffer");
                    
                    if (LimitedOffer != null)
                    {
                        LimitedOffer.SetActive(false);
                    }
                }
                // Acts on whichever action is pending. If the item is owned, it is spent and the
                // dialog closes. If not, a purchase starts and NotOwned is cleared, while the
                // dialog and the pending flag stay as they are.
                if (hit.transform.name == "AYS_Yes"){
                    PlayerPrefs.SetString("PreviousScene", Application.loadedLevelName);
                    if(SkipButtonPressed){
                        if(!NotOwned){
                            UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                            SkipButtonPressed = false;
                            FlashBackButtonPressed = false;
                            AYS.SetActive(false);
                            saves.TotalUsedLevelSkip++;
                            GameObject GoogleGames = GameObject.Find("GoogleGamesManager");
                            GoogleGames.GetComponent<GoogleScript>().CheckAchievements();
                            // SkipLevel checks Bought_SkipLevel again and does nothing if it is
                            // zero.
                            SkipLevel();
                        } else {
                            UIROOT.GetComponent<HUD_CameraScript>().BuySoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().BuySound);
                            NotOwned = false;
                            Unibiller.initiatePurchase("pack_8", string.Empty);
                        }
                    }
                    // The skip branch above clears FlashBackButtonPressed, so at most one of the
                    // two branches acts on a single click.
                    if (FlashBackButtonPressed){
                        if(!NotOwned){
                            UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                            SkipButtonPressed = false;
                            FlashBackButtonPressed = false;
                            AYS.SetActive(false);
                            saves.TotalUsedFlashback++;
                            GameObject GoogleGames = GameObject.Find("GoogleGamesManager");
                            GoogleGames.GetComponent<GoogleScript>().CheckAchievements();
                            GameObject Ads=GameObject.Find("HouseAds");
                            // Clears startadonce on the house-ads component before the flashback
                            // is activated.
                            Ads.GetComponent<houseadnew>().startadonce=false;
                            ActivateFlashBack();
                        } else {
                            UIROOT.GetComponent<HUD_CameraScript>().BuySoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().BuySound);
                            NotOwned=false;
                            Unibiller.initiatePurchase("pack_7", string.Empty);
                        }
                    }
                }
                // Cancelling clears every pending flag, so the next dialog starts from a clean
                // state.
                if (hit.transform.name == "AYS_No"){
                    UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                    AYS.SetActive(false);
                    SkipButtonPressed = false;
                    FlashBackButtonPressed = false;
                    NotOwned = false;
                }
                // Reached after ActivateFlashBack has shown the flashback screen. It hands control
                // back to the car, restores the camera and resumes play.
                if (hit.transform.name == "SelectFlashBack") {
                    Debug.Log("IN");
                    UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                    FlashBackScreen.SetActive(false);
                    TempCar = GameObject.Find("Car");
                    TempCar.GetComponent<MainCarScript>().ActivateFlashBack = false;
                    TempCar.GetComponent<MainCarScript>().FlashBackDrive = true;
                    TempCar.GetComponent<MainCarScript>().FBD = true;
                    PlayerPrefs.SetInt("ActivateFlashBack", 0);
                    PlayerPrefs.SetInt("PopOpen", 0);
                    GameObject NGUI = GameObject.Find("UI Root");
                    // TempCar is replaced by the car object stored on MainCarScript, which is a
                    // different object from the one named Car.
                    TempCar = GameObject.Find("Car").GetComponent<MainCarScript>().TempCar;
                    // GearMode 1 selects the back view and GearMode 2 the front view. Any other
                    // gear mode leaves the camera flags as they were.
                    if (TempCar.GetComponent<CarController>().GearMode == 1){
                        NGUI.GetComponent<HUD_CameraScript>().GotoBack = true;
                        NGUI.GetComponent<HUD_CameraScript>().GotoFront = false;
                        NGUI.GetComponent<HUD_CameraScript>().GotoLeft = false;
                        NGUI.GetComponent<HUD_CameraScript>().GotoRight = false;
                        NGUI.GetComponent<HUD_CameraScript>().GotoTop = false;
                    } else if (TempCar.GetComponent<CarController>().GearMode == 2) {
                        NGUI.GetComponent<HUD_CameraScript>().GotoBack = false;
                        NGUI.GetComponent<HUD_CameraScript>().GotoFront = true;
                        NGUI.GetComponent<HUD_CameraScript>().GotoLeft = false;
                        NGUI.GetComponent<HUD_CameraScript>().GotoRight = false;
                        NGUI.GetComponent<HUD_CameraScript>().GotoTop = false;
                    }
                    saves.Pause = false;
                    // Once CanClick is false and both level flags are clear, Update runs neither
                    // the tally nor the click handling until a new result is flagged.
                    CanClick = false;
                    if (saves.Tutorial){
                        GameObject Tut=GameObject.Find("NGUI_Tutorial");
                        Tut.GetComponent<TutorialScript>().NextTutorial();
                    }
                }
                if (hit.transform.name == "quit_btn") {
                    UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                    ResetText();
                    PlayerPrefs.SetInt("LoadSceneNumber", 5);
                    StartCoroutine(LoadingLevel("LoadingScene"));
                }
                // Flashback and skip are offered only while the level is failed.
                if(saves.level_failed){
                    if (hit.transform.name == "FlashBack_btn") {
                        UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                        AYS.SetActive(true);
                        FlashBackButtonPressed = true;
                        // Only the wording changes with the count: 1 gives "1 flashback left", and
                        // 3 gives "3 flashbacks left".
                        if (saves.Bought_FlashBack >= 1){
                            AYS.transform.Find("aysbg").transform.Find("Label1").GetComponent<UILabel>().text = "Are you sure you want to use a flashback?";
                            if(saves.Bought_FlashBack==1)
                                AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "You have " + saves.Bought_FlashBack + " flashback left.";
                            else
                                AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "You have " + saves.Bought_FlashBack + " flashbacks left.";
                        } else {
                            // This is the state that makes AYS_Yes start the pack_7 purchase.
                            NotOwned=true;
                            AYS.transform.Find("aysbg").transform.Find("Label1").GetComponent<UILabel>().text = "You do not have a flashback";
                            AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "Would you like to buy 10?";
                        }
                    }
                    if (hit.transform.name == "Skip_btn") {
                        UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                        AYS.SetActive(true);
                        SkipButtonPressed = true;
                        if (saves.Bought_SkipLevel >= 1){
                            AYS.transform.Find("aysbg").transform.Find("Label1").GetComponent<UILabel>().text = "Are you sure you want to skip the level?";
                            if(saves.Bought_SkipLevel==1)
                                AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "You can skip " + saves.Bought_SkipLevel + " more time.";
                            else
                                AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "You can skip " + saves.Bought_SkipLevel + " more times.";
                        } else {
                            NotOwned=true;
                            AYS.transform.Find("aysbg").transform.Find("Label1").GetComponent<UILabel>().text = "You cannot skip the level";
                            AYS.transform.Find("aysbg").transform.Find("Label2").GetComponent<UILabel>().text = "Would you like to buy 5?";
                        }
                    }
                }

                // These buttons are shared by the completed and failed panels.
                if (saves.level_comp || saves.level_failed) {
                    if (hit.transform.name == "more_btn"){
                        if(AllowMoreGamesButton){
                            UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                            saves.more_games_fun();
                        }
                    }
                    if (hit.transform.name == "select_btn") {
                        UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                        // The flag is cleared before leaving so that Update cannot show the finish
                        // panel again while the scene changes.
                        saves.level_comp = false;
                        PlayerPrefs.SetInt("LoadSceneNumber", 2);
                        LoadScreen.LoadLevel("level_selection","showadvertisement");

                    }
                    if (hit.transform.name == "customize_btn") {
                        UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                        saves.level_comp = false;
                        PlayerPrefs.SetInt("LoadSceneNumber", 1);
                        LoadScreen.LoadLevel("CustomizeMenu", "showadvertisement");
                    }
                    // Same advance as NextLevel, but the scene is chosen by World.world: 1 loads
                    // GameLevel, 2 loads GameLevel2, 3 loads GameLevel3, and any other value also
                    // loads GameLevel3.
                    if (hit.transform.name == "next_btn" && (saves.current_lvl < FinalLevel)) {
                        UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                        saves.level_comp = false;
                        saves.current_lvl++;
                        PlayerPrefs.SetString("PreviousScene", Application.loadedLevelName);
                        PlayerPrefs.SetInt("current_lvl", saves.current_lvl);
                        PlayerPrefs.SetInt("LoadSceneNumber", 4);
                        if (World.world == 1){
                            LoadScreen.LoadLevel("GameLevel","showadvertisement");
                        } else if (World.world == 2||World.world==3) {
                            LoadScreen.LoadLevel("GameLevel" + World.world.ToString(), "showadvertisement");
                        } else {
                            LoadScreen.LoadLevel("GameLevel3", "showadvertisement");
                        }
                    }
                    // Reloads LoadScreen.curLevel without a click sound and without changing any
                    // flag.
                    if (hit.transform.name == "replay_btn") {
                        LoadScreen.LoadLevel(LoadScreen.curLevel, "showadvertisement");
                    }
                } else {
                    // Reachable only while neither result flag is set, for example during pause.
                    if (hit.transform.name == "reset_btn") {
                        UIROOT.GetComponent<HUD_CameraScript>().ClickSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().ClickSound);
                        PlayerPrefs.SetInt("LoadSceneNumber", 4);
                        StartCoroutine(LoadingLevel("LoadingScene"));
                    }
                }
            }
        } else {
            // The score tally. Each step plays a pop sound and reveals one more label.
            if (saves.level_comp || saves.level_failed) {
                PlayerPrefs.SetInt("PopOpen",1);
                GameObject GameScoreLabel = GameObject.Find("SC_GameScore");
                GameObject StarLabel = GameObject.Find("SC_Star");
                GameObject TotalLabel = GameObject.Find("SC_Total");

                // Before the first step the star label shows zero out of the level's total.
                if (SC_Count == 0)
                    StarLabel.GetComponent<UILabel>().text = "0/" + saves.TotalStars.ToString();

                SC_Timer += Time.deltaTime;
                // One step every half second, so the three steps take about 1.5 seconds.
                if (SC_Timer > 0.5f) {
                    SC_Timer = 0.0f;
                    SC_Count++;
                    UIROOT.GetComponent<HUD_CameraScript>().POPSoundSource.PlayOneShot(UIROOT.GetComponent<HUD_CameraScript>().POPSound);
                    if (SC_Count == 1) {
                        GameScoreLabel.GetComponent<UILabel>().text = saves.current_score.ToString();
                        Tot = saves.current_score;
                    }else if (SC_Count == 2) {
                        // Each star is shown as a 10% bonus. For example, 3 of 5 stars displays
                        // "3/5 +30%".
                        if(saves.StarsCollected>0)
                            StarLabel.GetComponent<UILabel>().text = "" + saves.StarsCollected + "/" + saves.TotalStars + " +" + (saves.StarsCollected * 10) + "%";
                        else
                            StarLabel.GetComponent<UILabel>().text = "" + saves.StarsCollected + "/" + saves.TotalStars;
                    } else if (SC_Count == 3) {
                        // The multiplier is 1 plus 0.1 per star. With a score of 101 and 5 stars,
                        // Tot becomes 151.5 and the total shown is 152.
                        float TempAdj = 1 + (saves.StarsCollected / 10.0f);
                        if(saves.StarsCollected>0)
                            Tot = Tot * TempAdj;

                        TotalLabel.GetComponent<UILabel>().text = "" + Mathf.CeilToInt(Tot);
                        // The bonus total replaces current_score, so the save and the money credit
                        // below use it.
                        saves.current_score = Mathf.CeilToInt(Tot);

                        // Only a completed level is saved and paid out. A failed level shows its
                        // tally without either.
                        if (saves.level_comp) {
                            saves.SaveScores();
                            saves.AddMoney(saves.current_score);
                            GameObject GoogleGames = GameObject.Find("GoogleGamesManager");
                            GoogleGames.GetComponent<GoogleScript>().CheckAchievements();
                        }
                        SC_Count = 5;
                        // Hands control to the click half of Update from the next frame on.
                        CanClick = true;
                    }
                }
            }
        } 
    }
    /// <summary>
    /// Labels that cannot be found, because they are missing or inactive, are skipped. The counters
    /// are always reset.
    /// </summary>
    public void ResetText(){
        GameObject FlashbackLabel = GameObject.Find("SC_Flashback");
        GameObject GameScoreLabel = GameObject.Find("SC_GameScore");
        GameObject StarLabel = GameObject.Find("SC_Star");
        GameObject TotalLabel = GameObject.Find("SC_Total");
        if (FlashbackLabel != null)
            FlashbackLabel.GetComponent<UILabel>().text = "No";
        if (GameScoreLabel != null)
            GameScoreLabel.GetComponent<UILabel>().text = "0";
        if (StarLabel != null)
            StarLabel.GetComponent<UILabel>().text = "0/0";
        if (TotalLabel != null)
            TotalLabel.GetComponent<UILabel>().text = "0";
        SC_Timer = 0.0f;
        SC_Count = 0;
        // Clearing CanClick means a tally starts again as soon as a level flag is set.
        CanClick = false;
    }
    /// <summary>
    /// Spends one skip only when at least one is owned. The count is saved before the level
    /// advances and the next scene loads, using the same world-to-scene mapping as next_btn.
    /// </summary>
    public void SkipLevel(){
        if(saves.Bought_SkipLevel>=1){
            saves.Bought_SkipLevel--;
            saves.save_on_android();
            saves.SkippingLevel();
            saves.level_comp = false;
            saves.level_failed = false;
            saves.current_lvl++;
            PlayerPrefs.SetInt("current_lvl", saves.current_lvl);

            PlayerPrefs.SetInt("LoadSceneNumber", 4);
            if (World.world == 1){
                LoadScreen.LoadLevel("GameLevel", "showadvertisement");
            } else if (World.world == 2 || World.world == 3) {
                LoadScreen.LoadLevel("GameLevel" + World.world.ToString(), "showadvertisement");
            } else {
                LoadScreen.LoadLevel("GameLevel3", "showadvertisement");
            }
        }
    }
    /// <summary>
    /// Spends one flashback only when at least one is owned. It restores the car's health from
    /// HealthOriginal, flags the flashback on the car and in PlayerPrefs, and swaps the failed
    /// panel for the flashback screen.
    /// </summary>
    public void ActivateFlashBack() {
        if (saves.Bought_FlashBack >= 1) {
            TempCar = GameObject.Find("Car").GetComponent<MainCarScript>().TempCar;
            saves.Bought_FlashBack--;
            saves.save_on_android();
            // Health is read and written on the car stored in MainCarScript.TempCar before TempCar
            // is reassigned to the object named Car.
            TempCar.GetComponent<ParkingSpot>().HealthAmmount = TempCar.GetComponent<ParkingSpot>().HealthOriginal;
            TempCar.GetComponent<ParkingSpot>().ChangeHealthBarWidth(123456);
            TempCar = GameObject.Find("Car");
            TempCar.GetComponent<MainCarScript>().ActivateFlashBack = true;
            PlayerPrefs.SetInt("ActivateFlashBack", 1);
            // Clearing level_failed stops Update from reshowing the failed panel on the next
            // frame.
            saves.level_failed = false;
            FlashBackScreen.SetActive(true);
            LevelFailedScreen.SetActive(false);
            HouseAds.SetActive(false);
            saves.FlashBackUsed = true;
            ResetText();
            // Must follow ResetText, which clears CanClick. Without it, the SelectFlashBack click
            // would never be handled.
            CanClick = true;
        }
    }
    /// <summary>
    /// Loads the named scene additively, so the current scene stays loaded. The log line runs only
    /// after the asynchronous load finishes.
    /// </summary>
    private IEnumerator LoadingLevel(string Name) {
        AsyncOperation async = Application.LoadLevelAdditiveAsync(Name);
        yield return async;
        Debug.Log("Loading complete");
    }
}
