/*
 * Holds one character's numbers and status flags, and runs the hit-stun and death checks every
 * frame. Start caches sibling components, derives _name from the GameObject name and shows the
 * indicator for its player number. Other scripts change health through TakeHits or TakeDamage and
 * movement through Can_move_On and Can_move_Off.
 */
using UnityEngine;
using UnityEngine.UI;


public class stats1 : MonoBehaviour
{

    public float baseJump= 8.5f;
    public float jumpConst = 8.5f;
    public float health =100;
    public float jumpforce;
    public float damage = 2f;
    public float speed = 3f;
    public float Energy = 100;
    public float base_Damage = 10f; 
    public float baseSpeed = 3;
    public float maxEnergy = 100;
    public float maxHealth = 100;
    public Slider p_E;
    public Slider p_H;
    public Slider p_S;

    public bool can_use_subctitution = true;

    Transform sub_point;
    public bool is_Dead;



    public bool Can_Be_damaged = true;
    public float hit_interval = 1.5f;
    public float base_hit_interval = 1.5f;
    

	
	
   

    
    public bool canmove = true;

    public int hit_stage;


    public string _name = "";

    public attacking scrip;
    public player_moving movement;
    public bool In_CutScene;
    

    public bool CanUseSpecial_Ult;

    //points system
    public int max_sp = 1;
    public int Special_count;
    public bool Just_Got_point;
    public bool short_ponts_delay;
    public float point_decrease_delay = 3;



    public GameObject player_indicator1;
    public GameObject player_indicator2;


    public Animator animator;
    public Rigidbody2D rb;
    public Movesets moves;

    public Animation_manager anim_man;
    // Start is called before the first frame update
    void Start()
    {
        

        anim_man = GetComponent<Animation_manager>();
        rb = GetComponent<Rigidbody2D>();
        scrip = GetComponent<attacking>();
        movement = GetComponent<player_moving>();

        

        Character_logic();

    }


    // Update is called once per frame
    void Update()
    {


        hit_Logic();


        Death_Logic();
    }











    void Character_logic()
    {









        //names
        string cut_name = "";
        // Keeps all but the last 7 characters of the object name; for example, sasuke(Clone), with
        // 13 characters, gives 6 and a _name of sasuke. _name prefixes sound names such as the
        // hurt and veryhurt clips.
        int name_length = gameObject.name.Length - 7;

        // The loop reaches index name_length, but _name is taken at name_length - 1, so that extra
        // character never lands in _name.
        for (int i = 0; i < name_length + 1; i++)
        {


            cut_name += gameObject.name[i];

            if (i == name_length - 1)
            {
                _name = cut_name;
            }

        }



        //player indicators

        if (scrip.player_num == 1)
        {
            player_indicator1.SetActive(true);
        }

        if (scrip.player_num == 2)
        {
            player_indicator2.SetActive(true);
        }

    }








    /// <summary>
    /// Die is checked only while alive, so the death sound and animation happen once; after that,
    /// health and energy are pinned to 0 and damage is refused every frame.
    /// </summary>
    void Death_Logic()
    {

        if (!is_Dead)
        {
            Die();
        }

        if (is_Dead)
        {
            Energy = 0f;
            health = 0f;


            Can_Be_damaged = false;

        }



        // Substitution is allowed only while alive and outside cutscenes.
        if (!is_Dead && !In_CutScene)
        {
            can_use_subctitution = true;
        }

        else can_use_subctitution = false;
    }








    void Die()
    {
        if (health <= 0)
        {
            FindObjectOfType<Audiomanager>().Play(_name + "veryhurt");
            anim_man.change_animation_state(anim_man.Player_dead);
            is_Dead = true;
        }
    }




    public void TakeHits(float damage)
    {
        // Setting hit_stage first makes TakeDamage play the damaged animation and hurt sound, and
        // restarts the full stun interval.
        hit_stage = 1;
        hit_interval = base_hit_interval;
        TakeDamage(damage);
        canmove = false;

    }




    void hit_Logic()
    {



        animator.SetInteger("Hit_stage", hit_stage);


        // Stun time pauses during cutscenes; after base_hit_interval seconds (1.5 by default),
        // movement returns and hit_stage drops to 0.
        if (hit_stage == 1 && !In_CutScene)
        {
            hit_interval -= Time.deltaTime;


            if (hit_interval <= 0)
            {

                hit_interval = base_hit_interval;

                if (!In_CutScene)
                    canmove = true;

                hit_stage = 0;
            }



        }
    }





    public void Can_move_On()
    {

        canmove = true;

    }





    public void Can_move_Off()
    {
        canmove = false;
    }





    public void TakeDamage(float damage)
    {
        
        
        
        if (hit_stage == 1)
        {
			anim_man.change_animation_state(anim_man.Player_damaged);
			play_hurt_sound();
        }
        // Health has no lower bound here; the death check in Update handles zero or below.
        health -= damage;
    }
	
	
	public void play_hurt_sound()
	{
		// The integer Random.Range excludes 3, so the clip is hurt1 or hurt2 after _name.
		int sound = Random.Range(1,3);
		FindObjectOfType<Audiomanager>().Play(_name + "hurt" + sound.ToString());
	}
}
