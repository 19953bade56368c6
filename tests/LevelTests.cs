/*
 * Drives the GameLevel scene through the start program's commands and checks how the level's end
 * is handled: the tally and screens shown, money and best scores saved, the skip and flashback
 * dialogs, purchases asked for, and the scenes each button loads. Each test starts in MainMenu,
 * loads GameLevel in the constructor, then usually ends the level by setting level_comp or
 * level_failed and waiting 2 seconds. Results are read back from shown objects, label texts,
 * PlayerPrefs and the printed log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {
    /// <summary>
    /// Runs after the base constructor has started MainMenu, so the scripts found are the level's
    /// own.
    /// </summary>
    public LevelTests() { Run("load GameLevel"); }

    // The game reports the level's end; the tally takes under 2 s.
    static string End(string how) { return Run("set Save_score." + how + " true", "wait 2"); }

    [Fact]
    public void Start_hides_the_screens_and_resets_the_tally() {
        // PopOpen is set before a second load to check the start clears it to 0.
        PlayerPrefs.SetInt("PopOpen", 1);
        Run("load GameLevel");
        foreach (string screen in new[] { "NGUI_GameCompleteScreen", "NGUI_LevelFinishedScreen", "NGUI_LevelFailedScreen", "NGUI_FlashBack", "NGUI_PauseScreen" })
            Assert.False(Shown(screen));
        Assert.Equal(0, Pref("PopOpen"));
        Assert.Equal(new[] { "No", "0", "0/0", "0" }, new[] { Text("SC_Flashback"), Text("SC_GameScore"), Text("SC_Star"), Text("SC_Total") });
        Assert.False(Script<level_complete>().CanClick);
    }

    [Fact]
    public void A_completed_level_tallies_saves_and_pays_its_score() {
        // With 3 stars possible and none collected the tally shows "0/3" and a total equal to the
        // score, 200, which is paid and kept as LevelScore1 since the level is 1.
        Run("set Save_score.current_score 200", "set Save_score.TotalStars 3");
        string printed = End("level_comp");
        Assert.True(Shown("NGUI_LevelFinishedScreen") && Shown("HouseAds"));
        Assert.Equal(new[] { "200", "0/3", "200" }, new[] { Text("SC_GameScore"), Text("SC_Star"), Text("SC_Total") });
        Assert.Equal(200, Pref("Money"));
        Assert.Equal(200, Pref("LevelScore1"));
        Assert.Contains("achievements checked", printed);
        Assert.True(Script<level_complete>().CanClick);
    }

    [Theory]
    [InlineData(250, 3, "3/3 +30%", 325)]
    [InlineData(333, 1, "1/3 +10%", 367)]
    public void Stars_add_10_percent_each_to_the_total_rounded_up(int score, int stars, string starsShown, int total) {
        Run("set Save_score.current_score " + score, "set Save_score.StarsCollected " + stars, "set Save_score.TotalStars 3");
        End("level_comp");
        Assert.Equal(starsShown, Text("SC_Star"));
        Assert.Equal(total.ToString(), Text("SC_Total"));
        Assert.Equal(total, Pref("Money"));
    }

    [Fact]
    public void Level_15_shows_the_game_complete_screen_and_sends_the_score() {
        // At level 15 the game complete screen shows instead of the level finished one, and the
        // score is sent.
        Run("set Save_score.current_lvl 15");
        Assert.Contains("Google Play Games: score sent", End("level_comp"));
        Assert.True(Shown("NGUI_GameCompleteScreen"));
        Assert.False(Shown("NGUI_LevelFinishedScreen"));
    }

    [Fact]
    public void A_failed_level_shows_its_screen_and_one_ad_and_pays_nothing() {
        // A failed level still shows the total, 100 plus 10% for one star is 110, but pays nothing
        // and writes no record.
        Run("set Save_score.current_score 100", "set Save_score.StarsCollected 1");
        string printed = End("level_failed");
        Assert.True(Shown("NGUI_LevelFailedScreen") && Shown("HouseAds"));
        // Exactly one ad line, as houseadnew prints only while startadonce is unset.
        Assert.Single(printed.Split('\n'), line => line == "house ad shown");
        Assert.Equal("110", Text("SC_Total"));
        Assert.Equal(0, Pref("Money"));
        Assert.False(PlayerPrefs.HasKey("LevelScore1"));
    }

    [Fact]
    public void Skip_uses_a_skip_and_loads_the_next_level() {
        // With 2 skips owned the dialog counts both; Yes leaves 1 owned, 1 used, level 2, and a
        // LevelScore1 record written for the skipped level.
        Run("set Save_score.Bought_SkipLevel 2");
        End("level_failed");
        Run("click Skip_btn");
        Assert.Equal("You can skip 2 more times.", Text("Label2"));
        string printed = Run("click AYS_Yes");
        Assert.Contains("achievements checked", printed);
        Assert.Contains("scene GameLevel loaded", printed);
        Assert.Equal(new[] { 1, 1, 2 }, new[] { Pref("Bought_SkipLevel"), Pref("TotalUsedLevelSkip"), Pref("current_lvl") });
        Assert.True(PlayerPrefs.HasKey("LevelScore1"));
    }

    [Fact]
    public void The_dialog_says_one_left_or_more() {
        // One left uses the singular wording for both skip and flashback.
        Run("set Save_score.Bought_SkipLevel 1", "set Save_score.Bought_FlashBack 1");
        End("level_failed");
        Run("click Skip_btn");
        Assert.Equal("You can skip 1 more time.", Text("Label2"));
        Run("click AYS_No");
        Assert.False(Shown("AYS"));
        Run("click FlashBack_btn");
        Assert.Equal("You have 1 flashback left.", Text("Label2"));
    }

    [Fact]
    public void With_none_owned_Yes_starts_an_unpaid_purchase_and_the_dialog_stays() {
        // With none owned, Yes asks for a pack that is never paid, so the dialog stays open and
        // both counts stay 0.
        End("level_failed");
        Run("click Skip_btn");
        Assert.Equal("Would you like to buy 5?", Text("Label2"));
        Assert.Contains("purchase of pack_8 asked for: not paid", Run("click AYS_Yes"));
        Assert.True(Shown("AYS"));
        Run("click AYS_No", "click FlashBack_btn");
        Assert.Equal("Would you like to buy 10?", Text("Label2"));
        Assert.Contains("purchase of pack_7 asked for: not paid", Run("click AYS_Yes"));
        Assert.True(Shown("AYS"));
        Assert.Equal(new[] { 0, 0 }, new[] { Pref("Bought_SkipLevel"), Pref("Bought_FlashBack") });
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void Flashback_restores_the_car_and_starts_the_flashback_drive(int gear, bool back) {
        // Health 40 with bar width 80 matches 200 * 40 / 100; after Yes the bar is expected back
        // at its full 200.
        Run("set Save_score.Bought_FlashBack 2", "set ParkingSpot.HealthAmmount 40", "set UISprite.width 80");
        // Tutorial and Pause are set so the test can check SelectFlashBack clears Pause and moves
        // the tutorial on to Step2.
        Run("set Save_score.Tutorial true", "set Save_score.Pause true", "set CarController.GearMode " + gear);
        End("level_failed");
        Run("click FlashBack_btn");
        Assert.Equal("You have 2 flashbacks left.", Text("Label2"));
        Assert.Contains("achievements checked", Run("click AYS_Yes"));
        Assert.True(Shown("NGUI_FlashBack"));
        Assert.False(Shown("NGUI_LevelFailedScreen") || Shown("HouseAds") || Shown("AYS"));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref("Bought_FlashBack"), Pref("TotalUsedFlashback"), Pref("ActivateFlashBack") });
        Assert.Equal(200, GameObject.Find("HealthBar").GetComponent<UISprite>().width);
        Assert.False(Script<houseadnew>().startadonce);
        Run("click SelectFlashBack");
        MainCarScript car = Script<MainCarScript>();
        Assert.True(car.FlashBackDrive && car.FBD && !car.ActivateFlashBack);
        Assert.Equal(new[] { 0, 0 }, new[] { Pref("ActivateFlashBack"), Pref("PopOpen") });
        // Gear 1 drives backwards, so the camera is expected to look from the back; gear 2 from
        // the front.
        Assert.Equal(back, Script<HUD_CameraScript>().GotoBack);
        Assert.Equal(!back, Script<HUD_CameraScript>().GotoFront);
        Assert.False(Script<Save_score>().Pause);
        Assert.True(Shown("Step2") && !Shown("Step1") && !Shown("NGUI_FlashBack"));
    }

    [Fact]
    public void The_limited_offer_starts_an_unpaid_purchase_or_closes() {
        // The first end closes the offer with LimitedQuit; the level is loaded and ended again to
        // try LimitedBG.
        End("level_comp");
        Assert.DoesNotContain("purchase", Run("click LimitedQuit"));
        Assert.False(Shown("NGUI_LimitedOffer"));
        Run("load GameLevel");
        End("level_comp");
        Assert.Contains("purchase of pack_10 asked for: not paid", Run("click LimitedBG"));
        Assert.False(Shown("NGUI_LimitedOffer"));
        Assert.Equal(100000, Pref("salecoins"));
        Assert.True(PlayerPrefs.HasKey("saletime"));
    }

    [Fact]
    public void After_the_level_its_buttons_load_their_scenes() {
        End("level_comp");
        Assert.Contains("scene GameLevel loaded", Run("click replay_btn"));
        End("level_comp");
        string printed = Run("click select_btn");
        Assert.Contains("advertisement asked for on the way to level_selection", printed);
        Assert.Contains("scene level_selection asked for", printed);
        Assert.Equal(2, Pref("LoadSceneNumber"));
        // Only the flag is set again, with no wait, before the next button is pressed.
        Assert.Contains("scene CustomizeMenu asked for", Run("set Save_score.level_comp true", "click customize_btn"));
        Assert.Equal(1, Pref("LoadSceneNumber"));
        Assert.Contains("scene GameLevel loaded", Run("set Save_score.level_comp true", "click next_btn"));
        Assert.Equal(2, Pref("current_lvl"));
        Assert.Equal(4, Pref("LoadSceneNumber"));
    }

    [Theory]
    [InlineData(2, "GameLevel2")]
    [InlineData(3, "GameLevel3")]
    [InlineData(7, "GameLevel3")]
    public void Next_and_skip_load_the_level_of_the_world(int world, string scene) {
        Run("set World.world " + world);
        End("level_comp");
        Assert.Contains("scene " + scene + " loaded", Run("click next_btn"));
        Run("set Save_score.Bought_SkipLevel 1");
        End("level_failed");
        Assert.Contains("scene " + scene + " loaded", Run("click Skip_btn", "click AYS_Yes"));
    }

    [Fact]
    public void More_games_answers_only_3_s_after_the_level_started() {
        // The end takes 2 s, so more_btn is still ignored; one second more passes the 3 s mark and
        // the page opens.
        Assert.DoesNotContain("open URL", End("level_comp") + Run("click more_btn"));
        Run("wait 1");
        Assert.Contains("open URL", Run("click more_btn"));
    }

    [Fact]
    public void Next_stops_at_the_final_level() {
        // FinalLevel equal to the current level 1 makes both next and NextLevel load nothing and
        // leave the level at 1.
        Run("set level_complete.FinalLevel 1");
        End("level_comp");
        Assert.DoesNotContain("scene", Run("click next_btn", "call NextLevel"));
        Assert.Equal(1, Script<Save_score>().current_lvl);
    }

    [Fact]
    public void Reset_and_quit_load_the_loading_scene() {
        // reset_btn is ignored until CanClick is set, here directly.
        Assert.DoesNotContain("LoadingScene", Run("click reset_btn"));
        Assert.Contains("scene LoadingScene asked for", Run("set level_complete.CanClick true", "click reset_btn"));
        Assert.Equal(4, Pref("LoadSceneNumber"));
        End("level_comp");
        Assert.Contains("scene LoadingScene asked for", Run("click quit_btn"));
        Assert.Equal(5, Pref("LoadSceneNumber"));
    }

    [Fact]
    public void NextLevel_saves_the_next_level_and_loads_the_loading_scene() {
        Assert.Contains("scene LoadingScene asked for", Run("call NextLevel"));
        Assert.Equal(2, Pref("current_lvl"));
        Assert.Equal(4, Pref("LoadSceneNumber"));
    }

    [Fact]
    public void The_saved_fields_survive_saving_and_loading() {
        // Six values are saved and the scene reloaded, so the new Save_score reads them on waking.
        Save_score saves = Script<Save_score>();
        (saves.Money, saves.current_lvl, saves.Bought_FlashBack, saves.Bought_SkipLevel, saves.TotalUsedLevelSkip, saves.TotalUsedFlashback) = (1, 2, 3, 4, 5, 6);
        saves.save_on_android();
        Run("load GameLevel");
        saves = Script<Save_score>();
        Assert.Equal((1, 2, 3, 4, 5, 6), (saves.Money, saves.current_lvl, saves.Bought_FlashBack, saves.Bought_SkipLevel, saves.TotalUsedLevelSkip, saves.TotalUsedFlashback));
    }
}
