 /*
  * Performs this character's moves in response to the flags Movesets sets. Update spends energy
  * and starts the ult, shuriken secondary and special when usingUlt, using_secondary or
  * using_special appear, and Nar runs the ult and shuriken cooldowns. The other methods are the
  * steps of the move sequences. The ult poses this fighter and the enemy when rasenganDetect is
  * set, then damages the enemy. The special captures the enemy by trigger, switches cameras,
  * stages clones and knocks the enemy around through m_index. enemy is shared state, set by the
  * trigger and cleared by removeClones, Special_end and Rasengan.
  */
 using UnityEngine;

public class naruto_moves : MonoBehaviour
{
    public Movesets movesets;

    public Camera cutscene_cam;
    
    public int enemyDetect;
    
    public GameObject clone;
    public bool rasenganDetect; // detects if the player has sucessfully landed on the enemy

    public float rasenganCD = 3f;
    
    public GameObject kunai;
    public Transform kunai_pos;
    private GameObject kun;
    
    public bool usingClones;
    public GameObject[] clones;
    
    /// <summary>
    /// Latches the special start so its animation is set once per special; Special_end and the
    /// no-enemy path of clones_start reset it.
    /// </summary>
    private bool clone_end;

    private int m_index; // used to chose different knock sideways animations
    /// <summary>
    /// Time after the shuriken starts before using_secondary is released.
    /// </summary>
    private float SK_Delay = 0.5f;
    public float shuriken_E = 25f;
    public float rasenganE = 50f;
    [SerializeField] private string rasengan = "rasengan";
    [SerializeField] private string start_special = "start_special";
    [SerializeField] private string clones_rasengan = "clones_rasengan";

    public GameObject shuriken;
    public bool usingSK;

    public stats1 stats;
    public Game_manager manager; //used to keep track of substitution points
    public Animator animator;
    public stats1 enemy;

    private Rigidbody2D rb;

    public player_moving move;
    public Transform player_cutscene_Pos;
    public Transform player_cutscene_Pos2;
    public Transform naruto_RasenganPos;
    public Transform naruto_RasenganPos2;
    public Transform Nar_Enemy_Ras;
    public Transform enemy_Clone_Ras;

    private void Update()
    {
        Nar();
        if (movesets.using_special && !clone_end)
        {
            move.cutscene_movement_check = true;
            movesets.anim_man.change_animation_state(start_special);
            clone_end = true;
        }

        // canUlt is cleared on success, so this runs once per ult. With too little energy,
        // usingUlt is dropped and nothing is spent. Example: 60 energy leaves 10 after the 50
        // cost.
        if (movesets.usingUlt && movesets.canUlt)
        {
            if (stats.Energy >= rasenganE)
            {
                stats.Can_move_Off();
                stats.Energy -= rasenganE;
                move.cutscene_movement_check = true;
                movesets.canUlt = false;
                FindObjectOfType<Audiomanager>().Play("jutsu");
                FindObjectOfType<Audiomanager>().Play("narutoclone");
                movesets.anim_man.change_animation_state(movesets.anim_man.Player_ultimate_attack);
                clone.SetActive(true);
            }
            else
            {
                movesets.usingUlt = false;
            }

            
        }

        // usingSK holds while the throw plays; Nar clears it and using_secondary 0.5 s later.
        if (movesets.using_secondary && !usingSK)
        {
            if (stats.Energy >= shuriken_E)
            {
                usingSK = true;
                stats.Can_move_Off();
                stats.Energy -= shuriken_E;
                movesets.anim_man.change_animation_state(movesets.anim_man.Player_secondary_attack);
                FindObjectOfType<Audiomanager>().Play("narutoSK");
            }
            else
            {
                FindObjectOfType<Audiomanager>().Play("no_energy");
                movesets.using_secondary = false;
            }
        }
    }

