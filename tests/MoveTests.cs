/*
 * Checks each character's charged moves, the secondary projectile, the ultimate and the special,
 * through their energy or point costs, damage, blocking and cutscene cameras. Secondary and
 * Ultimate hold the key sequences for those moves, and Camera reads the active camera name from
 * the show text.
 */
using UnityEngine;
using Xunit;

public class MoveTests : GameTest
{
    /// <summary>
    /// A two-frame Y tap readies a charged move, and G then fires the secondary.
    /// </summary>
    static readonly string[] Secondary = { "hold Y 2", "wait 1", "hold G 1" };
    /// <summary>
    /// After the tap, a five-frame Y hold before G fires the ultimate instead.
    /// </summary>
    static readonly string[] Ultimate = { "hold Y 2", "wait 1", "hold Y 5", "wait 1", "hold G 1" };

    /// <summary>
    /// Takes the text after "camera: " up to the end of its line.
    /// </summary>
    string Camera() => Run("show").Split("camera: ")[1].Split('\n')[0];

    [Fact]
    public void Narutos_shuriken_costs_25_hits_for_15_with_knockback_chips_a_shield_and_stops_in_a_border()
    {
        Match();
        Run(Secondary);
        Run("wait 40");
        Assert.Equal((75f, 85f, true), (P1.Energy, P2.health, P2.movement.knockedback));
        // Keypad5 is P2's block, held across P1's whole secondary: energy drops to 50, health
        // stays 85 and the shield is left at 9.
        Run("wait 100", "hold Keypad5+Y 2", "hold Keypad5 1", "hold Keypad5+G 1", "hold Keypad5 40");
        Assert.Equal((50f, 85f, 9f), (P1.Energy, P2.health, P2.moves.shieldHealth));
        // A turns P1 towards the left border, so the next shuriken hits it, freezes in place and
        // plays the rock sound.
        Run("wait 60", "hold A 1", "wait 5");
        Run(Secondary);
        Run("wait 40");
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, GameObject.Find("shuriken(Clone)").GetComponent<Rigidbody2D>().constraints);
        Assert.True(Sound("shuriken_hit_rock").isPlaying);
        Run("wait 60");
        // With 20 energy, under the 25 a secondary costs, nothing is thrown and the energy stays.
        P1.Energy = 20;
        Run(Secondary);
        Run("wait 2");
        Assert.True(Sound("no_energy").isPlaying && GameObject.Find("shuriken(Clone)") == null && P1.Energy == 20);
    }

    [Fact]
    public void Sasukes_fireball_costs_25_explodes_for_10_with_knockback_and_takes_9_off_a_shield()
    {
        Match("sasuke", "naruto");
        Run(Secondary);
        Run("wait 30");
        Assert.Equal((75f, 90f, true), (P1.Energy, P2.health, P2.movement.knockedback));
        Run("wait 100", "hold Keypad5+Y 2", "hold Keypad5 1", "hold Keypad5+G 1", "hold Keypad5 60");
        Assert.Equal((50f, 90f, 9f), (P1.Energy, P2.health, P2.moves.shieldHealth));
        Assert.Null(GameObject.Find("fireball(Clone)"));
    }

    [Fact]
    public void Narutos_clone_leads_into_the_rasengan_and_a_miss_lets_him_play_on_after_the_cooldown()
    {
        Match();
        // Facing away from P2 makes the ultimate miss: the kunai flies left, 50 energy is spent
        // and P2 is unhurt.
        Run("hold A 1", "wait 5");
        Run(Ultimate);
        Run("wait 5");
        Assert.True(GameObject.Find("kunai(Clone)").GetComponent<Rigidbody2D>().velocity.x < 0);
        Run("wait 35");
        Assert.False(P1.moves.usingUlt);
        Assert.Equal((50f, 100f), (P1.Energy, P2.health));
        Run("wait 120", "hold D 1");
        Assert.True(P1.moves.canUlt);
        Close(1);
        Run(Ultimate);
        Run("wait 50");
        // From x = 1 the ultimate lands: energy 0, 30 damage, and P2 out of the cutscene with
        // speed 3.
        Assert.Equal((0f, 70f, 3f, false), (P1.Energy, P2.health, P2.speed, P2.In_CutScene));
        Assert.False(P1.moves.canUlt);
    }

    [Fact]
    public void Sasukes_chidori_catches_a_close_opponent_on_his_camera_and_a_miss_ends_it()
    {
        Match("sasuke", "naruto");
        Run(Ultimate);
        Run("wait 60");
        // From six units away the chidori misses and ends within 60 frames, the main camera still
        // on.
        Assert.False(P1.moves.usingUlt || P1.movement.usingchidori);
        Assert.Equal((50f, 100f, "Main Camera"), (P1.Energy, P2.health, Camera()));
        Run("wait 100");
        // Half a unit from P2 the chidori catches it: cutscene camera by 30 frames, 30 damage by
        // 70, main camera back by 160.
        Close(0.5f);
        Run(Ultimate);
        Run("wait 30");
        Assert.Equal("sasuke_cutscene_cam", Camera());
        Run("wait 40");
        Assert.Equal(70f, P2.health);
        Run("wait 90");
        Assert.Equal("Main Camera", Camera());
        Assert.False(P1.moves.usingUlt || P2.In_CutScene);
    }

    [Fact]
    public void Narutos_special_needs_six_points_and_lands_the_clones_rasengan_on_the_cutscene_camera()
    {
        Match();
        // Special_count starts at 0, so J does nothing.
        Run("hold J 1", "wait 5");
        Assert.False(P1.moves.using_special);
        P1.Special_count = 6;
        // Far from P2, six points still start and spend the special, but it deals no damage.
        Run("wait 1", "hold J 1", "wait 60");
        Assert.Equal((false, 0, 100f), (P1.moves.using_special, P1.Special_count, P2.health));
        Close(0);
        P1.Special_count = 6;
        Run("wait 1", "hold J 1", "wait 25");
        // Close up, the special switches to naruto's cutscene camera and ends with 22 damage.
        Assert.Equal(("naruto_cutscene_cam", 0), (Camera(), P1.Special_count));
        Run("wait 120");
        Assert.Equal(("Main Camera", 78f, false), (Camera(), P2.health, P2.In_CutScene));
        Assert.False(P1.moves.using_special || P1.movement.cutscene_movement_check);
    }

    [Fact]
    public void Sasukes_special_lands_the_barrage_on_the_cutscene_camera()
    {
        Match("sasuke", "naruto");
        Close(0);
        P1.Special_count = 6;
        Run("wait 1", "hold J 1", "wait 25");
        Assert.Equal(("sasuke_cutscene_cam", 0), (Camera(), P1.Special_count));
        Run("wait 120");
        // Sasuke's barrage takes 20 health the same way.
        Assert.Equal(("Main Camera", 80f, false), (Camera(), P2.health, P2.In_CutScene));
        Assert.False(P1.moves.using_special || P1.movement.cutscene_movement_check);
    }
}
