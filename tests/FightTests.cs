/*
 * Plays a naruto-versus-sasuke match, started by the constructor, through typed commands and
 * checks walking, jumping, hits, knockback, blocking, charging, dashes, substitution, death and
 * the cursor key. Each test reads positions and counters straight off the two fighters that
 * GameTest exposes. Tests that need contact first call Close, and the hit counts follow from
 * Combo's three G presses nine frames apart.
 */
using UnityEngine;
using Xunit;

public class FightTests : GameTest
{
    /// <summary>
    /// Every test begins with both fighters spawned, P1 at x = -3 and P2 at x = 3.
    /// </summary>
    public FightTests() => Match();

    [Fact]
    public void Players_walk_and_turn_with_their_keys()
    {
        Run("hold D 10");
        // P1 starts at x = -3 facing right, so ten frames of D must carry it past -2.6 with no
        // turn.
        Assert.True(P1.transform.position.x > -2.6f && P1.transform.rotation.y == 0);
        var x = P1.transform.position.x;
        Run("hold A 20");
        // Walking back with A must move P1 more than 0.6 left and turn it, seen as a nonzero
        // rotation y.
        Assert.True(P1.transform.position.x < x - 0.6f && P1.transform.rotation.y != 0);
        Run("hold LeftArrow 10");
        Assert.True(P2.transform.position.x < 2.6f && P2.transform.rotation.y != 0);
        Run("hold D 150");
        // After 150 frames of D the walk stops 0.8 short of P2, to two decimals, rather than
        // passing through.
        Assert.Equal(P2.transform.position.x - 0.8f, P1.transform.position.x, 2);
    }

    [Fact]
    public void Jump_lifts_the_player_who_falls_back_lands_and_can_jump_again()
    {
        Run("hold W 1", "wait 10");
        // Ten frames after a one-frame W press P1 must be above -1.5, up from the ground at -2,
        // and airborne.
        Assert.True(P1.transform.position.y > -1.5f && !P1.movement.grounded);
        Run("wait 80");
        Assert.True(P1.movement.grounded);
        Assert.Equal(-2f, P1.transform.position.y, 2);
        Run("wait 30", "hold W 1", "wait 10");
        Assert.True(P1.transform.position.y > -1.5f);
        // Fifty-five frames with D held, five of them in the jump, must take P1 from x = -3 to
        // about 0.3, checked to one decimal.
        Run("wait 80", "hold D 10", "hold W+D 5", "hold D 40", "wait 30");
        Assert.Equal(0.3f, P1.transform.position.x, 1);
    }

    [Fact]
    public void Three_hits_in_a_row_stun_score_and_knock_the_opponent_back()
    {
        // Run before Close, with the fighters six apart, so every swing misses and P2 keeps full
        // health.
        Run(Combo);
        Assert.Equal(100f, P2.health);
        Run("wait 50");
        Close();
        Run("hold G 1", "wait 9");
        // One hit costs P2 two health, sets its hit stage to 1 and gives P1 one special point.
        Assert.Equal((98f, 1, 1), (P2.health, P2.hit_stage, P1.Special_count));
        Run("hold G 1", "wait 9", "hold G 1", "wait 9");
        // Three hits give 100 - 3 × 2 = 94 health and three points, and the third knocks P2 back.
        Assert.Equal((94f, 3), (P2.health, P1.Special_count));
        Assert.True(P2.movement.knockedback);
    }

    [Fact]
    public void A_knocked_back_player_slides_away_recovers_and_plays_on()
    {
        Close();
        Run(Combo);
        Run("wait 20");
        Assert.True(P2.transform.position.x > 4.5f);
        Run("wait 80");
        Assert.True(!P2.movement.knockedback && P2.hit_stage == 0 && P2.Can_Be_damaged);
        var x = P2.transform.position.x;
        Run("hold LeftArrow 10");
        Assert.True(P2.transform.position.x < x - 0.4f);
    }

