/*
 * Draws the in-game pause panel whenever gameState.isInPause() is true. The panel is one framed
 * strip of four icon buttons, laid out in 960x640 reference space through a scale matrix.
 * drawButton returns the clicked index, and OnGUI maps it to going to the main menu, restarting
 * the level, toggling sound, or continuing. Pause switching goes through the m_gameState instance,
 * so that field must be assigned. Sound, level and pause-state queries are static calls on
 * gameState.
 */
using System;
using System.Linq;
using UnityEngine;

public class pauseMenu : MonoBehaviour 
{
	#region constants
	const float REFERENCE_WIDTH = 960.0f;
	const float REFERENCE_HEIGHT = 640.0f;
			
	const float BUTTON_X = 226.0f;
	const float BUTTON_Y = 280.0f;
	const float BUTTON_W = 500.0f;
	const float BUTTON_H = 90.0f;
	#endregion
	
	#region private members
	private float m_horizontalFactor;
	private float m_verticalFactor;
	#endregion
		
	#region public members
	public GUIStyle m_style;
	
	public Texture2D m_frameTexture;
	public Texture2D m_glossTexture;
	
	public Texture2D m_iconPause;
	public Texture2D m_mainMenu;
	public Texture2D m_replay;
	public Texture2D m_sfx;
	public Texture2D m_sfxOff;
	public Texture2D m_sfxChinese;
	public Texture2D m_sfxOffChinese;
	public Texture2D m_continue;
	#endregion

	
	private float m_textXOffset;
	private float m_textYOffset;
	private float m_textW;
	private float m_textH;
	
	public gameState m_gameState;
	
	//////////
	// GUI Events
	//////////
	void Start () 
	{
		m_horizontalFactor = Screen.width / REFERENCE_WIDTH;
		m_verticalFactor = Screen.height /  REFERENCE_HEIGHT;
	}
	
	/*	Garantiza una mejor resolución al reescalar la interfaz automáticamente.
	 */
	void OnGUI()
	{
		Matrix4x4 scaleMatrix = Matrix4x4.identity;
		scaleMatrix *= Matrix4x4.Scale(new Vector3(m_horizontalFactor, m_verticalFactor, 1.0f));
		GUI.matrix = scaleMatrix;
	

		// drawButton reads these offsets, so they are set before it runs on each pass.
		m_textXOffset = 130.0f;
		m_textYOffset = 10.0f;
		m_textW = 360.0f;
		m_textH = 60.0f;
		
		if (gameState.isInPause())
		{
			Texture2D[] buttons;
			
			// The third icon shows sound on or off, in a Chinese or default variant. Array order
			// must match the switch cases below.
			if (Multilanguage.s_currentLang == "ch")
			{
				if (gameState.isSoundActive())
				{
					buttons = new Texture2D[4]{ m_mainMenu, m_replay, m_sfxChinese, m_continue };
				}
				else
				{
					buttons = new Texture2D[4]{ m_mainMenu, m_replay, m_sfxOffChinese, m_continue };
				}
			}
			else
			{
				if (gameState.isSoundActive())
				{
					buttons = new Texture2D[4]{ m_mainMenu, m_replay, m_sfx, m_continue };
				}
				else
				{
					buttons = new Texture2D[4]{ m_mainMenu, m_replay, m_sfxOff, m_continue };
				}
			}
			
			switch (drawButton (BUTTON_X, BUTTON_Y, BUTTON_W, BUTTON_H, m_iconPause, buttons, string.Empty))
			{
			// The main menu, replay and continue paths all call switchPause; main menu and replay
			// then change scene.
			case 0:
				m_gameState.switchPause ();
				loadingScript.nextLevel = "mainMenu";
				Application.LoadLevel ("loading");
				break;
			case 1:
				m_gameState.switchPause ();
				// Sets the current level again and reloads inGame, which restarts that level.
				gameState.setLevel(gameState.m_level);
				Application.LoadLevel ("inGame");
				break;
			case 2:
				gameState.switchSound ();
				break;
			case 3:
				m_gameState.switchPause ();
				break;
			}
		}
	}
	
	
	//////////
	// Private methods
	//////////
	private int drawButton(float x, float y, float w, float h, Texture2D icon, Texture2D[] textures, string text)
	{		
		// A non-empty text draws a label instead of buttons, so the result stays -1; OnGUI always
		// passes string.Empty.
		int result = -1;
		
		Rect frameRect = new Rect (x, y, w, h);
				
		GUI.Label (frameRect, m_frameTexture, m_style);
		
		GUI.Label (frameRect, icon, m_style);
		if(text != string.Empty)
		{
			Rect textureRect = new Rect(x + m_textXOffset, y + m_textYOffset - 5, m_textW, m_textH);
			GUI.Label (textureRect, text, m_style);	
		}
		else
		{
			// With 4 textures, btnW = 360 / 4 = 90. The strip starts at (226 + 130, 280 + 10) =
			// (356, 290), giving buttons at x 356, 446, 536 and 626, each 90x60.
			int count = textures.Length;
			float btnX = x + m_textXOffset;
			float btnY = y + m_textYOffset;
			float btnW = m_textW / count;
			
			for(int i = 0; i < count; i++)
			{	
				Rect tButtonRect = new Rect(btnX, btnY, btnW, m_textH);
				
				if(Input.touchCount > 0)
				{
					Vector2 touchPos = Input.touches[0].position;
					// Touch positions are screen pixels from the bottom-left and GUI positions
					// reference units from the top-left, so both are scaled and y is flipped.
					touchPos = new Vector2(touchPos.x / m_horizontalFactor, REFERENCE_HEIGHT - touchPos.y / m_verticalFactor);
					// A touched button is inset by 10% on each side, giving 72x48.
					if(tButtonRect.Contains(touchPos))
						tButtonRect = new Rect(btnX + (btnW * 0.1f), btnY + (m_textH * 0.1f), btnW * 0.8f, m_textH * 0.8f);
				}
						
				if(GUI.Button(tButtonRect, textures[i], m_style))
				{
					result = i;
				}
				
				btnX += btnW;
			}
		}
		
		// The gloss is drawn last, so it overlays the frame and buttons.
		GUI.Label (frameRect, m_glossTexture, m_style);
							   
		return result;              
	}
}
