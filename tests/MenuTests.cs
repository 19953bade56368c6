/*
 * Checks the MainMenu scene through the start program's commands: the first start's save, house
 * ads after 2 seconds, the back and quit menus, the scenes play and shop ask for, the settings
 * toggles with their marks and saved flags, the like reward and the sound switch. Several tests
 * press a button and also call menu_script's method of the same action directly, expecting one
 * result either way.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
    /// <summary>
    /// Alpha 1 marks a setting on, 0 off.
    /// </summary>
    static float Alpha(GameObject mark) { return mark.GetComponent<UITexture>().color.a; }

    [Fact]
    public void Start_sets_up_the_menu_and_shows_the_house_ads_2_s_later() {
        // With no save the start prints "New save!", sets level 1, shows money 0 and leaves the
        // quality mark off.
        Assert.Contains("New save!", started);
        Assert.Equal(1, Pref("current_lvl"));
        Assert.Equal("0", Text("MoneyLabel"));
        Assert.Equal(0, Alpha(Script<menu_script>().S1));
        Assert.False(Shown("SettingsMenu") || Shown("QuitMenu") || Shown("HouseAds"));
        // The ads stay hidden after 1.875 s and show once 0.125 s more reaches 2 s.
        Run("wait 1.875");
        Assert.False(Shown("HouseAds"));
        Run("wait 0.125");
        Assert.True(Shown("HouseAds"));
    }

    [Fact]
    public void A_later_start_keeps_the_save_resets_the_mutes_and_hides_FirstLogin() {
        // These prefs and a silent listener before reloading: the money is kept, FirstLogin is
        // hidden, MuteSound goes back to 0, volume to 1, and the quality mark shows.
        PlayerPrefs.SetInt("Money", 50);
        PlayerPrefs.SetInt("LoginGooglePlus", 1);
        PlayerPrefs.SetInt("MuteSound", 1);
        PlayerPrefs.SetInt("HighQualityCars", 1);
        AudioListener.volume = 0;
        Assert.DoesNotContain("New save!", Run("load MainMenu"));
        Assert.Equal("50", Text("MoneyLabel"));
        Assert.False(Shown("FirstLogin"));
        Assert.Equal(0, Pref("MuteSound"));
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, Alpha(Script<menu_script>().S1));
    }

    [Fact]
    public void QuitNo_closes_the_quit_menu_and_QuitYes_quits() {
        // Escape opens the quit menu; QuitNo closes it whether clicked or called.
        Run("key Escape", "click QuitNo");
        Assert.False(Shown("QuitMenu"));
        Run("key Escape", "call QuitNo");
        Assert.False(Shown("QuitMenu"));
        Run("key Escape");
        Assert.Contains("application quits", Run("click QuitYes"));
        Assert.True(Engine.quit);
    }

    [Theory]
    [InlineData("key Escape")]
    [InlineData("click BackButton")]
    [InlineData("call Back")]
    public void Back_closes_the_settings_then_the_quit_menu_else_opens_it(string back) {
        Run(back);
        Assert.True(Shown("QuitMenu"));
        // With settings open, back closes only the settings; the quit menu opened before stays
        // until the next back.
        Run("call Settings", back);
        Assert.False(Shown("SettingsMenu"));
        Assert.True(Shown("QuitMenu"));
        Run(back);
        Assert.False(Shown("QuitMenu"));
    }

    [Fact]
    public void Play_loads_the_loading_scene_or_the_customize_menu() {
        // Play asks for LoadingScene with scene number 1, which reports loading complete after 2
        // s; PlayGame called directly asks for CustomizeMenu and keeps the ads hidden.
        Assert.Contains("scene LoadingScene asked for", Run("click play_btn"));
        Assert.Equal(1, Pref("LoadSceneNumber"));
        Assert.Contains("Loading complete", Run("wait 2"));
        Assert.Contains("scene CustomizeMenu asked for", Run("call PlayGame"));
        Assert.False(Shown("HouseAds"));
    }

    [Fact]
    public void Shop_loads_the_loading_scene_or_the_shop() {
        // The button goes through LoadingScene with number 6, while Shop called directly asks for
        // the shop scene.
        Assert.Contains("scene LoadingScene asked for", Run("click Shop_btn"));
        Assert.Equal(6, Pref("LoadSceneNumber"));
        Assert.Contains("scene Shop asked for", Run("call Shop"));
    }

    [Fact]
    public void Settings_opens_with_the_money_shown_and_closes() {
        // The money label is refreshed each time the settings open, so a changed Money shows on
        // the next opening.
        Script<Save_score>().Money = 70;
        Run("click Settings_Btn");
        Assert.True(Shown("SettingsMenu"));
        Assert.Equal("70", Text("MoneyLabel"));
        Run("call Settings");
        Assert.False(Shown("SettingsMenu"));
        Script<Save_score>().Money = 80;
        Run("call Settings");
        Assert.Equal("80", Text("MoneyLabel"));
        Run("click Settings_Btn");
        Assert.False(Shown("SettingsMenu"));
    }

    [Fact]
    public void Settings_toggles_switch_their_flags_and_marks_only_in_the_settings_menu() {
        menu_script menu = Script<menu_script>();
        // Outside the settings menu the toggle does nothing; inside, each click flips its pref and
        // mark, and MuteSound also silences the listener.
        Run("click QualityButton");
        Assert.Equal(0, Pref("HighQualityCars"));
        Run("call Settings", "click QualityButton", "click MuteSound", "click MuteMusic");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref("HighQualityCars"), Pref("MuteSound"), Pref("MuteMusic") });
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { Alpha(menu.S1), Alpha(menu.S2), Alpha(menu.S3) });
        Assert.Equal(0, AudioListener.volume);
        Run("click QualityButton", "click MuteSound", "click MuteMusic");
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Pref("HighQualityCars"), Pref("MuteSound"), Pref("MuteMusic") });
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { Alpha(menu.S1), Alpha(menu.S2), Alpha(menu.S3) });
        Assert.Equal(1, AudioListener.volume);
    }

    [Theory]
    [InlineData("click Like_btn", "call Like")]
    [InlineData("call Like", "click Like_btn")]
    public void Like_opens_the_page_each_time_and_pays_100_once(string first, string second) {
        // The like page opens each time, but the 100 is paid only once, whichever way comes first.
        Assert.Contains("open URL https://www.facebook.com/ExampleGameStudio", Run(first));
        Assert.Equal(100, Pref("Money"));
        Assert.Contains("open URL https://www.facebook.com/ExampleGameStudio", Run(second));
        Assert.Equal(100, Pref("Money"));
    }

    [Theory]
    [InlineData("click more_btn")]
    [InlineData("call MoreGames")]
    public void More_games_opens_the_studios_page(string press) {
        Assert.Contains("open URL " + Script<Save_score>().MoreGamesURL, Run(press));
    }

    [Fact]
    public void Sound_switches_all_sound_off_and_on() {
        // sound_btn flips the listener between silent and full volume.
        Run("click sound_btn");
        Assert.Equal(0, AudioListener.volume);
        Run("click sound_btn");
        Assert.Equal(1, AudioListener.volume);
    }
}
