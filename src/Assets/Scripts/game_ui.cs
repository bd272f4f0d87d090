/*
 * Every frame binds each player's sliders to that player's stats, then mirrors health, energy and
 * shield into them, runs the special-point decay, and shows the special-point sprite matching each
 * count. player and player2 must be assigned before this runs, as Menu_Manager does when spawning
 * the characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class game_ui : MonoBehaviour
{
    public stats1 player;
    public stats1 player2;
    public Slider p1_H;
    public Slider p1_E;
    public Slider p2_H;
    public Slider p2_E;
    public Slider p1_S;
    public Slider p2_S;
    public Image P1_points;
    public Image P2_points;
    public Image[] P1_points_ui;
    public Image[] P2_points_ui;
    public GameObject[] sub_log_p1;
    public GameObject[] sub_log_p2;
    

   
    void Update()
    {
        sliders(player);
        sliders(player2);
       Special_Points_Logic(player);
       Special_Points_Logic(player2);
        Ui_bars();
    }

   

    public void sliders(stats1 p)
    {
        // The slider set is chosen by the player_num on the player's attacking script, and the
        // chosen sliders are stored back onto the stats object each frame.
        if (p.scrip.player_num == 1)
        {
            p.p_E = p1_E;
            sub_points(sub_log_p1, p);
            p.p_H = p1_H;
            p.p_S = p1_S;

        }
        if (p.scrip.player_num == 2)
        {
            p.p_E = p2_E;
            sub_points(sub_log_p2, p);
            p.p_H= p2_H;
            p.p_S = p2_S;
        }

        p.p_E.value = p.Energy;
        p.p_H.value = p.health;
        p.p_S.value = p.moves.shieldHealth;
        p.p_S.maxValue = p.moves.max_shieldHealth;
        p.p_E.maxValue = p.maxEnergy;
        p.p_E.minValue = 0;
        p.p_S.minValue = 0;


        p.p_H.maxValue = p.maxHealth;
        p.p_H.minValue = 0;

    }

    public void sub_points(GameObject[] list, stats1 player)
    {
        int count_ = 0;
        foreach (var item in list)
        {
            // Enables the first Sub_number icons: with Sub_number 2 and three icons, the first two
            // show and the loop below hides the third.
            if (count_< player.moves.Sub_number)
            {
                item.SetActive(true);
                count_++;
            }
            
        }
        for (int i = count_; i < list.Length; i++)
        {
            list[i].SetActive(false);
        }
    }

   

    void Special_Points_Logic(stats1 p)
    {
        if (p.point_decrease_delay <= 0)
        {
            p.Special_count--;
            p.short_ponts_delay = true;
        }
        // Below six points the delay drains one unit per second; at six, max_sp of 5 makes it
        // drain five times slower.
        p.point_decrease_delay -= Time.deltaTime / p.max_sp;


        if (p.Just_Got_point)
        {
            // Below six points, the first point is lost about 3 seconds after a hit, and each
            // further loss waits 2 seconds.
            p.point_decrease_delay = 3;
            p.Just_Got_point = false;
        }

        if (p.short_ponts_delay)
        {
            p.point_decrease_delay = 2;
            p.short_ponts_delay = false;
        }



        if (p.Special_count < 6)
        {
            p.max_sp = 1;
        }

        if (p.Special_count >= 6)
        {
            p.Special_count = 6;
            p.max_sp = 5;
        }
        if (p.Special_count == 6)
        {
            p.CanUseSpecial_Ult = true;
        }
        if (p.Special_count <= 0)
        {
            p.Special_count = 0;
        }
    }

    void Ui_bars()
    {
        for (int i = 0; i < P1_points_ui.Length; i++)
        {
            // The sprite at the index equal to the point count is shown; a count past the array
            // end leaves the sprite unchanged.
            if (i == player.Special_count)
            {
                P1_points.sprite = P1_points_ui[i].sprite;

            }

        }
        for (int i = 0; i < P2_points_ui.Length; i++)
        {
            if (i == player2.Special_count)
            {
               
                P2_points.sprite = P2_points_ui[i].sprite;

            }

        }
    }

}
