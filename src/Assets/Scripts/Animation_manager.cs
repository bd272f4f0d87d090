/*
 * Wraps a sibling Animator so scripts switch animation states by name, using the public state-name
 * strings, and also pushes a character in one of four directions through its movement script.
 * change_animation_state is the entry point other scripts use, and it only calls Animator.Play
 * when the requested state differs from the last one it played.
 */
using UnityEngine;

public class Animation_manager : MonoBehaviour
{
    public Animator animator;
    private string current_state;
    public string
        Player_idle = "Player_idle",
        Player_run = "Player_run",
        Player_attack_1 = "Player_attack_1",
        Player_attack_2 = "Player_attack_2",
        Player_attack_3 = "Player_attack_3",
        Player_secondary_attack = "Player_secondary_attack",
        Player_ultimate_attack = "Player_ultimate_attack",
        Player_block = "Player_block",
        Player_charge = "Player_charge",
        Player_jump = "Player_jump",
        Player_dash = "Player_dash",
        Player_fall = "Player_fall",
        Player_sub = "Player_sub",
        Player_dead = "Player_dead",
        Player_knock_back = "Player_knock_back",
        Player_damaged = "Player_damaged",
        Player_recovered = "Player_recovered";

    // Start is called before the first frame update
    void Start()
    {
        // Overwrites any Animator set in the inspector with the one on this GameObject.
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void change_animation_state(string new_state)
    {
        // Skipping repeats lets callers request the same state every frame without re-issuing
        // Play.
        if (current_state == new_state)
        {
            return;
        }
        else
        {
            animator.Play(new_state);
            current_state = new_state;
        }
    }

    public void knock_enemy_around(stats1 enemy, int direction, float velocity)
    {
        // Gravity is restored before the push, even when direction matches no case.
        enemy.rb.gravityScale = 1;
        // Direction codes: 1 pushes left (-velocity, 0), 2 right, 3 up, 4 down, 5 zeroes velocity;
        // other values change nothing more.
        switch (direction)
        {
            case 1:
                enemy.movement.change_payer_velocity( -velocity,0);
                break;
            case 2:
                enemy.movement.change_payer_velocity(velocity, 0);               
                break;
            case 3:
                enemy.movement.change_payer_velocity(0, velocity);
                break;
            case 4:
                enemy.movement.change_payer_velocity(0, -velocity);
                break;
            case 5:
                enemy.movement.change_payer_velocity(0, 0);
                break;
            default:
                break;
        }
    }
}
