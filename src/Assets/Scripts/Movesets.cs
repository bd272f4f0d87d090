 /*
  * Turns one fighter's key input into combat state: a three-hit melee combo, energy charging,
  * primed charged moves, blocking and substitution. p1_controls and p2_controls read that player's
  * keys and test the shared flags (blocking, charging, charged_, supercharged, using_combo,
  * canAttack). They then call the action methods, which mostly set flags and start or stop
  * effects. Other components read flags such as usingUlt, using_secondary and using_special to run
  * the character's actual moves. Update runs the block, energy and charge timers, and FixedUpdate
  * runs the combo reset, substitution refill and dash cancel. Many flags are written from several
  * places, so the order of checks inside the control methods decides which action wins in a frame.
  */
 using UnityEngine;

public class Movesets : MonoBehaviour
{
    //references
    public stats1 stats;
    public Game_manager manager;
    public Animation_manager anim_man;
    public ParticleSystem[] ChargeEffects;
    public ParticleSystem[] ChargeEffects2;
    
    // abilities / attacks
    public bool canUlt = true; // if true then the player can do the damaging ult attack
    public int enemyDetect;

    public Animator animator;
    public stats1 enemy;

    public player_moving move;

    public bool usingUlt;
    public bool using_secondary;
    public bool using_special;
    public bool blocking;
    public bool charged_;
    public bool charging;
    public bool supercharged;
    /// <summary>
    /// Countdown for how long charged_ stays set. While charged_ is false, charged_Logic rewrites
    /// it to 2 on every call, so each charge window starts from 2 seconds, not 3.5.
    /// </summary>
    private float charge_cooldown = 3.5f;
    /// <summary>
    /// Delay between pressing charge and can_charge turning true. A short tap therefore primes a
    /// charged move without starting the energy charge.
    /// </summary>
    private float charging_check = 0.3f;
    private bool charge_wait_time;
    public bool can_charged_move;
    public bool can_charge;
    public bool done_charge;
    /// <summary>
    /// Lockout after Stop_Charge before canAttack is restored.
    /// </summary>
    private float allow_attack = 1f;
    private bool playing_sound;

    public attacking scrip;
    
    /// <summary>
    /// Substitution charges, refilled one at a time by Attacking_Logic up to 3.
    /// </summary>
    public int Sub_number = 3;
    public float sub_cooldown = 2f;
    public bool subbing;
    
    public bool attacking;
    public bool hasAttacked;

    /// <summary>
    /// Time left after atk1 or atk2 to press the next hit before the combo drops back to zero;
    /// refilled from baseInt.
    /// </summary>
    private float interval = 0.5f;
    public bool canAttack = true;

    [SerializeField] private float baseInt = 0.5f;
    
    [SerializeField] private bool finishedCombo;
    /// <summary>
    /// Seconds after the third hit before combo_count returns to zero.
    /// </summary>
    [SerializeField] private float reset_combo = 1f;
    [SerializeField] private bool reseting_combo;
    public int combo_count;

    public bool using_combo;

    /// <summary>
    /// Shield points; when they reach zero, block() breaks the guard.
    /// </summary>
    public float shieldHealth = 18f;
    public float max_shieldHealth = 18f;

    private bool shieldCool;
    public float shieldcooldown = 10f;
    
    public GameObject Shield;
    
    [SerializeField] private bool canblock = true;
    
    /// <summary>
    /// Guard break state: 0 intact, 1 just broken (the break effects run once), 2 waiting for
    /// shieldcooldown to restore the shield.
    /// </summary>
    private int gaurd_state;

    private void Update()
    {
        block(); // for the block ability
        Energy_Logic();
        charged_Logic();
    }

    private void FixedUpdate()
    {
        // Combo reset, sub refill and dash cancel use Time.deltaTime there, which inside
        // FixedUpdate returns the fixed step.
        Attacking_Logic();
    }

