/*
 * Drives one player's 2D movement by writing velocity to the Rigidbody2D held in stats1: running,
 * jump phases, dashes, knockback slides and cutscene-forced motion. Awake caches sibling
 * components and picks the input axis from the attacking component's player number. Update runs
 * the input-driven Jump and Move only when the Movesets and stats1 flags allow, then runs the
 * dash, cutscene, cursor and timer steps; FixedUpdate does the ground raycast, gravity and
 * knockback. Each velocity write lags one call, because the stored move vector is applied before
 * it is recomputed. Other scripts steer it through public flags such as knockedback with
 * k_back_dir, usingchidori and cutscene_movement_check.
 */
using UnityEngine;
using UnityEngine.UI;



public class player_moving : MonoBehaviour
{

    



	
	
    /// <summary>
    /// Velocity computed by the previous Move or change_payer_velocity call; it is applied to the
    /// Rigidbody2D at the start of the next call and only then replaced.
    /// </summary>
    public Vector2 move = Vector2.zero;
	
    public stats1 stats;

    [SerializeField]
    private Animation_manager anim_man;

	

    /// <summary>
    /// Cleared while knocked back, while a charged move is available or while dashing; Jump does
    /// nothing while it is false.
    /// </summary>
    bool canJump = true;
    /// <summary>
    /// Seconds that hasjumped stays set after a landing, counted down by Resets and restored to
    /// 0.5.
    /// </summary>
    [SerializeField]
    float delay = .5f;
    /// <summary>
    /// Input axis name chosen in Awake; it stays empty if player_num is neither 1 nor 2.
    /// </summary>
    string control_scheme = "";
	public Animator animator;

    [SerializeField]
    public bool grounded;

    public float x;

    [SerializeField]
    float kb_time = .5f;

    [SerializeField]
    public bool hasjumped;

    [SerializeField]
    public bool usingchidori;

    /// <summary>
    /// Remaining dash time in seconds, decremented by Dash_movement and reset to 1.5 when a dash
    /// ends or is stopped.
    /// </summary>
    [SerializeField]
    float dash_time = 1.5f;

    /// <summary>
    /// Energy subtracted from stats1 each time Dash runs.
    /// </summary>
    float dash_energy = 15;

    /// <summary>
    /// Seconds after a completed dash before dash_state returns to 0 and another dash can start.
    /// </summary>
    float dash_cooldown = .2f;

    public Movesets scrip;

    attacking attack_scrip;

    public bool jumping;

    /// <summary>
    /// Set by StopJump; while true, Resets drains stats.jumpforce by 25 per second down to 0, so
    /// the upward part of the velocity fades out instead of cutting off.
    /// </summary>
    public bool stop_jump;

    [SerializeField]float grounded_distance = .1f;

    [SerializeField] private Collider2D body_collider;

    /// <summary>
    /// Set when a cutscene or special takes over; it blocks Move and Jump, and makes cutscene_logic
    /// zero the input until allow_moves clears it.
    /// </summary>
    public bool cutscene_movement_check;

    public bool prevent_spam;

    public bool knockedback;

    public bool recovered;

    /// <summary>
    /// Knockback side set by other scripts: 1 gives a slide of +10 and 2 gives -10; while it is
    /// nonzero, Move does not turn the character.
    /// </summary>
    public int k_back_dir;

    public bool knockback_movement;

    public float kb_direction;
    /// <summary>
    /// Stays 0 until Knock has run for the current knockback, so Knock fires once per hit; it is
    /// reset to 0 on recovery.
    /// </summary>
    int knock_b_state;

    /// <summary>
    /// Lets the idle animation be forced only on the first ground contact after Start.
    /// </summary>
    [SerializeField] private int init_;

    public bool dashing;

    /// <summary>
    /// Set to 1 from the start of a dash until the cooldown ends or stop_dash runs; a new dash
    /// needs 0.
    /// </summary>
    int dash_state;
    float dash_dir;
    bool has_dashed;


    /// <summary>
    /// Bit mask for the single layer named ground, built in Start.
    /// </summary>
    LayerMask groundMask;
    /// <summary>
    /// Set by StopJump and consumed on the next landing, which then sets hasjumped.
    /// </summary>
    bool ground_check;
    

    [SerializeField] private Transform groundpoint;



