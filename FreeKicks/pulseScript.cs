/*
 * Blinks this object's GUITexture, showing it for m_period seconds and then hiding it for the same
 * time.
 */
using UnityEngine;

public class pulseScript : MonoBehaviour 
{
	#region private members
	private GUITexture m_texture;
	#endregion
	
	#region public members
	public float m_period = 0.5f;
	#endregion
	
	void Start () 
	{
		m_texture = GetComponent<GUITexture> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// For example, with a period of 0.5, at time 0.7: 1.4 % 2 floors to 1, so it is shown. At
		// time 1.2: 2.4 % 2 = 0.4 floors to 0, so it is hidden.
		bool draw = (int)Mathf.Floor(Time.time / m_period % 2.0f) == 1;
			
		m_texture.enabled = draw;
	}
}		
