/*
 * Blinks this object's renderer, showing it during every second m_period-long interval of game
 * time.
 */
using UnityEngine;

public class PulseGOScript : MonoBehaviour
{
	// Set in inspector
	public float m_period = 0.5f;
	
	private void Update() 
	{
		// With m_period 0.5, times from 0 to 0.5 give 0 and hide the renderer, and times from 0.5
		// to 1.0 give 1 and show it.
		bool isVisible = (Mathf.Floor(Time.time/m_period%2) == 1);
		renderer.enabled = isVisible;
	}
}
