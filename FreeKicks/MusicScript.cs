/*
 * Keeps the music AudioSource alive across scenes and exposes it statically.
 */
using UnityEngine;

public class MusicScript : MonoBehaviour 
{
	public static AudioSource m_musicAudio;
	
	void Start() 
	{
		DontDestroyOnLoad(this);
		
		m_musicAudio = GetComponent<AudioSource>();
	}
}