    private void Attacking_Logic()
    {
        if (reseting_combo)
        {
            // The "int" trigger is set again on every step while the reset runs, not just once.
            animator.SetTrigger("int");
            reset_combo -= Time.deltaTime;
            if (reset_combo <= 0f)
            {
                reset_combo = 1f;
                combo_count = 0;
                reseting_combo = false;
            }
        }

        // combo_count gates movement: any hit in progress locks the fighter in place, and movement
        // is released only when the count is back at zero.
        if (combo_count == 0)
        {
            using_combo = false;
            stats.Can_move_On();
        }

        if (combo_count > 0)
        {
            using_combo = true;
            stats.Can_move_Off();
        }
        
        // The first charge returns after the current sub_cooldown (2 s at start, 20 s if
        // Substitute emptied the stock), then every 5 s. Example: using all 3 from full gives one
        // back after 20 s, the second 5 s later and the third 5 s after that.
        if (Sub_number < 3)
        {
            sub_cooldown -= Time.deltaTime;
            if (sub_cooldown <= 0f)
            {
                Sub_number += 1;
                sub_cooldown = 5f;
            }
        }

        // A dash cancels every charge state and blocks attacks; canAttack comes back through
        // another path, such as releasing the attack key.
        if (move.dashing)
        {
            canAttack = false;
            charged_ = false;
            can_charged_move = false;
            supercharged = false;
        }

    }
    
    private void Energy_Logic()
    {
        // The clamp runs before the charge gain, so Energy can exceed maxEnergy by one frame's
        // gain until the next Update.
        if(stats.Energy >= stats.maxEnergy)
        {
            stats.Energy = stats.maxEnergy;
        }

        if (stats.Energy <= 0f)
        {
            stats.Energy = 0f;
        }

        if (charging)
        {
            if (stats.Energy < stats.maxEnergy)
            {
                // 20 energy per second while charging. At 60 fps that is about 0.33 per frame, so
                // going from 0 to 50 takes 2.5 seconds.
                stats.Energy += 20f * Time.deltaTime;
            }
        }
    }
    
    
    public void charged_Logic()
    {
        // When the charged window runs out, every charge flag is cleared and both charged-move
        // effects stop, returning attacks to normal.
        if(charged_ == true)
        {
            charge_cooldown -= Time.deltaTime;
            if (charge_cooldown <= 0f)
            {
                charged_ = false;
                supercharged = false;
                charge_cooldown = 3.5f;
                can_charge = false;
                can_charged_move = false;
                canAttack = true;
                
                ChargeEffects2[0].Stop();
                ChargeEffects2[1].Stop();
                
            }
        }

        // Runs after the expiry branch above, so the 3.5 written there is replaced by 2 in the
        // same call.
        if (charged_ == false)
        {
            charge_cooldown = 2f;
            can_charge = false;
        }

        // After charged(), the 0.3 s wait ends with can_charge set, letting a still-held charge
        // key start Charging(). A short tap clears charge_wait_time in the control methods, so
        // can_charge never comes.
        if (charge_wait_time)
        {
            charging_check -= Time.deltaTime;
            if (charging_check <= 0f)
            {
                charge_wait_time = false;
                charging_check = 0.3f;
                can_charge = true;
                
            }
        }

        if (charging)
        {
            anim_man.change_animation_state(anim_man.Player_charge);
        }

        // Stop_Charge sets done_charge; attacks come back 1 s after the charge key is released.
        if (done_charge)
        {
            allow_attack -= Time.deltaTime;
            if (allow_attack <= 0f)
            {
                done_charge = false;
                allow_attack = 1f;
                canAttack = true;
            }
        }
    }
    
    public void ult()
    {
        // Needs canUlt, which naruto_moves clears and refills on its cooldown, plus ground
        // contact. It only sets usingUlt for that script to act on.
        if (canUlt && !move.dashing)
        {
            if (move.grounded)
            {
                usingUlt = true;
                supercharged = false;
                ChargeEffects2[1].Stop();
                // Clearing can_charged_move here keeps the secondary check that follows in the
                // control methods from firing on the same key press.
                can_charged_move = false;
            }
        }
            
    }

    public void secondary()
    {
        // using_secondary stays true until the character script clears it, so repeated presses do
        // nothing in the meantime. The stopped effect is the glow started when the charged move
        // was primed.
        if (using_secondary == false && !move.dashing)
        {
            if (move.grounded)
            {
                ChargeEffects2[0].Stop();
                using_secondary = true;
                charged_ = false;
                can_charged_move = false;
            }
        }
    }

