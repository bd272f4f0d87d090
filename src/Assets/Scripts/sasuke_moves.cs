/*
 * Runs one character's three jutsu: the chidori ultimate, a fireball secondary and a barrage
 * special. Update reads the Movesets request flags, checks and spends Energy, locks movement and
 * starts the matching animation. Event methods here, several marked as animation events, then
 * spawn the fireball, grab and reposition the opponent, switch the cutscene camera and deal
 * damage. Sas runs every frame for the timers: the 1.5 s fireball lockout, the 2 s ult cooldown
 * after a chidori attempt, and the juggling driven by m_index. The opponent is held in the enemy
 * field between these calls and cleared when a move ends.
 */
using UnityEngine;
using UnityEngine.UI;



public class sasuke_moves : MonoBehaviour
{

    public Movesets movesets;

    /// <summary>
    /// Ult cooldown in seconds, counted down by Sas once enemyDetect is 1; canUlt comes back when
    /// it reaches 0.
    /// </summary>
    public float endult = 2;
    /// <summary>
    /// Set when Chidori_AOE catches an opponent; chidori_fail restores control only while it is
    /// false.
    /// </summary>
    bool chidori_detect;

    public GameObject fireball;
    public float Fbspeed_Multiplier;
    public bool usingFB;
    public Transform FbPoint;

    public Camera cutscene_cam;

    public float Fb_speedCheck = 1.5f;
    /// <summary>
    /// Fireball lockout timer; using_secondary stays set until it runs out.
    /// </summary>
    float Fb_Delay = 1.5f;



    

    /// <summary>
    /// A value of 1 starts the ult cooldown in Sas; Chidori_AOE grabs an opponent only while it is
    /// 0.
    /// </summary>
    public int enemyDetect;


    /// <summary>
    /// Energy costs of the chidori ult and the fire jutsu.
    /// </summary>
    public float chidoriE = 50;
    public float flameJ_E = 25;

    [SerializeField] string chidori = "chidori";
    [SerializeField] Vector2 tC;
    [SerializeField] Vector2 bC;

    [SerializeField] string start_special = "start_special";
    [SerializeField] string sasuke_Barage = "sasuke_Barage";


    /// <summary>
    /// Juggling stage for the special: 1 and 2 make Sas call knock_enemy_around every frame with
    /// different arguments, and 0 stops it.
    /// </summary>
    int m_index = 0;
    public bool usingFB_special;

    


    public Transform Chidori_Pos;
    public Transform Chi_Enemy_Pos;

    public Transform enemy_special_pos;
    public Transform sasuke_special_pos2;
    public Transform sasuke_special_pos;

    



    public stats1 stats, enemy;
    public Game_manager manager;
    public Animator animator;


    Rigidbody2D rb;

    public player_moving move;



    private void Update()
    {
        Sas();

        if (movesets.usingUlt)
        {
            if (movesets.canUlt)
            {
                // The ult starts only with at least chidoriE energy; otherwise the request is
                // dropped. Example: 60 energy pays 50 and leaves 10.
                if (stats.Energy >= chidoriE)
                {
                    stats.Can_move_Off();
                    move.move = Vector2.zero;
                    
                    
                    stats.Energy -= chidoriE;
                    movesets.canUlt = false;
                    // Freezes input-driven movement in player_moving until allow_moves clears it
                    // in end_ult or chidori_fail.
                    move.cutscene_movement_check = true;
					
					 FindObjectOfType<Audiomanager>().Play("jutsu");
                    movesets.anim_man.change_animation_state(movesets.anim_man.Player_ultimate_attack); 
                }

                else
                {

                    movesets.usingUlt = false;
                }
            }
        }

		
		
		
        // usingFB keeps a held request from firing again until Sas clears it 1.5 s later.
        if (movesets.using_secondary && !usingFB)
        {
            if (stats.Energy >= flameJ_E)
            {
                usingFB = true;
                stats.Can_move_Off();
				
				
				FindObjectOfType<Audiomanager>().Play("jutsu");
                movesets.anim_man.change_animation_state(movesets.anim_man.Player_secondary_attack);
                FindObjectOfType<Audiomanager>().Play("firestyle");

                

                stats.Energy -= flameJ_E;

                usingFB = true;
            }
            else
            {
                FindObjectOfType<Audiomanager>().Play("no_energy");
                movesets.using_secondary = false;
            }
        }

        


        // Setting cutscene_movement_check here also keeps the special from restarting while it
        // runs.
        if (movesets.using_special && !move.cutscene_movement_check)
        {
            move.cutscene_movement_check = true;
            movesets.anim_man.change_animation_state(start_special);
        }
    }




