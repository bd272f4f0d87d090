/*
 * Drives the menus through clicks, slider moves and show, whose text lists the visible UI names
 * and each playing sound with its volume. It checks settings, controls, character select, the HUD
 * and the pause menu, mostly by matching show text and otherwise by reading scene fields and named
 * AudioSources.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Start_shows_the_menu_and_plays_its_music()
    {
        var shown = Run("show");
        Assert.Contains("ui: start_Btn controls_Btn settings_Btn menu_bg menu_screen\n", shown);
        Assert.Contains("playing: menu_ost 0.3\n", shown);
    }

    [Fact]
    public void Settings_set_each_volume_within_zero_and_three_times_its_sound()
    {
        Assert.Contains("ui: menu_bg volume_panel [sfx_slider ingame_slider menu_slider] menu_screen\n", Run("click Settings", "show"));
        // Slider indexes follow the panel's order, 0 sfx_slider, 1 ingame_slider, 2 menu_slider,
        // and the value -1 must come out as a volume of 0.
        Run("slider 0 2", "slider 1 -1", "slider 2 0.6", "click Done_volume_change");
        Assert.Equal(1.5f, Sound("no_energy").volume, 3);
        Assert.Equal(0f, Sound("ingame_ost").volume);
        Assert.Equal(0.6f, Sound("menu_ost").volume, 3);
        Assert.Contains("ui: start_Btn controls_Btn settings_Btn menu_bg menu_screen\n", Run("show"));
    }

    [Fact]
    public void Controls_open_and_close()
    {
        Assert.Contains("ui: menu_bg controls_panel menu_screen\n", Run("click Controls", "show"));
        Assert.Contains("ui: start_Btn controls_Btn settings_Btn menu_bg menu_screen\n", Run("click back_From_controls_Btn", "show"));
    }

    [Fact]
    public void Character_select_spawns_the_picks_as_players_one_and_two()
    {
        // Done with no character picked must not move on, so player_num_check stays at 1.
        Run("click PlayerSelect", "click P1_Done_selecting");
        Assert.Equal(1, scene.menu.player_num_check);
        Assert.Contains("[naruto_portrait sasuke_portrait P1_select indicator]", Run("click character_indicator naruto_portrait", "show"));
        // Both players may pick naruto; the clones spawn at x = -3 for player 1 and 3 for player
        // 2.
        Run("click Char_Select naruto", "click P1_Done_selecting", "click Char_Select naruto", "click P2_Done_selecting", "wait 2");
        Assert.Equal(("naruto(Clone)", "naruto", 1, -3f), (P1.name, P1._name, P1.scrip.player_num, P1.transform.position.x));
        Assert.Equal(("naruto(Clone)", "naruto", 2, 3f), (P2.name, P2._name, P2.scrip.player_num, P2.transform.position.x));
        Assert.True(P1.player_indicator1.activeSelf && P2.player_indicator2.activeSelf);
        Assert.True(scene.gui.gameObject.activeSelf && Sound("ingame_ost").isPlaying && !Sound("menu_ost").isPlaying);
    }

    [Fact]
    public void Hud_follows_each_fighter()
    {
        Match();
        (P1.health, P2.Energy, P2.moves.shieldHealth, P1.moves.Sub_number, P1.Special_count) = (40, 30, 8, 1, 4);
        Run("wait 1");
        var gui = scene.gui;
        // One frame later the HUD has copied these values into its sliders and into the points
        // sprite named by Special_count.
        Assert.Equal((40f, 100f, 30f, 8f), (gui.p1_H.value, gui.p1_H.maxValue, gui.p2_E.value, gui.p2_S.value));
        Assert.Equal(("p1_points4", "p2_points0"), (gui.P1_points.sprite.name, gui.P2_points.sprite.name));
        // Sub_number 1 leaves only the first of the three substitution icons on.
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(gui.sub_log_p1, s => s.activeSelf));
    }

    [Fact]
    public void Pause_freezes_the_game_resume_brings_it_back_and_exit_returns_to_the_menu()
    {
        Match();
        var paused = Run("click Pause_Game", "show");
        Assert.Contains("pause_msg", paused);
        Assert.DoesNotContain("character_select", paused);
        Assert.False(Sound("ingame_ost").isPlaying);
        // Time does not freeze at once: timeScale is still 1 after 49 frames and 0 once the held D
        // has run.
        Run("wait 49");
        Assert.Equal(1f, Time.timeScale);
        Run("wait 2", "hold D 20");
        // With timeScale 0 the stub's deltaTime is 0, so holding D leaves P1 at x = -3.
        Assert.Equal((0f, -3f), (Time.timeScale, P1.transform.position.x));
        Run("click Resume_Game", "hold D 20");
        Assert.True(P1.transform.position.x > -2 && Sound("ingame_ost").isPlaying && Time.timeScale == 1);
        // Exit clears both picks and resets player_num_check to 1, so a new selection with swapped
        // picks works.
        Run("click Exit_Game", "wait 1");
        Assert.True(P1 == null && P2 == null && Sound("menu_ost").isPlaying);
        Assert.Equal(("", "", 1), (scene.menu.P1_choice, scene.menu.P2_choice, scene.menu.player_num_check));
        Assert.Contains("ui: start_Btn controls_Btn settings_Btn menu_bg menu_screen\n", Run("show"));
        Assert.Contains("menu_screen [character_select", Run("click PlayerSelect", "show"));
        Match("sasuke", "naruto");
        Assert.Equal(("sasuke", "naruto"), (P1._name, P2._name));
    }
}