    public void block()
    {
        // Runs every frame; while blocking is true the fighter stays immune and in the block
        // animation.
        if (blocking)
        {
            stats.Can_Be_damaged = false;
            anim_man.change_animation_state(anim_man.Player_block);
        }

        // gaurd_state makes the break run once: 0 to 1 here, 1 to 2 below after the break penalty,
        // and back to 0 when the cooldown ends.
        if (shieldHealth <= 0f)
        {
            if (gaurd_state == 0)
            {
                gaurd_state = 1;
            }
        }

        if (gaurd_state == 1)
        {
            blocking = false;
            FindObjectOfType<Audiomanager>().Play("shield_break");
            shieldCool = true;
            stats.Can_Be_damaged = true;
            // Breaking the guard makes the fighter damageable again and applies TakeHits(3f) to
            // it.
            stats.TakeHits(3f);
            
            gaurd_state = 2;

        }

        if (shieldCool)
        {
            // 10 s after a break, the shield refills to max_shieldHealth and blocking is allowed
            // again.
            shieldcooldown -= Time.deltaTime;
            if (shieldcooldown <= 0f)
            {
                canAttack = true;
                shieldHealth = max_shieldHealth;
                canblock = true;
                shieldCool = false;
                shieldcooldown = 10f;
                
                gaurd_state = 0;
            }
        }
    }

    public void block_on()
    {
        blocking = true;
        canAttack = false;
        // canblock stays false until block_off or the post-break cooldown sets it back.
        canblock = false; 
        stats.Can_move_Off();
    }

    public void block_off()
    {
        stats.Can_move_On();
        blocking = false;
        canblock = true;
        canAttack = true;
        // Also restarts the break cooldown timer at its full 10 s.
        shieldcooldown = 10f;
        stats.Can_Be_damaged = true;
    }

    /// <summary>
    /// Three-hit chain. Each press advances combo_count 0→1→2→3 only while canAttack is true, and
    /// canAttack returns only on key release, so each hit needs its own press. After atk1 or atk2
    /// the player has interval (0.5 s) to press again, or the chain returns to 0. The third hit
    /// instead starts the 1 s reset in Attacking_Logic. Nothing happens while stats.hit_stage is
    /// nonzero.
    /// </summary>
    public void combo()
    {
        if (scrip.player_num == 1)
        {
            if (stats.hit_stage == 0)
            {
                if (combo_count == 0 && Input.GetKeyDown(KeyCode.G) && canAttack == true)
                {
                    combo_count = 1;
                    canAttack = false;
                    animator.SetTrigger("atk1");
                    attacking = true;
                    hasAttacked = true;
                }

                // These checks run in sequence in one call, but each needs canAttack, which the
                // branch before it just cleared, so one press advances only one step.
                if (combo_count == 1 && Input.GetKeyDown(KeyCode.G) && canAttack == true)
                {
                    combo_count = 2;
                    canAttack = false;
                    animator.SetTrigger("atk2");
                    attacking = true;
                    hasAttacked = true;
                }

                if (combo_count == 2 && Input.GetKeyDown(KeyCode.G) && canAttack == true)
                {
                    combo_count = 3;
                    canAttack = false;
                    animator.SetTrigger("atk3");
                    attacking = true;
                    reseting_combo = true;
                }

                if (Input.GetKeyUp(KeyCode.G))
                {
                    attacking = false;
                    canAttack = true;
                }
                
                // The third hit does not set hasAttacked. If it is still true from the second hit,
                // the timer can run out, but the count test below skips combo_count 3.
                if (hasAttacked)
                {
                    interval -= Time.deltaTime;
                    if (interval <= 0f)
                    {
                        hasAttacked = false;
                        interval = baseInt;
                        if (combo_count == 1 || combo_count == 2)
                        {
                            animator.SetTrigger("int");
                            combo_count = 0;
                        }            
                    }
                }
            }
        }
        
        // Same chain as player 1, on Keypad4.
        if (scrip.player_num == 2)
        {
            if (stats.hit_stage == 0)
            {
                if (combo_count == 0 && Input.GetKeyDown(KeyCode.Keypad4) && canAttack == true)
                {
                    combo_count = 1;
                    canAttack = false;
                    animator.SetTrigger("atk1");
                    attacking = true;
                    hasAttacked = true;
                }

                if (combo_count == 1 && Input.GetKeyDown(KeyCode.Keypad4) && canAttack == true)
                {
                    combo_count = 2;
                    canAttack = false;
                    animator.SetTrigger("atk2");
                    attacking = true;
                    hasAttacked = true;
                }

                if (combo_count == 2 && Input.GetKeyDown(KeyCode.Keypad4) && canAttack == true)
                {
                    combo_count = 3;
                    canAttack = false;
                    animator.SetTrigger("atk3");
                    attacking = true;
                    reseting_combo = true;
                }

                if (Input.GetKeyUp(KeyCode.Keypad4))
                {
                    attacking = false;
                    canAttack = true;
                }

                if (hasAttacked)
                {
                    interval -= Time.deltaTime;
                    if (interval <= 0f)
                    {
                        hasAttacked = false;
                        interval = baseInt;
                        if (combo_count == 1 || combo_count == 2)
                        {
                            animator.SetTrigger("int");
                            combo_count = 0;
                        }            
                    }
                }
            }

        }
    }

