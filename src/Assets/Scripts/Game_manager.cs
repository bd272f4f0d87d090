/*
 * Swaps which camera renders: Cutscene_Cam turns the given camera on and main_cam off, Reset_Cam
 * reverses it.
 */
using UnityEngine;

public class Game_manager : MonoBehaviour
{
    
    public Camera main_cam;
    public Animator animator;
    public Transform[] subPoints;
   

    public void Cutscene_Cam(Camera cam)
    {
        

        cam.gameObject.SetActive(true);
        main_cam.gameObject.SetActive(false);
    }
    public void Reset_Cam(Camera cam)
    {
        cam.gameObject.SetActive(false);
        main_cam.gameObject.SetActive(true);
    }
}