    private void Awake()
    {
        // attack_scrip is read right below, so the attacking component has to be on the same
        // GameObject.
        attack_scrip = GetComponent<attacking>();
        stats = GetComponent<stats1>();
        scrip = GetComponent<Movesets>();
        anim_man = GetComponent<Animation_manager>();
        animator = GetComponent<Animator>();
        

        if (attack_scrip.player_num == 1)
        {
            control_scheme = "Horizontal";
        }

        if (attack_scrip.player_num == 2)
        {
            control_scheme = "Horizontal1";
        }
    }

    void Start()
    {
        // Shifting 1 by the layer index turns the index into a mask; for example, layer 8 gives
        // 256.
        groundMask = 1 << LayerMask.NameToLayer("ground");
        init_ = 0;
    }



    
    void Update()
    {

		
		    // Input movement is skipped during combos, substitution, hit stun, cutscenes, death,
		    // charging, blocking, forced cutscene movement and dashes; the steps after this block
		    // still run every frame.
		    if (!scrip.using_combo && !scrip.subbing && stats.hit_stage == 0 && !stats.In_CutScene && !stats.is_Dead && stats.canmove && !scrip.charging && !scrip.blocking && !cutscene_movement_check && !dashing)
		    {
		        Jump();
                Move();
		    }
          
		  

        Dash_logic();


        cutscene_logic();

        // Cursor toggling is tied to player 1's instance only.
        if (attack_scrip.player_num == 1) mouse_visiblity();

		

        // Advances the post-landing lockout, the dash cooldown and the jump-force drain once per
        // frame.
        Resets();
		
			
		
		
    }

    private void FixedUpdate()
    {
        
        

        //grounded
		RaycastHit2D hit = Physics2D.Raycast(groundpoint.position,Vector2.down,grounded_distance,groundMask);
        // Ground counts only when the ray hits the ground layer and no jump is in progress, so the
        // rising phase of a jump never reads as grounded, even close to the floor.
        if (hit.collider != null && !jumping)
        {
            if (init_ == 0)
            {
                anim_man.change_animation_state(anim_man.Player_idle);
                init_ = 1;
            }

            FindObjectOfType<Audiomanager>().Play("grounded");
            grounded = true;

            // Normal gravity on the ground; the airborne branch below raises it to 20 for a fast
            // fall.
            stats.rb.gravityScale = 1;
            jumping = false;

            // First landing after StopJump: setting hasjumped starts the 0.5 s lockout in Resets,
            // which keeps Jump from firing again at once.
            if (ground_check)
            {
                ground_check = false;
                hasjumped = true;
            }
        }

        else
        {
            grounded = false;
            
        }




        // freefall
        if (!grounded && !stats.In_CutScene)
        {
            // Outside cutscenes, any airborne moment uses gravity scale 20, including the rise of
            // a jump; cutscenes keep whatever scale was last set.
            stats.rb.gravityScale = 20;
        }


        // The animation choice is skipped while charging, blocking, dead or dashing, so those
        // states keep their own animation; knockback logic runs regardless.
        if (!scrip.charging && !scrip.blocking && !stats.is_Dead && !dashing)
        Move_animation_logic();
        Knockback_logic();
        
    }




    /// <summary>
    /// Each timer counts down by Time.deltaTime and restores its start value when it reaches zero.
    /// </summary>
    void Resets() // so the groundcheck resets and stuff
    {
        if (hasjumped)
        {
            delay -= Time.deltaTime;
            if (delay <= 0)
            {
                hasjumped = false;
                delay = .5f;
            }
        }

        if (has_dashed)
        {
            dash_cooldown -= Time.deltaTime;
            if (dash_cooldown <= 0)
            {
                dash_state = 0;
                has_dashed = false;
                dash_cooldown = .2f;
            }
        }

        if (stop_jump)
        {
            // Example: a jumpConst of 8.5 drains to 0 after 8.5 / 25 = 0.34 s.
            stats.jumpforce -= Time.deltaTime * 25;
            if (stats.jumpforce <= 0)
            {
                stop_jump = false;
                stats.jumpforce = 0;
            }
        }

        

    }

    

    #region animation logic