    public void charged()
    {
        // Primes a charge: attacks are locked, charged_ starts its window, and the 0.3 s wait
        // toward can_charge begins.
        canAttack = false;
        charged_ = true;
        charge_wait_time = true;

    }

    /// <summary>
    /// Called every frame the charge key is held once can_charge is set. playing_sound keeps the
    /// sound to one play per hold, while the particles get Play every frame.
    /// </summary>
    public void Charging()
    {
        ChargeEffects2[0].Stop();
        ChargeEffects2[1].Stop();
        charging = true;
        canAttack = false;

        if (!playing_sound)
        {
            // The sound name is the fighter's _name followed by "charge".
            FindObjectOfType<Audiomanager>().Play(stats._name + "charge");
            playing_sound = true;
        }

        foreach(ParticleSystem effect in ChargeEffects)
        {
            effect.Play();
        }


    }

    /// <summary>
    /// Ends a held charge and clears charged_, so the tap branch at the end of the control methods
    /// does not also prime a charged move on this release.
    /// </summary>
    public void Stop_Charge()
    {
        playing_sound = false;
        charging = false;
        can_charge = false;
        charged_ = false;
        foreach(ParticleSystem effect in ChargeEffects)
        {
            effect.Stop();
        }

        done_charge = true;
    }

    public void Super_Charge()
    {
        // Needs Energy above 49; swaps the primed glow for the super glow.
        if (stats.Energy > 49f)
        {
            supercharged = true;
            ChargeEffects2[0].Stop();
            ChargeEffects2[1].Play();
        }
    }
    
    public void Substitute()
    {
        // Not allowed while blocking or charging. The fighter is immune at once, and the teleport
        // happens 0.35 s later in SubVisual.
        if (!blocking && !charging)
        {
            subbing = true;
            anim_man.change_animation_state(anim_man.Player_sub);
            FindObjectOfType<Audiomanager>().Play("sub");

            stats.Can_Be_damaged = false;
            Sub_number -= 1;
            if (Sub_number == 0)
            {
                sub_cooldown = 20f;
            }

            Invoke("SubVisual", 0.35f);
        }
    }

    private void SubVisual()
    {
        // Random.Range with ints excludes the upper bound, so index is 1 or 2 and subPoints[0] is
        // never picked; subPoints needs at least 3 entries.
        var index = Random.Range(1, 3);
        transform.position = manager.subPoints[index].position;
        subbing = false;
        stats.Can_Be_damaged = true;
    }

    public void Special_Ult()
    {
        // Consumes the special gauge by zeroing Special_count and clearing CanUseSpecial_Ult. The
        // character script reads using_special to start the cutscene.
        stats.Can_move_Off();
        stats.Special_count = 0;
        stats.CanUseSpecial_Ult = false;
        using_special = true;
    }

