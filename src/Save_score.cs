/*
 * Keeps the player's save: six counters are read from PlayerPrefs when the object wakes and
 * written back together by save_on_android, next to state of the level being played that is never
 * written. AddMoney and SaveScores change values and save at once, and each level's best score
 * sits under its own key. It also switches all sound and opens the more-games page.
 */
using UnityEngine;
using System.Collections;

public class Save_score : MonoBehaviour {
    // Saved in PlayerPrefs, each under its own name.
    public int Money;
    public int current_lvl;
    public int Bought_FlashBack;
    public int Bought_SkipLevel;
    public int TotalUsedLevelSkip;
    public int TotalUsedFlashback;
    // The level being played; none of it is saved.
    public bool level_comp;
    public bool level_failed;
    public bool Pause;
    public bool Tutorial;
    public bool FlashBackUsed;
    public int current_score;
    public int StarsCollected;
    public int TotalStars;
    public string MoreGamesURL = "https://play.google.com/store/apps/developer?id=ExampleGameStudio";

    /// <summary>
    /// Loading on wake makes a new object start from the saved values; a missing key reads as 0, so
    /// current_lvl is 0 until assign_vars sets 1.
    /// </summary>
    void Awake() {
        load_game();
    }

    // The first run's values.
    public void assign_vars() {
        Money = 0;
        current_lvl = 1;
        Bought_FlashBack = 0;
        Bought_SkipLevel = 0;
        TotalUsedLevelSkip = 0;
        TotalUsedFlashback = 0;
        // The first run's values are saved at once.
        save_on_android();
    }

    public void load_game() {
        Money = PlayerPrefs.GetInt("Money");
        current_lvl = PlayerPrefs.GetInt("current_lvl");
        Bought_FlashBack = PlayerPrefs.GetInt("Bought_FlashBack");
        Bought_SkipLevel = PlayerPrefs.GetInt("Bought_SkipLevel");
        TotalUsedLevelSkip = PlayerPrefs.GetInt("TotalUsedLevelSkip");
        TotalUsedFlashback = PlayerPrefs.GetInt("TotalUsedFlashback");
    }

    public void save_on_android() {
        PlayerPrefs.SetInt("Money", Money);
        PlayerPrefs.SetInt("current_lvl", current_lvl);
        PlayerPrefs.SetInt("Bought_FlashBack", Bought_FlashBack);
        PlayerPrefs.SetInt("Bought_SkipLevel", Bought_SkipLevel);
        PlayerPrefs.SetInt("TotalUsedLevelSkip", TotalUsedLevelSkip);
        PlayerPrefs.SetInt("TotalUsedFlashback", TotalUsedFlashback);
    }

    public void AddMoney(int amount) {
        Money += amount;
        save_on_android();
    }

    // Each level's record holds its best score; a level with a record is passed.
    string LevelRecord() {
        // Level 3 gives the key "LevelScore3".
        return "LevelScore" + current_lvl;
    }

    public void SaveScores() {
        // Keeps the higher of the new and stored score: stored 250 and new 200 stay 250; a missing
        // key reads 0, so any score creates the record.
        PlayerPrefs.SetInt(LevelRecord(), System.Math.Max(current_score, PlayerPrefs.GetInt(LevelRecord())));
        save_on_android();
    }

    public void SkippingLevel() {
        // Writes 0 only where no record exists, so a skipped level counts as passed without
        // lowering a real best.
        if (!PlayerPrefs.HasKey(LevelRecord()))
            PlayerPrefs.SetInt(LevelRecord(), 0);
    }

    // Switches all sound off, or back on.
    public void sound_fun() {
        // Any volume above 0 goes to 0 and 0 goes to 1, so 0.5 switches off.
        AudioListener.volume = AudioListener.volume > 0 ? 0 : 1;
    }

    public void more_games_fun() {
        Application.OpenURL(MoreGamesURL);
    }
}
