/*
 * Holds a list of named Sound entries, gives each its own AudioSource at Awake, and plays, stops
 * or re-levels them by name. Other scripts reach it through FindObjectOfType and pass names built
 * from strings, so a name with no match only logs and plays nothing.
 */
using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.UIElements;
using static UnityEngine.UI.GridLayoutGroup;

public class Audiomanager : MonoBehaviour
{
    public Sound[] sounds;

    public float min_volume, max_volume;


    void Awake()
    {
        foreach (Sound s in sounds)
        {
            // One AudioSource per Sound, added to this GameObject, so sounds can overlap and be
            // stopped separately.
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
        }
    }

    public void Play(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
       
        if (s !=null)
       {
            
            s.source.Play();
        }
        else
        {
            Debug.Log(name + " not found");
        }
    }
   public void Stop_()
    {
        foreach (Sound s in sounds)
        {
            s.source.Stop();
        }
    }

    public void Change_sound_volume(string name_, int operation , float new_volume)
    {
        if (operation == 1)
        {
            foreach (Sound s in sounds)
            {
                min_volume = 0;
                // Each sound's ceiling is three times its configured volume; for a volume of 0.5,
                // a requested 2 is cut to 1.5.
                max_volume = (s.volume * 3);
                if (s.name == name_)
                {
                    if (new_volume > max_volume)
                    {
                        new_volume = max_volume;
                    }
                    if (new_volume < min_volume)
                    {
                        new_volume = min_volume;
                    }
                    s.source.volume = new_volume;
                    
                    
                }

            }
        }
        // Operation 2 sets every sound except the two soundtracks, so name_ is ignored here.
        if (operation == 2)

        {
            foreach (Sound s in sounds)
            {
                min_volume = 0;
                max_volume = (s.volume * 3);
                if (s.name !="menu_ost" && s.name !="ingame_ost")
                {
                    // new_volume is clamped in place, so once cut for one sound it stays cut for
                    // the sounds after it in the array.
                    if (new_volume > max_volume)
                    {
                        new_volume = max_volume;
                    }
                    if (new_volume < min_volume)
                    {
                        new_volume = min_volume;
                    }
                    s.source.volume =new_volume;
                }
                
            }
        }


    }

}