    public void Sas()
    {

        if (usingFB)
        {
            Fb_Delay -= Time.deltaTime;

            if (Fb_Delay <= 0)
            {
                usingFB = false;
                Fb_Delay = 1.5f;
                movesets.using_secondary = false;
            }
        }

        // Counts the ult cooldown; canUlt returns 2 s after any chidori attempt, whether it hit or
        // missed.
        if (enemyDetect == 1)
        {
            endult -= Time.deltaTime;
            if (endult <= 0)
            {
                endult = 2;
                movesets.canUlt = true;
                enemyDetect = 0;
            }
        }

        if (m_index == 1)
        {
            movesets.anim_man.knock_enemy_around(enemy, 3, 2f);
        }

        else if (m_index == 2)
        {
            movesets.anim_man.knock_enemy_around(enemy, 4, 3f);
        }
    }









    private void OnTriggerEnter2D(Collider2D collision)
    {




        // Only a character touched while the special is active is kept as the barrage target.
        if (collision.gameObject.tag == "character" && movesets.using_special)
        {
            enemy = collision.transform.GetComponent<stats1>();
        }
    }





    /// <summary>
    /// With a stored target, both characters are frozen, given fixed facings and moved to the
    /// special positions before the barrage plays; without one, the special falls back to idle and
    /// movement is released.
    /// </summary>
    void barage_start()
    {
        if (enemy != null)
        {
            enemy.canmove = false;
            enemy.movement.scrip.Stop_Charge();
            transform.position = sasuke_special_pos.position;

            Transform enemy_t = enemy.GetComponent<Transform>();
            enemy_t.rotation = Quaternion.Euler(0, 180, 0);
            transform.rotation = Quaternion.Euler(0, 0, 0);
            enemy_t.position = enemy_special_pos.position;

            movesets.anim_man.change_animation_state(sasuke_Barage);
        }

        else
        {
            movesets.anim_man.change_animation_state(movesets.anim_man.Player_idle);
            movesets.using_special = false;
            move.allow_moves();
        }
    }

        /// <summary>
        /// Starts the cutscene camera only if the target can be damaged and this character is not
        /// in a cutscene.
        /// </summary>
        public void Trigger_special()
    {
        if (enemy != null)
        {
            if (enemy.Can_Be_damaged)
            {
                if (!stats.In_CutScene)
                {
                    enemy.In_CutScene = true;
                    manager.Cutscene_Cam(cutscene_cam);
                }
            }
        }
    }





    void damage_enemy()
    {
        if (movesets.using_special)
        {
            // The integer Random.Range excludes its upper bound, so this picks hit_s1 or hit_s2.
            int sound_count = Random.Range(1, 3);

            FindObjectOfType<Audiomanager>().Play("hit_s" + sound_count.ToString());
            // Setting hit_stage to 1 before TakeDamage makes TakeDamage play the damaged
            // animation.
            enemy.hit_stage = 1; 
			enemy.play_hurt_sound();
			enemy.TakeDamage(5);
        }
    }



    void knock_enemy_up()
    {
        m_index = 1;
    }




    void knock_enemy_down()
    {
        FindObjectOfType<Audiomanager>().Play("hit_s1");
        m_index = 2;
    }


    void re_appear()
    {
        transform.position = sasuke_special_pos2.position;
    }





    /// <summary>
    /// Releases the target and resets the camera and juggling stage; end_ult then restores this
    /// character's movement.
    /// </summary>
    void Special_end()
    {
        manager.Reset_Cam(cutscene_cam);
        enemy.canmove = true;
        enemy.In_CutScene = false;

        enemy = null;
        movesets.using_special = false;
        m_index = 0;
        end_ult();
    }














    /// <summary>
    /// Fireball force is 1000 plus Fbspeed_Multiplier, applied once. Facing decides right or left
    /// the same way as the dash in player_moving. The fireball is destroyed 3 s after spawning, and
    /// movement is restored here.
    /// </summary>
    public void FlameJutsu(/*Animationevent*/)