    /// <summary>
    /// Player 1 keys: J special, Y charge, G attack, H block, S substitute. Order matters:
    /// charged() runs before the Stop_Charge check, and the ult check runs before the secondary
    /// check, so one press resolves to one action.
    /// </summary>
    public void p1_controls()
    {
        // Every action except substitution and the tap-release check is locked while hit, in a
        // cutscene, jumping, ulting, dashing, knocked back or under prevent_spam.
        if (stats.hit_stage == 0 && !stats.In_CutScene && !move.jumping && !usingUlt && !move.prevent_spam &&
            !move.dashing && !move.knockedback)
        {
            if (stats.CanUseSpecial_Ult && Input.GetKey(KeyCode.J) && !attacking && blocking == false &&
                charging == false)
            {
                Special_Ult();
            }

            // Pressing the charge key calls charged(). The key is then either released quickly,
            // which primes a charged move below, or held past 0.3 s, which starts Charging.
            if (Input.GetKey(KeyCode.Y) && !charged_ && !charging && !supercharged && !blocking)
            {
                charged();
            }

            if (Input.GetKeyUp(KeyCode.Y) && charging)
            {
                Stop_Charge();
            }

            if (Input.GetKey(KeyCode.Y) && can_charge && !using_combo && !attacking && !blocking)
            {
                if (move.grounded)
                {
                    Charging();
                }
            }

            // With a charged move primed, holding the charge key again tries to supercharge.
            if (Input.GetKey(KeyCode.Y) && can_charged_move)
            {
                Super_Charge();
            }

            if (Input.GetKeyDown(KeyCode.G) && !attacking && !blocking && supercharged)
            {
                ult();
            }

            if (Input.GetKeyDown(KeyCode.G) && !attacking && can_charged_move && !blocking)
            {
                if (move.grounded)
                {
                    secondary();
                }
            }

            if (Input.GetKeyDown(KeyCode.H) && (!using_combo && canblock && !attacking && !charging && !blocking))
            {
                if (move.grounded)
                {
                    block_on();
                }
            }

            if (Input.GetKeyUp(KeyCode.H) && blocking)
            {
                block_off();
            }

            if (!blocking && !charging && !charged_ && !supercharged)
            {
                combo();
            }

        }

        // Checked outside the main lock, so substitution still works while hit, in a cutscene,
        // jumping or dashing.
        if (Input.GetKeyDown(KeyCode.S) && !move.prevent_spam &&
            (stats.can_use_subctitution && Sub_number > 0 && move.grounded && !usingUlt && !move.knockedback))
        {
            Substitute();
        }

        // A release with charged_ still true means the key was let go before Charging began, since
        // Stop_Charge would have cleared it. Over 14 energy primes the charged move; otherwise
        // only the no-energy sound plays and charged_ expires with its timer.
        if (charged_ && Input.GetKeyUp(KeyCode.Y))
        {
            if (stats.Energy > 14f)
            {
                can_charged_move = true;
                ChargeEffects2[0].Play();
                charge_wait_time = false;
            }
            else
            {
                FindObjectOfType<Audiomanager>().Play("no_energy");
            }
        }
    }

    /// <summary>
    /// Same logic as p1_controls on other keys: Keypad6 special, Keypad8 charge, Keypad4 attack,
    /// Keypad5 block, DownArrow substitute.
    /// </summary>
    public void p2_controls()
    {
        if (stats.hit_stage == 0 && !stats.In_CutScene && !move.jumping && !usingUlt && !move.prevent_spam &&
            !move.dashing && !move.knockedback)
        {
            if (stats.CanUseSpecial_Ult && Input.GetKey(KeyCode.Keypad6) && !attacking && blocking == false &&
                charging == false)
            {
                Special_Ult();
            }

            if (Input.GetKey(KeyCode.Keypad8) && !charged_ && !charging && !supercharged && !blocking)
            {
                charged();
            }

            if (Input.GetKeyUp(KeyCode.Keypad8) && charging)
            {
                Stop_Charge();
            }

            if (Input.GetKey(KeyCode.Keypad8) && can_charge && !using_combo && !attacking && !blocking)
            {
                if (move.grounded)
                {
                    Charging();
                }
            }

            if (Input.GetKey(KeyCode.Keypad8) && can_charged_move)
            {
                Super_Charge();
            }

            if (Input.GetKeyDown(KeyCode.Keypad4) && !attacking && !blocking && supercharged)
            {
                ult();
            }

            if (Input.GetKeyDown(KeyCode.Keypad4) && !attacking && can_charged_move && !blocking)
            {
                if (move.grounded)
                {
                    secondary();
                }
            }

            if (Input.GetKeyDown(KeyCode.Keypad5) && (!using_combo && canblock && !attacking && !charging && !blocking))
            {
                if (move.grounded)
                {
                    block_on();
                }
            }

            if (Input.GetKeyUp(KeyCode.Keypad5) && blocking)
            {
                block_off();
            }

            if (!blocking && !charging && !charged_ && !supercharged)
            {
                combo();
            }

        }

        if (Input.GetKeyDown(KeyCode.DownArrow) && !move.prevent_spam &&
            (stats.can_use_subctitution && Sub_number > 0 && move.grounded && !usingUlt && !move.knockedback))
        {
            Substitute();
        }

        if (charged_ && Input.GetKeyUp(KeyCode.Keypad8))
        {
            if (stats.Energy > 14f)
            {
                can_charged_move = true;
                ChargeEffects2[0].Play();
                charge_wait_time = false;
            }
            else
            {
                FindObjectOfType<Audiomanager>().Play("no_energy");
            }

        }
    }

}
