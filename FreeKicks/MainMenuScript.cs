/*
 * Draws the main menu with immediate-mode GUI in a 960x640 reference layout that a scale matrix
 * stretches to the real screen. Start caches the scale factors, sets up styles and ads, and brings
 * the shared music source in line with the music setting. Each OnGUI pass draws a header, a
 * footer, an optional cup button, Play and Buy buttons, and two side frames. drawFrame reports
 * which of a frame's four icons was clicked, and each index maps to a link, a settings toggle or a
 * scene fade. Several choices depend on Multilanguage.s_currentLang and on level progress read
 * from the inventory.
 */
using System;
using System.Linq;
using UnityEngine;

public class MainMenuScript : MonoBehaviour 
{
	#region constants
	/// <summary>
	/// Every layout constant below is in this reference space. For example, BOTTOM_Y = 640 - 100 =
	/// 540, so the footer ends exactly at the bottom edge.
	/// </summary>
	const float REFERENCE_WIDTH = 960.0f;
	const float REFERENCE_HEIGHT = 640.0f;
		
	const float TOP_X = 0.0f;
	const float TOP_Y = 0.0f;
	const float TOP_W = REFERENCE_WIDTH;
	const float TOP_H = 95.0f;
	
	const float BOTTOM_X = 0.0f;
	const float BOTTOM_W = REFERENCE_WIDTH;
	const float BOTTOM_H = 100.0f;
	const float BOTTOM_Y = REFERENCE_HEIGHT - BOTTOM_H;
	
	/// <summary>
	/// 300 + 360 + 300 = 960, so the Play and Buy buttons are centered horizontally.
	/// </summary>
	const float BUTTONS_X = 300.0f;
	const float BUTTONS_W = 360.0f;
	const float BUTTONS_H = 140.0f;
		
	const float PLAY_Y = 180.0f;
	const float BUY_Y = 350.0f;
	
	/// <summary>
	/// The social frame sits at x 0 and the settings frame at 790, and 790 + 170 = 960 puts it
	/// flush right. Both frames reuse the same four button Y values.
	/// </summary>
	const float SOCIAL_FRAME_X = 0.0f;
	const float FRAMES_Y = 108.0f;
	const float FRAMES_W = 170;
	const float FRAMES_H = 440;
	const float SOCIAL_FRAME_BUTTONS_X = 22.0f;
	const float SETTING_FRAME_BUTTONS_X = 860.0f;
	const float FRAME_BUTTONS_SIZE = 80.0f;
	const float FACEBOOK_BUTTON_Y = 145.0f;
	const float TWEETER_BUTTON_Y = 236.0f;
	const float YOUTUBE_BUTTON_Y = 327.0f;
	const float WWW_BUTTON_Y = 416.0f;
	const float SETTING_FRAME_X = 790.0f;
	
	const float HOME_X = 20.0f;
	const float HOME_Y = 5.0f;
	const float HOME_W = 115.0f;
	const float HOME_H = 92.0f;
	
	/// <summary>
	/// 832 + 100 = 932 keeps the cup 28 units inside the right edge of the header band.
	/// </summary>
	const float CUP_X = 832.0f;
	const float CUP_Y = 4.0f;
	const float CUP_W = 100.0f;
	const float CUP_H = 78.0f;
	#endregion
	
	#region public members
	public Texture2D	m_goldCup;
	public Texture2D	m_silverCup;
	public Texture2D	m_bronzeCup;
	#endregion