    {

        if (usingFB_special)
        {
            FindObjectOfType<Audiomanager>().Play("jutsu");
            FindObjectOfType<Audiomanager>().Play("firestyle");
        }
		
		FindObjectOfType<Audiomanager>().Play("fbjutsu");
        float Fb_speed = 1000 + Fbspeed_Multiplier;



        // The clone takes this character's rotation and is switched active even if the prefab is
        // inactive.
        GameObject fb = Instantiate(fireball, FbPoint.position, transform.rotation);



        fb.SetActive(true);
        rb = fb.GetComponent<Rigidbody2D>();


        if (transform.rotation.y == 0)
        {
            rb.AddForce(Vector2.right * Fb_speed);
        }

        else
        {
            rb.AddForce(Vector2.left * Fb_speed);
        }

        FindObjectOfType<Audiomanager>().Play("Fireball_sound");

        Destroy(fb, 3f);


        stats.Can_move_On();



        stats.canmove = true;


        
    }



    public void Chidori_AOE(/*Animationevent*/)
    {
        tC = new Vector2(transform.position.x, transform.position.y); // point of the bocollider
        bC = new Vector2(4, 1); // the dimmensions of the boxcollider


        Collider2D[] chidobj = Physics2D.OverlapBoxAll(tC, bC, 0); // the reason for this is to check for playyers in it rather than trigger collider var detected the layer.



        // checking all the colliders
        if (chidobj != null)
        {
            // Each character collider other than this one is stored into enemy as the loop reaches
            // it. One that can be damaged, while enemyDetect is 0 and this character is not in a
            // cutscene, is pulled into the chidori cutscene: it is frozen, its charge is stopped,
            // both characters are teleported to the chidori positions and the camera is switched.
            foreach (Collider2D col in chidobj)
            {
                if (col.tag == "character" && col.gameObject != this.gameObject)
                {
                    enemy = col.GetComponent<stats1>();


                    if (enemy != null && enemyDetect == 0)
                    {
                        if (enemy.Can_Be_damaged)
                        {
                            if (!stats.In_CutScene)
                            {


                                FindObjectOfType<Audiomanager>().Play("chidori_sound");

                                chidori_detect = true;
                                enemy.In_CutScene = true;


                                enemy.canmove = false;
                                enemy.movement.scrip.Stop_Charge();
                                transform.position = Chidori_Pos.position;

                                Transform enemy_t = enemy.GetComponent<Transform>();
                                enemy_t.rotation = Quaternion.Euler(0, 180, 0);
                                transform.rotation = Quaternion.Euler(0, 0, 0);

                                enemy.anim_man.change_animation_state(enemy.anim_man.Player_idle);

                                enemy_t.position = Chi_Enemy_Pos.position;
                                manager.Cutscene_Cam(cutscene_cam);
                                movesets.anim_man.change_animation_state(chidori);
                            }





                        }


                    }
                }
            }
        }















    }






    /// <summary>
    /// Runs when no opponent was caught: starts the cooldown, stops the forced chidori run and
    /// gives movement back.
    /// </summary>
    void chidori_fail()
    {
        if (!chidori_detect)
        {
            enemyDetect = 1;
            movesets.usingUlt = false;
            move.usingchidori = false;
            stats.Can_move_On();
            move.allow_moves();
        }
    }


    /// <summary>
    /// Turns on usingchidori, which makes player_moving drive the 5.1 run every frame.
    /// </summary>
    public void chidoriRun(/*Animationevent
                            *Animation event function that begins chidori movment
                            */
        )
    {

        FindObjectOfType<Audiomanager>().Play("chidori");
        stats.Can_move_Off();
        move.usingchidori = true;
    }







    public void chidoriDamage(/*Animationevent
                            *Animation event function that ends chidori movment
                            */

 )
    {
        // The sound name is built from the opponent's _name, so enemy has to still be set here.
        FindObjectOfType<Audiomanager>().Play(enemy._name + "veryhurt");
        move.usingchidori = false;
    }




    public void ChidoriHit(/*Animationevent function

                    *After the animation clip is played, the stats of the character are iupdated
                    *And this the functnon after chidoriDamage()
                    *Cameraview is reset
                    * */
        )
    {

        movesets.scrip.KnockBack_(enemy);

        // Damage is stats.damage times 15, so the default damage of 2 deals 30.
        enemy.TakeDamage(stats.damage * 15);
       
        enemy.canmove = true;
        enemyDetect = 1;
        enemy.In_CutScene = false;
        enemy = null;
        movesets.usingUlt = false;
        // end_ult runs 0.5 s later, and it resets the camera 1 s after that.
        Invoke("end_ult",.5f);
        chidori_detect = false;

    }


    private void end_ult()
    {
        move.allow_moves();
        stats.Can_move_On();
        Invoke("_reset_cam", 1);
    }


    private void _reset_cam()
    {
        manager.Reset_Cam(cutscene_cam);
    }
}
