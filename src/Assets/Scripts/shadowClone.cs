using UnityEngine;

/// <summary>
/// Trigger for Naruto's rasengan. A damageable, non-dashing character is locked in place (speed 0,
/// cutscene). Anything else fails the rasengan.
/// </summary>
public class shadowClone : MonoBehaviour
{

    public naruto_moves naruto;
    //naruto_moves is the script that controls rasengan and naruto.


    public stats1 enemy_;
    // stats1 is the scirpt that connects to the commons script of player and enemy
    //stats are the stats of the character, like the health.

    

    private void OnTriggerEnter2D(Collider2D collision)
    {


        if (collision.gameObject.tag == "character" && collision.gameObject != naruto.gameObject)
        {
            enemy_ = collision.transform.GetComponent<stats1>();
            

            if (enemy_.Can_Be_damaged && !enemy_.movement.dashing)
            {
                naruto.rasenganDetect = true;
                naruto.enemy = enemy_;
                naruto.enemy.movement.scrip.Stop_Charge();
                naruto.enemy.speed = 0;
                naruto.enemy.In_CutScene = true;
            }

            else
            {
                naruto.rasenganDetect = false;
                naruto.Fail_R();
            }
        }
    }

    /// <summary>
    /// Clears the detection and fails the rasengan.
    /// </summary>
    void end_()
    {
        naruto.rasenganDetect = false;
        naruto.Fail_R();
    }

    

}
