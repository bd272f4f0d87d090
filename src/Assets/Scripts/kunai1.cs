/*
 * A thrown kunai that freezes on a Border and, on striking a damageable character other than its
 * thrower who is not already in a cutscene, plays a sound and stops that character by zeroing its
 * speed and jump values.
 */
using UnityEngine;

public class kunai1 : MonoBehaviour
{
    private Rigidbody2D rb;
    public naruto_moves movesets;
    public GameObject character_GO;
    void Update()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.tag == "Border")
        {
            rb.constraints = RigidbodyConstraints2D.FreezePosition;
        }
        if (c.gameObject.tag == "character" && c.gameObject != character_GO )
        {
            stats1 enemy = c.transform.GetComponent<stats1>();
            if (enemy.Can_Be_damaged && enemy.In_CutScene==false)
            {
                FindObjectOfType<Audiomanager>().Play("narutoclone");
                // Setting In_CutScene first makes later kunai hits skip this character until the
                // flag is cleared.
                enemy.In_CutScene = true;
                enemy.speed = 0;
                enemy.jumpConst = 0;
                enemy.jumpforce = 0;

            }
           
        }
    }
}
