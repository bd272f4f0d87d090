/*
 * A fireball projectile that damages and knocks back a character other than the one in parent_. A
 * dashing target is hit at once; any other character hit starts the explode animation, and BurnOut
 * then acts on the character remembered in the enemy field. The hit flag keeps one fireball from
 * damaging twice. Meeting another projectile makes this collider solid and removes the other one.
 */
using UnityEngine;

public class fireball1 : MonoBehaviour
{
    public GameObject parent_;
    private attacking atk;
    private Collider2D coll;
    float firedamage = 10f;
    private int hit;
    private stats1 enemy;

    // Start is called before the first frame update
    void Start()
    {
        atk = parent_.GetComponent<attacking>();
        coll = GetComponent<Collider2D>();
    }

   
    private void OnTriggerEnter2D(Collider2D c)
    {
        
        
        // Comparing with parent_ stops the fireball from hitting the character that fired it.
        if (c.gameObject.tag =="character" && c.gameObject!=parent_ )
        {
           enemy = c.transform.GetComponent<stats1>();
            if (enemy.movement.dashing)
            {
                FindObjectOfType<Audiomanager>().Play("fire_ball_explode");
                enemy.movement.scrip.Stop_Charge();
                FindObjectOfType<Audiomanager>().Play(enemy._name+"veryhurt");
                enemy.TakeDamage(firedamage);
                KnockBack(enemy);
                hit = 1;
                Destroy(this.gameObject, 0.5f);
            }
            else
                GetComponent<Animator>().SetTrigger("explode");
        }
        else if (c.gameObject.tag == "projectile")
        {
            // With the trigger off this collider becomes solid while the explode animation plays.
            coll.isTrigger = false;
            GetComponent<Animator>().SetTrigger("explode");
            Destroy(c.gameObject, 0.2f);
        }
        else
        GetComponent<Animator>().SetTrigger("explode");
    }

     void KnockBack( stats1 enemy)
    {

        enemy.jumpforce = 0;
        enemy.movement.jumping = false;
        enemy.anim_man.change_animation_state(enemy.anim_man.Player_knock_back);
        // A rotation y of 0 (not turned about Y) sends the enemy in direction 1, any other value
        // in direction 2.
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



    public void BurnOut()
    {
        FindObjectOfType<Audiomanager>().Play("fire_ball_explode");
        if (enemy != null)
        {
            if (enemy.Can_Be_damaged && hit == 0)
            {
                enemy.movement.scrip.Stop_Charge();
                enemy.TakeDamage(firedamage);
                FindObjectOfType<Audiomanager>().Play(enemy._name + "veryhurt");
                KnockBack(enemy);
                hit = 1;
                Destroy(this.gameObject, 0.5f);
            }
            else if (enemy.moves.blocking)
            {
                // A block soaks firedamage - 1, so 9 shield points for the 10 damage.
                enemy.moves.shieldHealth -= (firedamage - 1);
                Destroy(this.gameObject, 0.5f);
            }
        }
        else
        {
            Destroy(this.gameObject, 0.5f);
        }
          

    }


}
