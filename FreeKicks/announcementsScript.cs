/*
 * Shows the text from Announcements.announcementBody over a full-screen background. It returns to
 * mainMenu when a mouse-up lands in a close area near the bottom-right. Positions are 960x640
 * reference values multiplied by ratios from Start, with no GUI matrix.
 */
using System;
using System.Linq;
using UnityEngine;

public class announcementsScript : MonoBehaviour 
{
	#region constants
	
	const float REFERENCE_WIDTH = 960.0f;
	const float REFERENCE_HEIGHT = 640.0f;
	#endregion
	
	#region public members
	
	public GUIStyle m_style;
	public GUIStyle m_fontstyle;
	#endregion
	
	#region private members
	
	private float ratio_width;
	private float ratio_height;
	
	private string announcement_body;
	
	#endregion
	public Texture2D m_bkgIpad;
	
	void Start ()
	{
		// The same 960x640 reference as every other screen.
		ratio_width = Screen.width / REFERENCE_WIDTH;
		ratio_height = Screen.height / REFERENCE_HEIGHT;
		// The text is read once here; the screen does not pick up later changes.
		announcement_body = Announcements.announcementBody;
	}
	
	void Update () 
	{
	}
	
	void OnGUI()
	{
			GUI.Label(new Rect (0.0f, 0.0f, Screen.width, Screen.height), string.Empty, m_style);				
			GUI.Label(new Rect (44.0f * ratio_width, 332.0f * ratio_height, 888.0f * ratio_width, 150.0f * ratio_height), announcement_body, m_fontstyle);
			
			// On a 960x640 screen, this is the 64x64 square at (864, 460). Event.mousePosition is
			// already in GUI space with a top-left origin, so no flip is needed.
			Rect closeButton = new Rect(Screen.width - 96.0f*ratio_width, 
			                   Screen.height - 180.0f*ratio_height, 
			                   64.0f*ratio_width, 
			                   64.0f*ratio_height);
			
			if (Event.current.type == EventType.MouseUp)
			{
				if(closeButton.Contains(Event.current.mousePosition))
				{
					Application.LoadLevel("mainMenu");
				}
			}
	}
}