    public void Nar() //handles the cool down for the ult
    {
        // 3 s after a successful ult clears canUlt, it is set true again.
        if (movesets.canUlt == false)
        {
            rasenganCD -= Time.deltaTime;
            if (rasenganCD <= 0f)
            {
                rasenganCD = 3f;
                movesets.canUlt = true;
            }
        }
        if (usingSK)
        { 
            SK_Delay -= Time.deltaTime;
            if (SK_Delay <= 0f)
            {
                usingSK = false;
                SK_Delay = 0.5f;
                movesets.using_secondary = false;
            }
        }

        // m_index is set by the knock steps and stays until Special_end zeroes it, so
        // knock_enemy_around runs every frame: 1 passes 2 and 2.5, 2 passes 1 and 2.5, 3 passes 5
        // and 0.
        if (m_index == 1)
        {
            movesets.anim_man.knock_enemy_around(enemy, 2, 2.5f);
        }
        else if(m_index == 2)
        {
            movesets.anim_man.knock_enemy_around(enemy, 1, 2.5f);
        }
        else if (m_index == 3)
        {
            movesets.anim_man.knock_enemy_around(enemy, 5, 0f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) //checks if the chakra ray has hit the enemy
    {
        // Records an enemy only while the special runs; the stored reference is what
        // Trigger_special and the later steps act on.
        if (collision.gameObject.tag == "character" && movesets.using_special == true)
        {
            enemy = collision.transform.GetComponent<stats1>();
        }
    }

    public void Trigger_special()
    {
        if (enemy != null)
        {
            // Needs a damageable target and this fighter not already in a cutscene. It puts the
            // enemy in cutscene state and hands the view to cutscene_cam.
            if (enemy.Can_Be_damaged && !stats.In_CutScene)
            {
                enemy.In_CutScene = true;
                manager.Cutscene_Cam(cutscene_cam);
            }
        }
    }

    private void clones_start()
    {
        // With a captured enemy, both fighters are placed facing each other and the clone
        // animation starts; with none, the special is cancelled and control restored.
        if (enemy != null)
        {
            FindObjectOfType<Audiomanager>().Play("jutsu");
            FindObjectOfType<Audiomanager>().Play("narutoclone");
            transform.position = player_cutscene_Pos.position;
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            enemy.transform.position = enemy_Clone_Ras.position;
            enemy.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            
            movesets.anim_man.change_animation_state(clones_rasengan);
        }
        else
        {
            movesets.anim_man.change_animation_state(movesets.anim_man.Player_idle);
            movesets.using_special = false;
            move.allow_moves();
            clone_end = false;
        }
    }

    private void damage_enemy()
    {
        if (movesets.using_special)
        {
            // Each hit sets the enemy's hit_stage to 1 and deals 3 damage, only while the special
            // is active.
            enemy.hit_stage = 1;
            enemy.play_hurt_sound();
            enemy.TakeDamage(3f);
        }
    }

    private void knock_enemy_left()
    {
        // Picks hit_s1 or hit_s2 at random, since the int Range excludes 3.
        var index = Random.Range(1, 3);
        m_index = 1;
        FindObjectOfType<Audiomanager>().Play("hit_s" + index);
    }

    private void knock_enemy_right()
    {
        var index = Random.Range(1, 3);
        m_index = 2;
        FindObjectOfType<Audiomanager>().Play("hit_s" + index);
    }

    private void stop_enemy()
    {
        m_index = 3;
        enemy.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
    }

    public void clones_cutscene()
    {
        FindObjectOfType<Audiomanager>().Play("jutsu");
        FindObjectOfType<Audiomanager>().Play("narutoclone");
        int i = 0;
        usingClones = true;
        // The first clone goes to naruto_RasenganPos and the rest to naruto_RasenganPos2, all with
        // no rotation.
        foreach (var clone in clones)
        {
            if (i > 0)
            {
                clone.transform.position = naruto_RasenganPos2.position;
            }
            else
            {
                clone.transform.position = naruto_RasenganPos.position;
            }
            
            clone.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            i += 1;
        }
    }
    
    public void cloneDamage()
    {
        // A clone hit deals 5 times this fighter's damage and knocks the enemy back.
        enemy.TakeDamage(stats.damage * 5f);
        FindObjectOfType<Audiomanager>().Play("rasengan_sound");
        FindObjectOfType<Audiomanager>().Play("rasengan");
        movesets.scrip.KnockBack_(enemy);
        FindObjectOfType<Audiomanager>().Play(enemy._name + "veryhurt");
    }

    public void removeClones()
    {
        if (usingClones)
        {
            foreach (var clone in clones)
            {
                clone.SetActive(false);
            }
        }
        // enemy is cleared even when no clones were used.
        enemy = null;
    }

    private void Special_end()
    {
        // Expects enemy to still be set: it is released from the cutscene and allowed to move
        // before the reference is dropped.
        manager.Reset_Cam(cutscene_cam);
        move.cutscene_movement_check = false;
        enemy.canmove = true;
        enemy.In_CutScene = false;
        enemy = null;
        movesets.using_special = false;
        usingClones = false;
        m_index = 0;
        clone_end = false;
        end_ult();
    }

    public void Shuriken()
    {
        float speed = 350f;
        GameObject temp_shuriken = Instantiate(shuriken, shuriken.transform.position, transform.rotation);
        temp_shuriken.SetActive(true);
        rb = temp_shuriken.GetComponent<Rigidbody2D>();
        // rotation.y is the quaternion component: 0 in the unrotated pose and nonzero after a 180
        // degree turn around Y, so it picks right or left.
        if (transform.rotation.y == 0f)
        {
            rb.AddForce(Vector2.right * speed);
        }
        else
        {
            rb.AddForce(Vector2.left * speed);
        }
        FindObjectOfType<Audiomanager>().Play("shuriken_flying");
        // The thrown copy is removed after 2 s; the prefab itself stays.
        Destroy(temp_shuriken, 2f);
        stats.Can_move_On();
    }

    public void Start_R()
    {
        // enemyDetect going 0→1 limits the grab to once per ult until Rasengan sets it back to 0;
        // rasenganDetect must also be true.
        if (rasenganDetect && enemyDetect == 0)
        {
            if (enemy.Can_Be_damaged && !stats.In_CutScene)
            {
                enemy.Can_move_Off();
                transform.position = player_cutscene_Pos2.position;
                Transform enemy_trans = enemy.GetComponent<Transform>();
                enemy_trans.rotation = Quaternion.Euler(0f, 0f, 0f);
                transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                enemy_trans.position = Nar_Enemy_Ras.position;
                clone.SetActive(false);
                movesets.anim_man.change_animation_state(rasengan);
                enemyDetect = 1;
                
                FindObjectOfType<Audiomanager>().Play("massiverasengan");
            }
        }
    }

    public void Fail_R()
    {
        // Ends a missed ult: the clone is hidden, usingUlt cleared and movement restored.
        if (rasenganDetect == false)
        {
            clone.SetActive(false);
            rasenganDetect = false;
            movesets.usingUlt = false;
            stats.Can_move_On();
            move.allow_moves();
        }
    }

    public void Rasengan()
    {
        FindObjectOfType<Audiomanager>().Play("rasengan_sound");
        movesets.scrip.KnockBack_(enemy); //knock the enemy back a little
        FindObjectOfType<Audiomanager>().Play(enemy._name + "veryhurt");
        // Finishing hit for 15 times this fighter's damage; enemy speed is reset to base, and
        // end_ult closes the ult state 0.75 s later.
        enemy.TakeDamage(stats.damage * 15f);
        enemy.speed = enemy.baseSpeed;
        rasenganDetect = false;
        enemyDetect = 0;
        enemy.In_CutScene = false;
        enemy = null;
        Invoke("end_ult", 0.75f);
    }

    private void end_ult() // stop the special and ult state (can be used for both)
    {
        move.allow_moves();
        stats.Can_move_On();
    }
    
    public void KunaiThrow()
    {
        float speed = 1000f;
        kun = Instantiate(kunai, kunai.transform.position, kunai.transform.rotation);
        kun.SetActive(true);
        rb = kun.GetComponent<Rigidbody2D>();
        // The force is scaled by fixedDeltaTime. With a 0.02 s fixed step the push is 1000 × 0.02
        // = 20, toward the facing side.
        rb.AddForce((transform.rotation.y == 0f ? Vector2.right : Vector2.left) * speed * Time.fixedDeltaTime);
        Destroy(kun, 2.2f);
    }
}