	#region private members
	private float m_horizontalFactor;
	private float m_verticalFactor;
	private GUIStyle m_bkgStyle;
	/// <summary>
	/// Start only sets this style's background and never creates it, so it must come from the
	/// inspector. m_bottomStyle, by contrast, is replaced with a new GUIStyle.
	/// </summary>
	public GUIStyle m_topStyle;
	public GUIStyle m_bottomStyle;
	public GUIStyle m_style;
	public Texture2D m_backgroundTexture;
	public Texture2D m_topTexture;
	public Texture2D m_bottomTexture;
	public Texture2D m_dornetecLogo;
	public Texture2D m_dornetecLogoChinese;
	public Texture2D m_coin;
	public Texture2D m_frameTexture;
	public Texture2D m_glossTexture;
	public Texture2D m_playTexture;
	public Texture2D m_buyTexture;
	public Texture2D m_highScoresTexture;
	public Texture2D m_socialTexture;
	public Texture2D m_settingsTexture;
	public Texture2D m_glossSocialTexture;
	public Texture2D m_glossSettingsTexture;
	public Texture2D m_facebookTexture;
	public Texture2D m_tweeterTexture;
	public Texture2D m_youtubeTexture;
	public Texture2D m_wwwTexture;
	public Texture2D m_musicTexture;
	public Texture2D m_soundTexture;
	public Texture2D m_musicTextureOff;
	public Texture2D m_soundTextureOff;
	public Texture2D m_moreGamesTexture;
	public Texture2D m_helpTexture;
	public Texture2D m_soundTextureOffChinese;
	public Texture2D m_soundTextureChinese;
	
	public Texture2D[] m_letterIcons;
	private int m_letterIndex;
	private float m_letterTime;
			
	public AudioClip m_music;
	#endregion
		
	void Awake() 
	{
		
	}
	
