/*
 * Runs the menu-to-match flow for a two-player game. PlayerSelect shows character selection,
 * Char_Select records a choice for whichever player player_num_check points to, and the two Done
 * methods advance from player 1 to player 2 and then call Swap_Ui(true), which spawns the chosen
 * characters and starts the in-game soundtrack. While a match runs, Update watches both players'
 * health and schedules Exit_Game, which swaps back to the menu, destroys the spawned characters
 * and resets the selection state so a new round can start. Pause, volume and controls screens
 * toggle the menu buttons around them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Manager : MonoBehaviour
{
    //Ui
    [SerializeField]
    private Button start_Btn, controls, settings;
    [SerializeField]
    private GameObject[] Ingame_characters, CharacterSelect_UI,Menu_Ui, Game_Ui, Settings_Ui, player2_select, player1_select;

    [SerializeField]
    private GameObject settings_volume_Ui,PauseMSg,menu_bg;
    /// <summary>
    /// Read by Done_volume_change by index: 0 effects, 1 in-game soundtrack, 2 menu soundtrack.
    /// </summary>
    public Slider[] sliders;


    //player selection vars 
    public string P1_choice = "", P2_choice = "";
    public bool P1_canSelect = true, P2_canSelect = true, P1_selecting, P2_selecting;
    /// <summary>
    /// 1 while player 1 picks, 2 while player 2 picks, 0 once both are done, so Char_Select then
    /// ignores clicks.
    /// </summary>
    public int player_num_check = 1;
    public Transform player1_Pos, player2_Pos;
    private GameObject P1_Prefab, P2_Prefab;
   
    public Transform p1_parent, p2_parent;
    public  bool paused = false;
    private int player_num_is_winner;
    private bool player_selection_done = false;
    public game_ui gui;
    public GameObject indicator;

    private float menu_ost_volume;
    private float ingame_ost_volume;
    private float sfx_volume;
    // Start is called before the first frame update
    void Start()
    {
        FindObjectOfType<Audiomanager>().Stop_(); FindObjectOfType<Audiomanager>().Play("menu_ost");
    }

    // Update is called once per frame
    void Update()
    {
        if (player_selection_done)
        {
            // Health is only checked after characters are spawned, since the checks read
            // components under p1_parent and p2_parent.
            check_player_Dead();
        }
        
    }

    private void check_player_Dead()
    {
        // While Exit_Game is already scheduled, returning stops Update from scheduling it again on
        // each frame the dead player's health stays at or below zero.
        if (IsInvoking("Exit_Game"))
        {
            return;
        }

        if (p1_parent.GetComponentInChildren<stats1>().health <= 0)
        {
            player_num_is_winner = 2;
            // Exit_Game runs four seconds of scaled time later.
            Invoke("Exit_Game", 4);
        }
        if (p2_parent.GetComponentInChildren<stats1>().health <= 0)
        {
            player_num_is_winner = 1;
            Invoke("Exit_Game", 4);
        }

    }


    //Ui
    public void Settings()
    {
        start_Btn.gameObject.SetActive(false);
        controls.gameObject.SetActive(false);
        settings.gameObject.SetActive(false);
        settings_volume_Ui.SetActive(true);
    }  
    
   public void Done_volume_change()
    {
        sfx_volume = sliders[0].value;
        ingame_ost_volume = sliders[1].value;
        menu_ost_volume = sliders[2].value;
        FindObjectOfType<Audiomanager>().Change_sound_volume("menu_ost", 1 , menu_ost_volume);
        FindObjectOfType<Audiomanager>().Change_sound_volume("ingame_ost", 1, ingame_ost_volume);        
        // An empty name with operation 2 applies the effects volume to every sound except the two
        // soundtracks.
        FindObjectOfType<Audiomanager>().Change_sound_volume("", 2, sfx_volume);
        settings_volume_Ui.SetActive(false);
        start_Btn.gameObject.SetActive(true);
        controls.gameObject.SetActive(true);
        settings.gameObject.SetActive(true);
    }    

    public void Controls()
    {
        


        // The three button hides repeat on each item; with an empty Settings_Ui nothing changes at
        // all.
        foreach (GameObject item in Settings_Ui)
        {
            start_Btn.gameObject.SetActive(false);
            controls.gameObject.SetActive(false);
            settings.gameObject.SetActive(false);
            item.SetActive(true);
        }
    }

    public void back_From_controls_Btn()
    {
        foreach (GameObject item in Settings_Ui)
        {
            item.SetActive(false);
            start_Btn.gameObject.SetActive(true);
            settings.gameObject.SetActive(true);
            controls.gameObject.SetActive(true);
        }
    }
    public void Pause_Game()
    {
        

        if (paused == false)
        {
            FindObjectOfType<Audiomanager>().Stop_();
            PauseMSg.SetActive(true);
            paused = true;
            // Time is frozen one second later rather than at once; Invoke still runs because
            // timeScale is still 1 at this point.
            Invoke("timeChange", 1f);

        }
    }


    private void timeChange()
    {
        
        // Checking paused again means a Resume_Game within that second prevents the freeze.
        if (paused == true) Time.timeScale = 0.0f;

    }
    public void Resume_Game()
    {
        if (paused == true)
        {
            FindObjectOfType<Audiomanager>().Play("ingame_ost");
            Time.timeScale = 1.0f;
           PauseMSg.SetActive(false);
            paused = false;
        }
    }
    public void Exit_Game()
    {
        Swap_Ui(false);
        // Swap_Ui(false) has already started the menu soundtrack, so Stop_ and the Play below
        // restart it after the reset.
        FindObjectOfType<Audiomanager>().Stop_();
        // Also restores timeScale to 1 for the case where Exit_Game is called while paused.
        reset_player_states();
        FindObjectOfType<Audiomanager>().Play("menu_ost");




    }


    public void PlayerSelect()
    {
        start_Btn.gameObject.SetActive(false);
        controls.gameObject.SetActive(false);
        settings.gameObject.SetActive(false);
        menu_bg.SetActive(false);
        foreach (GameObject item in CharacterSelect_UI)
        {
            item.SetActive(true);
        }
    }
    public void character_indicator(GameObject indi_)
    {
        indicator.transform.position = indi_.transform.position;

        indicator.SetActive(true);

    }


    public void Char_Select(string choice)
    {
        

        if (player_num_check == 1)
        {
            P1_selecting = true;
            // P1_selecting was just set, so only P1_canSelect decides whether the choice is
            // stored; a later click overwrites an earlier one.
            if (P1_selecting && P1_canSelect)
            {
                P1_choice = choice;
            }
        }
        if (player_num_check == 2)
        {
            P2_selecting = true;
            if (P2_selecting && P2_canSelect)
            {
                P2_choice = choice;
            }

        }
       

    }
    
    public void Set_player2(bool on)
    {
        foreach (GameObject item in player2_select)
        {

            item.SetActive(on);
        }
        
    }    
    public void Set_player1(bool on)
    {
        foreach (GameObject item in player1_select)
        {

            item.SetActive(on);
        }
        
    }
    public void P1_Done_selecting()
    {

        // An empty choice means no character was picked, so the button does nothing.
        if (P1_choice != "")
        {
            indicator.SetActive(false);
            P1_selecting = false;
            P1_canSelect = false;
            player_num_check++;
            Set_player2(true);
            Set_player1(false);


        }
        
        
    }
    public void P2_Done_selecting()
    {

        if (P2_choice != "")
        {
            indicator.SetActive(false);
            P2_selecting = false;
            P2_canSelect = false;
            // Zero stops any further Char_Select call from storing a choice.
            player_num_check = 0;
            player_selection_done = true;
            Swap_Ui(true);

        }


    }
    
    
     void Arrange_players(bool resetplayers)
    {
        if (!resetplayers)
        {


            foreach (GameObject item in Ingame_characters)
            {
                // Both checks run for every template, so two players choosing the same name each
                // get their own instance.
                if (item.name == P1_choice)
                {
                    P1_Prefab = Instantiate(item, item.transform.position, item.transform.rotation, p1_parent);
                    // player_num decides in attacking.Update which control scheme drives the
                    // instance; gui.player feeds the player 1 bars.
                    P1_Prefab.GetComponent<attacking>().player_num = 1;
                    gui.player = P1_Prefab.GetComponent<stats1>();
                    P1_Prefab.transform.position = player1_Pos.position;
                    P1_Prefab.SetActive(true);
                    P1_Prefab.GetComponent<Animation_manager>().change_animation_state("Player_idle");

                }
                if (item.name == P2_choice)
                {


                    P2_Prefab = Instantiate(item, item.transform.position, item.transform.rotation, p2_parent);
                    P2_Prefab.GetComponent<attacking>().player_num = 2;
                    gui.player2 = P2_Prefab.GetComponent<stats1>();
                    P2_Prefab.transform.position = player2_Pos.position;
                    P2_Prefab.SetActive(true);
                    P2_Prefab.GetComponent<Animation_manager>().change_animation_state("Player_idle");

                }


            }
        }
        if (resetplayers)
        {
            // Clearing player_selection_done first stops Update from reading health under the
            // parents whose characters are destroyed next.
            player_selection_done = false;
            Destroy(P1_Prefab);
            Destroy(P2_Prefab);
            FindObjectOfType<Audiomanager>().Play("menu_ost");
        }
    }
    public void Swap_Ui(bool isGame_Ui)
    {
        if (isGame_Ui)
        {
            foreach (GameObject item in Menu_Ui)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in Game_Ui)
            {
                item.SetActive(true);
            }
            Arrange_players(false);
            FindObjectOfType<Audiomanager>().Stop_();
            FindObjectOfType<Audiomanager>().Play("ingame_ost");
        }
        if (!isGame_Ui)
        { 
       
            foreach (GameObject item in Game_Ui)
            {
                item.SetActive(false);
            }

            foreach (GameObject item in CharacterSelect_UI)
            {
                item.SetActive(false);
            }

            foreach (GameObject item in Menu_Ui)
            {
                item.SetActive(true);
            }

            Arrange_players(true);





        }
        
    }


   private void reset_player_states()
    {
        
        Time.timeScale = 1.0f;
        paused = false;
        player_num_check = 1;
        P2_choice = "";
        P1_choice = "";
        P1_selecting = false;
        P2_selecting = false;
        P1_canSelect = true;
        P2_canSelect = true;
        // Selection returns to player 1: player 1's selection UI is shown and player 2's is
        // hidden.
        Set_player1(true);
        Set_player2(false);
        menu_bg.SetActive(true);
        PauseMSg.SetActive(false);
       
        paused = false;

    }
}