    /// <summary>
    /// The fall animation needs the character airborne, not jumping, not knocked back, outside a
    /// cutscene and with no special. Idle needs it grounded with no hit stun, knockback or active
    /// move. Both checks run every FixedUpdate, so the same state is requested repeatedly.
    /// </summary>
    void Move_animation_logic()
    {
        
        if (!grounded && !jumping && !knockedback && !stats.In_CutScene && !scrip.using_special)
        {
            anim_man.change_animation_state(anim_man.Player_fall);
        }

        if (stats.hit_stage == 0 && !knockedback && grounded && !scrip.subbing && !scrip.usingUlt&& !scrip.using_secondary && !scrip.using_special && !scrip.using_combo)
        {
            anim_man.change_animation_state(anim_man.Player_idle);
        }

        

    }


    void mouse_visiblity()
    {
        // LeftControl toggles the cursor: a visible cursor becomes hidden and locked, and a hidden
        // one becomes visible and free.
        if (Input.GetKeyDown(KeyCode.LeftControl) && Cursor.visible)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        else if (Input.GetKeyDown(KeyCode.LeftControl) && !Cursor.visible)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }




    #endregion

    #region cutscene enable and disable movement



    /// <summary>
    /// While usingchidori is set, this forces rotation 0 and an x velocity of 5.1 every frame;
    /// otherwise a forced cutscene only zeroes the input and sets prevent_spam.
    /// </summary>
    void cutscene_logic() // only for cutscenes
    {
        
        if (usingchidori)
        {
            change_payer_velocity(5.1f, 0);
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }

        if (cutscene_movement_check && !usingchidori)
        {
            prevent_spam = true;
            x = 0;
            move = Vector2.zero;
        }
    }

    #endregion



    #region Knockback + dash

    /// <summary>
    /// Starts one knockback: stops both charge effects, makes the character undamageable until
    /// recovered, and sets the slide speed from k_back_dir. Any other k_back_dir value keeps the
    /// previous kb_direction.
    /// </summary>
    void Knock()// setting the direction
    {
        knock_b_state = 1;

        canJump = false;

        scrip.ChargeEffects2[0].Stop();
        scrip.ChargeEffects2[1].Stop();
        
            stats.Can_Be_damaged = false;
        

        if (k_back_dir == 1)
        {
            kb_direction = 10;
        }

        else if (k_back_dir == 2)
        {
            kb_direction = -10;
        }

        knockback_movement = true;
    }

    void Knockback_logic()
    {
        if (knockedback)
        {
            // While knockedback stays set, movement stays off and any dash is cancelled on every
            // FixedUpdate.
            stats.Can_move_Off();
            stop_dash();

            if (knock_b_state == 0)
            {
                Knock();
            }
        }

        if (knockback_movement)
        {


            // kb_direction goes through change_payer_velocity, so this step's value reaches the
            // Rigidbody2D on the next call.
            change_payer_velocity(kb_direction, 0); // we set the velocity so the character moves.


            // The magnitude shrinks by 25 per second of fixed steps, so a push of 10 ends after
            // 0.4 s.
            if (kb_direction > 0)// lesssen the velocity
            {
                kb_direction -= Time.deltaTime * 25;
                if (kb_direction <= 0)
                {
                    knockback_movement = false;
                }
            }

            if (kb_direction < 0) // lesssen the velocity
            {
                kb_direction += Time.deltaTime * 25;
                if (kb_direction >= 0)
                {
                    knockback_movement = false;
                }
            }

        }

        // recovered is set by knock_back_reset, which Recovered_ schedules 0.1 s ahead, or by
        // freefall; this block then restores damage, jumping and movement.
        if (recovered) // reset all the values
        {
            knockedback = false;
            recovered = false;
            k_back_dir = 0;
            knock_b_state = 0;
            stats.Can_Be_damaged = true;
            canJump = true;
            stats.Can_move_On();
        }
    }

    void knock_back_reset()
    {
        recovered = true;
            

    }



    void Dash_logic()
    {
        // No dash can start mid-jump. W or UpArrow is also the jump key, so while a charged move
        // is available the key starts a dash and canJump is cleared.
        if (!jumping)
        {
            if (scrip.can_charged_move && !scrip.blocking && !knockedback || scrip.can_charged_move && !scrip.blocking && !knockedback && !grounded && ground_check)
            {
                canJump = false;

                if (Input.GetKey(KeyCode.W) && dash_state == 0 && attack_scrip.player_num == 1)
                {
                    Dash();
                }

                if (Input.GetKey(KeyCode.UpArrow) && dash_state == 0 && attack_scrip.player_num == 2)
                {
                    Dash();
                }



            }
        }

        // canJump is given back here only once the charged move is gone and no dash is running.
        if (!scrip.can_charged_move && !dashing)
        {
            canJump = true;
        }

        if (dashing)
        {
            Dash_movement();
            canJump = false;
        }
      
    }
    