	void Start () 
	{	
		m_bkgStyle = new GUIStyle();
		m_bkgStyle.normal.background = m_backgroundTexture;
			
		m_topStyle.normal.background = m_topTexture;

		m_bottomStyle = new GUIStyle();
		m_bottomStyle.normal.background = m_bottomTexture;
			
		// Screen sizes are ints, but dividing by a float constant gives a fractional factor. For
		// example, 1136x640 gives about 1.183 and 1.0, so the layout stretches unevenly.
		m_horizontalFactor = Screen.width / REFERENCE_WIDTH;
		m_verticalFactor = Screen.height /  REFERENCE_HEIGHT;
		
		Announcements.initAnnouncements ();

		// Ads are hidden, repositioned and then shown again only when the inventory is not marked
		// as the full app.
		if (!InventoryScript.getInventory().m_fullApp)
		{
			AdManager.hideAd();
			AdManager.positionAd();
			AdManager.showAd();	
		}
		
		m_letterIndex = 0;
		m_letterTime = 0.0f;
		
		// MusicScript.m_musicAudio must already be set by MusicScript.Start. Play is called only
		// when the source is not already playing, so music carries on across menu reloads instead
		// of restarting.
		if(gameState.isMusicActive() == false)
		{
			MusicScript.m_musicAudio.Stop();
		}
		else
		{
			if(MusicScript.m_musicAudio.isPlaying == false)
			{
				MusicScript.m_musicAudio.Play();
			}
		}			
		
		// The level at index 17 being unlocked with at least one star is the same test OnGUI uses
		// to show the cup, so m_levels needs at least 18 entries.
		if (InventoryScript.getInventory().m_levels[17].m_locked == false 
		    && InventoryScript.getInventory().m_levels[17].m_stars > 0)
		{
			ResultsMenu.updateFinalScene();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/*	Garantiza una mejor resolución al reescalar la interfaz automáticamente.
	 */
	void OnGUI()
	{
		// From here on, every Rect is in reference units, and the matrix maps it to pixels.
		Matrix4x4 scaleMatrix = Matrix4x4.identity;
		scaleMatrix *= Matrix4x4.Scale(new Vector3(m_horizontalFactor, m_verticalFactor, 1.0f));
		GUI.matrix = scaleMatrix;
		
		if (Multilanguage.s_currentLang == "ch") 
		{
			GUI.Label (new Rect(TOP_X, TOP_Y, TOP_W, TOP_H), m_dornetecLogoChinese, m_topStyle);
		}
		else
		{
			GUI.Label (new Rect(TOP_X, TOP_Y, TOP_W, TOP_H), m_dornetecLogo, m_topStyle);
		}
		
		GUI.Label (new Rect(BOTTOM_X, BOTTOM_Y, BOTTOM_W, BOTTOM_H), "", m_bottomStyle);
	
		if (InventoryScript.getInventory().m_levels[17].m_locked == false 
		    && InventoryScript.getInventory().m_levels[17].m_stars > 0)
		{
			Texture2D cupImg = null;
			
			// If s_CupType matches none of the cases, cupImg stays null and the button is still
			// drawn and clickable.
			switch (FinalSceneScript.s_CupType)
			{
			case FinalSceneScript.CUP_TYPES.CUP_TYPE_GOLD:
				cupImg = m_goldCup;
				break;
			case FinalSceneScript.CUP_TYPES.CUP_TYPE_SILVER:
				cupImg = m_silverCup;
				break;
			case FinalSceneScript.CUP_TYPES.CUP_TYPE_BRONZE:
				cupImg = m_bronzeCup;
				break;
			}
		
			if (GUI.Button (new Rect(CUP_X, CUP_Y, CUP_W, CUP_H), cupImg, m_style))
			{
				Application.LoadLevel ("endScene");
			}
		}
		
		
		
		// A best score of 0 on the first level is read as never played. Those players go to the
		// tutorial with s_loadGame set, so the tutorial continues on to playMenu.
		if (drawButton (BUTTONS_X, PLAY_Y, BUTTONS_W, BUTTONS_H, m_playTexture))
		{
			if (InventoryScript.getInventory().m_levels[0].m_bestScore == 0)
			{
				TutorialScript.s_loadGame = true;
				GetComponent<CameraFade>().StartFade (Color.black, 1.0f, "tutorial");
			}
			else
			{
				GetComponent<CameraFade>().StartFade (Color.black, 1.0f, "playMenu");
			}
		}
		
		if (drawButton (BUTTONS_X, BUY_Y, BUTTONS_W, BUTTONS_H, m_buyTexture))
		{
			GetComponent<CameraFade>().StartFade (Color.black, 1.0f, "shopMenu");
		}
		
		// The result is -1 when nothing was clicked; the switch has no default, so that frame does
		// nothing.
		int result = drawFrame (SOCIAL_FRAME_X, FRAMES_Y, FRAMES_W, FRAMES_H, m_socialTexture, m_glossSocialTexture,
		                        SOCIAL_FRAME_BUTTONS_X, FRAME_BUTTONS_SIZE,
		                        new float[] {FACEBOOK_BUTTON_Y, TWEETER_BUTTON_Y, YOUTUBE_BUTTON_Y, WWW_BUTTON_Y}, 
		                        new Texture2D[] {m_facebookTexture, m_tweeterTexture, m_youtubeTexture, m_wwwTexture});
		
		switch (result)
		{
		case 0:
			Application.OpenURL("http://www.facebook.com/ExampleLeague");
			break;
		case 1:
			if (Multilanguage.s_currentLang == "es") 
			{
				Application.OpenURL("https://twitter.com/exampleleague");
			}
			else
			{
				Application.OpenURL("https://twitter.com/exampleleague_ENG");
			}
			break;
		case 2:
			if (Multilanguage.s_currentLang == "es") 
			{
				Application.OpenURL("http://www.youtube.com/user/EXAMPLELEAGUE");
			}
			else
			{
				Application.OpenURL("http://www.youtube.com/exampleleagueworld");
			}
			break;
		case 3:
			Application.OpenURL("http://www.exampleleague.example/");
			break;
		}
		
		// Chinese uses its own sound textures in both states. Other languages keep m_soundTexture
		// and swap only when sound is off.
		Texture2D musicButton = m_musicTexture;
		Texture2D soundButton = m_soundTexture;
		
		if (!gameState.isMusicActive())
		{
			musicButton = m_musicTextureOff;
		}

		if (Multilanguage.s_currentLang == "ch") 
		{
			if (!gameState.isSoundActive())
			{
				soundButton = m_soundTextureOffChinese;
			}
			else
			{
				soundButton = m_soundTextureChinese;
			}
		}
		else
		{
			if (!gameState.isSoundActive())
			{
				soundButton = m_soundTextureOff;
			}
		}
	
		// Index 0 toggles music, 1 toggles sound, 2 fades to infoScene and 3 opens the tutorial.
		result = drawFrame (SETTING_FRAME_X, FRAMES_Y, FRAMES_W, FRAMES_H, m_settingsTexture, m_glossSettingsTexture,
		                    SETTING_FRAME_BUTTONS_X, FRAME_BUTTONS_SIZE,
		                    new float[] {FACEBOOK_BUTTON_Y, TWEETER_BUTTON_Y, YOUTUBE_BUTTON_Y, WWW_BUTTON_Y}, 
		                    new Texture2D[] {musicButton, soundButton, m_moreGamesTexture, m_helpTexture});
		
		switch (result)
		{
		case 0:
			gameState.switchMusic();
			break;
		case 1:
			gameState.switchSound();
			break;
		case 2:
			GetComponent<CameraFade>().StartFade (Color.black, 1.0f, "infoScene");
			break;
		case 3:
			// Clearing s_loadGame makes the tutorial return to the main menu instead of playMenu.
			TutorialScript.s_loadGame = false;
			GetComponent<CameraFade>().StartFade (Color.black, 1.0f, "tutorial");
			break;
		}
	}
	
	
	//////////
	// Private methods
	//////////
	private bool drawButton(float x, float y, float w, float h, Texture2D texture)
	{			
		// Frame, icon and gloss are drawn in that order on the same rect, and only the gloss layer
		// is the clickable button.
		Rect tButtonRect = new Rect(x, y, w, h);
		
		if(Input.touchCount > 0)
		{
			// Only the first touch counts. Its pixel position, with the origin at the bottom-left,
			// is divided by the scale factors and y is flipped into GUI space. For example, at
			// factor 2, a touch at (960, 700) becomes (480, 350) and then y = 290, which lies
			// inside Play (y 180 to 320).
			Vector2 touchPos = Input.touches[0].position;
			touchPos.x /= m_horizontalFactor;
			touchPos.y /= m_verticalFactor;
			touchPos.y = REFERENCE_HEIGHT - touchPos.y;
			// A touched button shrinks by 10% on each side as press feedback; Play becomes (336,
			// 194, 288, 112).
			if(tButtonRect.Contains(touchPos))
				tButtonRect = new Rect(x + (w * 0.1f), y + (h * 0.1f), w * 0.8f, h * 0.8f);
		}
		
		GUI.Label (tButtonRect, m_frameTexture, m_style);
		
		GUI.Label (tButtonRect, texture, m_style);

		if(GUI.Button(tButtonRect, m_glossTexture, m_style))
		{
			return true;
		}
		
		return false;
	}
	
	private int drawFrame(float x, float y, float w, float h, Texture2D frameTexture, Texture2D glossTexture, 
	                      float buttonsX, float buttonsSize, float[] buttonsY, Texture2D[] btnTextures)
	{		
		// buttonsY must have at least as many entries as btnTextures, because both are indexed by
		// the same i.
		int result = -1;
		
		Rect frameRect = new Rect (x, y, w, h);
		
		//draw background
		GUI.Label (frameRect, frameTexture, m_style);
		
		//draw buttons
		for(int i = 0; i < btnTextures.Length; i++)
		{
			Rect buttonRect = new Rect(buttonsX, buttonsY[i], buttonsSize, buttonsSize);

			if (GUI.Button (buttonRect, btnTextures[i], m_style)) 
			{
				// At most one button reports a click per event, so result holds that index or
				// stays -1.
				result = i;
			}
		}
		
		//draw highlight
		GUI.Label (frameRect, glossTexture, m_style);
								   
		return result;       
	}
}