    [Fact]
    public void Block_takes_hits_on_the_shield_until_it_breaks_then_the_shield_refills()
    {
        Close();
        // P2 holds Keypad5 to block across P1's G press; the blocked hit leaves health at 100 and
        // the shield at 16.
        Run("hold Keypad5+G 1", "hold Keypad5 9", "wait 1");
        Assert.Equal((100f, 16f), (P2.health, P2.moves.shieldHealth));
        // With two shield points left the next blocked hit breaks the shield and lets 3 damage
        // through.
        P2.moves.shieldHealth = 2;
        Run("hold Keypad5+G 1", "hold Keypad5 9");
        Assert.True(Sound("shield_break").isPlaying);
        Assert.Equal((97f, 1, false), (P2.health, P2.hit_stage, P2.moves.blocking));
        // The refill timing is pinned: still empty after 450 frames, back at 18 after 60 more.
        Run("wait 450");
        Assert.Equal(0f, P2.moves.shieldHealth);
        Run("wait 60");
        Assert.Equal(18f, P2.moves.shieldHealth);
    }

    [Fact]
    public void Charge_raises_energy_and_a_tap_readies_a_charged_move_if_there_is_energy()
    {
        P1.Energy = 50;
        Run("hold Y 50");
        Assert.InRange(P1.Energy, 62f, 66f);
        Assert.True(P1.moves.ChargeEffects[0].isPlaying && P1.animator.currentState == "Player_charge");
        // A two-frame Y tap readies the charged move; P2 tries the same with Keypad8 on only 14
        // energy and gets the no_energy sound.
        Run("wait 60", "hold Y 2", "wait 1");
        Assert.True(P1.moves.can_charged_move);
        P2.Energy = 14;
        Run("hold Keypad8 2", "wait 1");
        Assert.True(!P2.moves.can_charged_move && Sound("no_energy").isPlaying);
    }

    [Fact]
    public void A_charged_jump_key_dashes_into_the_opponent_and_stuns_it()
    {
        // From x = 0, with P2 at 3, the charged W press dashes P1 past 0.4 within five frames.
        Close(0);
        Run("hold Y 2", "wait 1", "hold W 1", "wait 5");
        Assert.True(P1.movement.dashing && P1.transform.position.x > 0.4f);
        Assert.Equal(85f, P1.Energy);
        Run("wait 20");
        Assert.True(!P1.movement.dashing && P2.hit_stage == 1);
    }

    [Fact]
    public void Two_dashes_that_meet_knock_both_back()
    {
        Close(0);
        // LeftArrow first turns P2 towards P1; both then ready a charged move and press their jump
        // keys on the same frame.
        Run("hold LeftArrow 1", "wait 2", "hold Y+Keypad8 2", "wait 1", "hold W+UpArrow 1", "wait 15");
        Assert.True(P1.movement.knockedback && P2.movement.knockedback);
        Assert.False(P1.movement.dashing || P2.movement.dashing);
    }

    [Fact]
    public void Substitution_moves_the_player_to_a_point_and_its_charges_come_back_one_by_one()
    {
        Run("hold S 1", "wait 20");
        Assert.Contains(P1.transform.position.x, new[] { -6f, 6f });
        Assert.Equal(2, P1.moves.Sub_number);
        Assert.False(scene.gui.sub_log_p1[2].activeSelf);
        Run("wait 90");
        Assert.Equal(3, P1.moves.Sub_number);
        // Three uses 20 frames apart drain every charge before the 90 frames in which one came
        // back, so Sub_number reaches 0.
        Run("hold S 1", "wait 20", "hold S 1", "wait 20", "hold S 1", "wait 20");
        // P1 is put at x = 0 so that a press with no charges left shows by not moving it.
        P1.transform.position = new Vector3(0, -2, 0);
        Run("hold S 1", "wait 20");
        Assert.Equal((0, 0f), (P1.moves.Sub_number, P1.transform.position.x));
    }

    [Fact]
    public void A_player_with_no_health_dies_and_the_game_returns_to_the_menu()
    {
        Close();
        P2.health = 2;
        Run("hold G 1", "wait 9");
        Assert.True(P2.is_Dead && P2.animator.currentState == "Player_dead");
        // The fallen fighter stays 180 frames; within 30 more both are gone and the menu music is
        // back.
        Run("wait 180");
        Assert.NotNull(P2);
        Run("wait 30");
        Assert.True(P1 == null && P2 == null && Sound("menu_ost").isPlaying);
    }

    [Fact]
    public void Left_control_hides_and_locks_the_cursor_then_shows_it()
    {
        Run("hold LeftControl 1");
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
        // The wait frame releases LeftControl, so the next hold is a fresh press to
        // Input.GetKeyDown and toggles the cursor back.
        Run("wait 1", "hold LeftControl 1");
        Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));
    }
}
