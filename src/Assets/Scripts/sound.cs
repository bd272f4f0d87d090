/*
 * Serializable entry naming an audio clip with its volume, pitch and playback source.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound
{
    public string name;
	public AudioClip clip;
	public float volume;
	public float pitch;
	
	public AudioSource source;
	
}
