/*
 * Per-character combat script: Update forwards input to the Movesets controls for player 1 or 2
 * until the character dies, the trigger collider picks up an opponent during a combo, and
 * animation events then call DealDamage and KnockBack on that opponent. The stored enemy is kept
 * across hits while the combo count is high and cleared otherwise.
 */
using UnityEngine;
using static UnityEngine.UI.GridLayoutGroup;

public class attacking : MonoBehaviour
{
    public float delay = .5f;
    public stats1 stats;
    public stats1 enemy;
    public player_moving movement;
    private Movesets moves;
    /// <summary>
    /// Set by Menu_Manager when the character is spawned; while it stays 0, Update drives no
    /// controls.
    /// </summary>
    public int player_num;

    private bool enemyDetected;
    public bool hitting;


    private void Awake()
    {
        stats = GetComponent<stats1>();
        moves = GetComponent<Movesets>();
        movement = GetComponent<player_moving>();


    }
    private void Update()
    {
        if (player_num == 1 && !stats.is_Dead)
        {
            moves.p1_controls();

        }
        if (player_num == 2 && !stats.is_Dead)
        {
            moves.p2_controls();

        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.tag == "character" )
        {
            // Contacts outside a combo are ignored and record no enemy.
            if (moves.using_combo)
            {
                enemyDetected = true;
                // The integer Random.Range excludes its upper bound, so index is 1 or 2, selecting
                // hit_s1 or hit_s2.
                int index = Random.Range(1, 3);
                FindObjectOfType<Audiomanager>().Play("hit_s"+index);
                enemy = collision.GetComponent<stats1>();
            }
            
        }
    }
        
    private void OnTriggerExit2D(Collider2D collision)
    {
        
    }
    //Animation Events
    public void play_hit_sound()
    {
        int index = Random.Range(1, 3);
        FindObjectOfType<Audiomanager>().Play( stats._name+"hit" +index);
    }
    public void KnockBack()
    {
        if (enemy != null)
        {
            if (enemy.Can_Be_damaged)
            {
                enemy.jumpforce = 0;
                enemy.movement.jumping = false;
                enemy.anim_man.change_animation_state(enemy.anim_man.Player_knock_back);
                if (this.transform.rotation.y == 0)
                {
                    enemy.movement.k_back_dir = 1;
                }
                else
                {
                    enemy.movement.k_back_dir = 2;
                }
                enemy.movement.knockedback = true;
                // Past the second combo hit the target is released after the knock-back.
                if (moves.combo_count > 2)
                {
                    enemyDetected = false;
                    enemy = null;
                }

            }
        }
    }
    public void KnockBack_(stats1 enemy)
    {

        enemy.jumpforce = 0;
        enemy.movement.jumping = false;
        enemy.anim_man.change_animation_state(enemy.anim_man.Player_knock_back);
        if (this.transform.rotation.y == 0)
        {
            enemy.movement.k_back_dir = 1;
        }
        else
        {
            enemy.movement.k_back_dir = 2;
        }
        enemy.movement.knockedback = true;

           
        

    }
    public void DealDamage()
    {
       
      
            if (enemyDetected)
            {
                // A damageable enemy loses health and any charge; otherwise a blocking enemy's
                // shield absorbs the full damage, and an enemy that is neither takes nothing.
                if (enemy.Can_Be_damaged)

                {
                    // Each landed hit adds a special point and flags it, which game_ui uses to
                    // restart the point-decay timer at 3.
                    stats.Special_count++;
                    stats.Just_Got_point = true;
                    hitting = true;
                    enemy.TakeHits(stats.damage);
                    enemy.movement.scrip.Stop_Charge();
                    
                }
                else if (enemy.moves.blocking)
                {
                    FindObjectOfType<Audiomanager>().Play("shield_hit" );
                    enemy.moves.shieldHealth -= stats.damage;
                }



                // Below three combo hits the target is forgotten after each hit, so the next hit
                // must touch the enemy again; from the third on it stays locked.
                if (moves.combo_count < 3)
                {
                    enemyDetected = false;
                    enemy = null;
                }
            }
            

            
        


    }

    
}
