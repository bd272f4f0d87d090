/*
 * Handles a thrown projectile's collisions. Hitting a border or platform freezes it in place.
 * Hitting a character other than parent_ deals 15 damage with a knockback once, or wears down a
 * blocking target's shield. Start reads the attacking component from parent_, so parent_ must be
 * set before the object starts.
 */
using UnityEngine;

public class shuriken : MonoBehaviour {
    /// <summary>
    /// Stays 0 until the first damaging hit; later contacts cannot deal damage again.
    /// </summary>
    int hit;
    public GameObject parent_;

    attacking atk;

    
	Rigidbody2D rb;
	Animator animator;
	
	
	private float hit_damage = 15;
	
	
	










    private void Start()
    {
		animator = GetComponent<Animator>();
		
	
        atk = parent_.GetComponent<attacking>();

        rb = GetComponent<Rigidbody2D>();


        



    }


    private void OnCollisionEnter2D(Collision2D c)
    {

		
			
			// Local helper that cancels the target's jump and sets player_moving's knockback
			// flags; an unturned shuriken pushes with k_back_dir 1 and a turned one with 2.
			void KnockBack(stats1 enemy)
			{
				enemy.jumpforce = 0;

				enemy.movement.jumping = false;
				enemy.anim_man.change_animation_state(enemy.anim_man.Player_knock_back);
				if (transform.rotation.y == 0)
				{
					enemy.movement.k_back_dir = 1;
				}

				else
				{
					enemy.movement.k_back_dir = 2;
				}

				enemy.movement.knockedback = true;
			}
			
			
		
		
        //if the shuriken hits a rock, it stops in place
        if (c.gameObject.tag == "Border" || c.gameObject.tag == "platform")
        {
			rb.constraints = RigidbodyConstraints2D.FreezePosition;
			
			FindObjectOfType<Audiomanager>().Play("shuriken_hit_rock");
			
		
			animator.SetTrigger("stop");
			
			

        }

		
//if not, the enemy is damaged.
        if (c.gameObject.tag == "character" && c.gameObject != parent_)
        {
            stats1 enemy = c.transform.GetComponent<stats1>();

            

            // If the target cannot be damaged, a blocking target instead loses 9 shield health per
            // contact.
            if (enemy.Can_Be_damaged && hit == 0)
            {



                FindObjectOfType<Audiomanager>().Play("shuriken_hit_player");
              
                FindObjectOfType<Audiomanager>().Play(enemy._name + "veryhurt");
                enemy.movement.scrip.Stop_Charge();
                KnockBack(enemy);



                enemy.TakeDamage(hit_damage);
                hit = 1;
                Destroy(gameObject, .5f);
				
				
            }




            else if (enemy.moves.blocking == true)
            {
				FindObjectOfType<Audiomanager>().Play("shuriken_hit_rock");
                enemy.moves.shieldHealth -= 9;
            }
           



        }
		
		else
		{
			// Every collision except one with a non-parent character schedules destruction in 0.5
			// s, including the rock stop above.
			Destroy(gameObject, .5f);
		}





    }
}