    /// <summary>
    /// Applies the previously stored move, then stores the new one. It turns stats.canmove off and
    /// clears x, so input-driven Move stays out until something calls Can_move_On.
    /// </summary>
    public void change_payer_velocity(float x_, float y)
    {
        stats.canmove = false;
        stats.rb.velocity = move;


        move = new Vector2(x_, y);

        x = 0;

    }


    /// <summary>
    /// Schedules knock_back_reset by name after 0.1 s unless recovery is already flagged.
    /// </summary>
    void Recovered_()
    {
        if (!recovered)
        {
            Invoke("knock_back_reset", .1f);
        }
    }
    /// <summary>
    /// Ends knockback at once if the character is still airborne.
    /// </summary>
    void freefall() // check to see if player is in free fall after attack
    {
        if (!grounded)
        {
            recovered = true;
        }
    }

    #endregion



    /// <summary>
    /// Clears the cutscene lock and any ult flag so that Move and Jump can run again; the character
    /// move scripts call it when a special or chidori finishes or fails.
    /// </summary>
    public void allow_moves() // for the charactter update to bypass the no movement check in cutscenes
    {
        if (scrip.usingUlt)
        {
            scrip.usingUlt = false;
        }

        prevent_spam = false;
        cutscene_movement_check = false;
    }




    #region Move logic
    public void Move()
    {
        

        if (!scrip.using_combo)
        {
            // GetAxisRaw gives -1, 0 or 1 for keys; during a combo the last x is kept.
            x = Input.GetAxisRaw(control_scheme);
            animator.SetFloat("speed", x);
        }

        stats.rb.velocity = move;

        // Horizontal velocity is the negated axis times speed, and the vertical part is the
        // current jumpforce, so jump height comes only from stats.jumpforce. Example: x = -1 with
        // speed 3 gives (3, jumpforce).
        move = new Vector2(-x * stats.speed, stats.jumpforce);

        // Rotation 0 faces positive x and rotation 180 faces negative x, matching the sign flip
        // above; facing is frozen during chidori, knockback and cutscenes.
        if(!usingchidori && k_back_dir == 0 && !stats.In_CutScene)
        {
            if (x < 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }

            


            if (x > 0)
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
        }
    }


    /// <summary>
    /// Runs every Update while dashing. After 1.5 s the dash ends, has_dashed starts the 0.2 s
    /// cooldown in Resets, and attacking is enabled again.
    /// </summary>
    public void Dash_movement()
    {

        change_payer_velocity(dash_dir, 0);

        
        dash_time -= Time.deltaTime;

        

        if (dash_time <= 0)
        {
            dash_time = 1.5f;
            dashing = false;
            has_dashed = true;
            if (!scrip.can_charged_move)
            {
                canJump = true;
            }
            
            if (!scrip.canAttack)
            {
                scrip.canAttack = true;
            }

            
        }
    }



    void Dash()
    {

        // A rotation's y component is 0 only for an unturned character, which faces positive x, so
        // the dash goes +7; a turned character dashes at -7.
        if (transform.rotation.y == 0)
        {
            dash_dir = 7;
        }

        else
        {
            dash_dir = -7;
        }
        

        dashing = true;
        dash_state = 1;
        stats.Energy -= dash_energy;

        scrip.ChargeEffects2[0].Stop();
        scrip.ChargeEffects2[1].Stop();
        anim_man.change_animation_state(anim_man.Player_dash);

        FindObjectOfType<Audiomanager>().Play("dash");


    }




    /// <summary>
    /// Cancels a dash at once and lets a new one start without the cooldown.
    /// </summary>
    void stop_dash()
    {
        dashing = false;
        dash_state = 0;
        dash_time = 1.5f;
    }


    #endregion



    #region jump logic
    /// <summary>
    /// Passing true makes the body collider a trigger so it passes through geometry;
    /// OnTriggerEnter2D makes it solid again on ground, on borders, or on platforms when not
    /// jumping.
    /// </summary>
    public void SwitchCollider(bool switch_to) // for players to pass through ground
    {
        body_collider.isTrigger = switch_to;
    }


    /// <summary>
    /// Only switches to the jump animation; the jump itself begins in StartJump, which sets jumping
    /// and the jump force.
    /// </summary>
    public void Jump()
    {

        if (canJump)
        {
            // hasjumped blocks a new jump for 0.5 s after each landing.
            if (grounded && !hasjumped && !jumping && !scrip.attacking)
            {

                if (!scrip.can_charged_move)
                {
                    if (attack_scrip.player_num == 1)
                    {
                        if (Input.GetKey(KeyCode.W))
                        {
                            anim_man.change_animation_state(anim_man.Player_jump);
                        }
                    }

                    if (attack_scrip.player_num == 2)
                    {
                        if (Input.GetKey(KeyCode.UpArrow))
                        {

                            anim_man.change_animation_state(anim_man.Player_jump);
                        }
                    }
                }
            }

        }

    }





    /// <summary>
    /// Makes the collider a trigger so platforms are passed from below, and loads jumpforce from
    /// jumpConst for Move to use as vertical velocity.
    /// </summary>
    void StartJump()
    {
        jumping = true;
        SwitchCollider(true);
        FindObjectOfType<Audiomanager>().Play(stats._name + "jump");

        stats.jumpforce = stats.jumpConst;
       
    }





    /// <summary>
    /// Restores the solid collider, starts the jumpforce drain and arms ground_check for the
    /// landing lockout.
    /// </summary>
    void StopJump()
    {
        SwitchCollider(false);

        stop_jump = true;
        ground_check = true;
        jumping = false;
    }



    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Border" || collision.gameObject.tag == "ground")
        {
            body_collider.isTrigger = false;
        }

        if (collision.gameObject.tag == "platform" && !jumping)
        {
            body_collider.isTrigger = false;
        }


    }




    /// <summary>
    /// A dash into a damageable, non-dashing character gives it a 0-damage hit and ends this dash.
    /// Two dashing characters cancel each other's dash and knock each other back. A platform or
    /// border just ends the dash. A dash against an undamageable, non-dashing character continues.
    /// Separately, touching a character while falling (not jumping or knocked back) turns this
    /// collider into a trigger so the two pass through each other.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (dashing)
        {
            if (collision.transform.gameObject.tag == "character" || collision.gameObject.tag == "platform" || collision.gameObject.tag == "Border")
            {
                if (collision.transform.gameObject.tag == "character")
                {
                    stats1 enemy = collision.transform.GetComponent<stats1>();
                    FindObjectOfType<Audiomanager>().Play("shield_hit");

                    if (enemy.Can_Be_damaged && !enemy.movement.dashing)
                    {
                        enemy.TakeHits(0);
                        stop_dash();
                    }

                    else if (enemy.movement.dashing)
                    {
                        enemy.movement.stop_dash();
                        stop_dash();
                        attack_scrip.KnockBack_(enemy);
                        enemy.scrip.KnockBack_(stats);
                    }
                }

                else
                {
                    stop_dash();
                }

                if (!scrip.canAttack)
                {
                    scrip.canAttack = true;
                }
            }
        }

        if (dashing)
        {
            body_collider.isTrigger = false;
        }

        if (collision.gameObject.tag == "character" && !grounded && !jumping && !knockedback)
        {
            body_collider.isTrigger = true;
        }
        
    }
    /// <summary>
    /// Repeats the dash hit for contacts that persist, so a dash that begins already touching an
    /// opponent still connects.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (dashing)
        {
            if (collision.transform.gameObject.tag == "character")
            {
                stats1 enemy = collision.transform.GetComponent<stats1>();
                if (enemy.Can_Be_damaged && !enemy.movement.dashing)
                {
                    FindObjectOfType<Audiomanager>().Play("hit_s2");
                    enemy.TakeHits(0);
                    stop_dash();
                }

                else if (enemy.movement.dashing)
                {
                    FindObjectOfType<Audiomanager>().Play("shield_hit");
                    enemy.movement.stop_dash();
                    stop_dash();
                    attack_scrip.KnockBack_(enemy);
                    enemy.scrip.KnockBack_(stats);
                }
            }

            
        }
       
    }

    #endregion
}
