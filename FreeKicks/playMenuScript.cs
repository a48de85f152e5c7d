/*
 * Draws the play menu with Unity's immediate-mode GUI, laying everything out in a fixed 960x640
 * reference space that OnGUI scales to the real screen. Start builds the background styles,
 * computes the scale factors and fetches the inventory whose money is shown in the header. Each
 * frame OnGUI draws the header, background and footer, then the home button and two team buttons
 * built by drawButton. Picking a team stores the choice in the static s_isObvetraSelected, logs
 * two events through FKAnalizer and starts a fade with the level selection scene name.
 */
using UnityEngine;

public class playMenuScript : MonoBehaviour
{

	/// <summary>
	/// Static, so one value is shared by every instance and kept across scene loads; nothing in
	/// this class assigns it after its initializer, so setHighScores always routes to the first
	/// label.
	/// </summary>
	private static int player = 0;
	private string labelObvetra= "";
	private string labelJaldavel= "";


	private void getRankFor(int pid)
	{
	
	}
	
	//first player name is Obvetra then comes Jaldavel, and we call them obvetra=0 and jaldavel=1
	private void setHighScores(string message)
	{
		// A player value other than 0 or 1 leaves both labels unchanged and drops the message.
		if (player == 0) 
		{
			labelObvetra = message;
			getRankFor(1);		
		} 
		else if (player == 1)
		{
			labelJaldavel = message;
		}
	}
	
	private void didGetHighScores(string message) 
	{
		setHighScores(message);
	}

	
	/// <summary>
	/// Only the formatted string is kept, and only when result is true; a failed lookup leaves the
	/// label at its previous text, which starts empty.
	/// </summary>
	private void leaderboardHighScoreObvetra(bool result, double highScore, string formattedHighScore)
	{
		if (result)
		{
			labelObvetra = formattedHighScore;
		}	
	}
	
	private void leaderboardHighScoreJaldavel(bool result, double highScore, string formattedHighScore)
	{
		if (result)
		{
			labelJaldavel = formattedHighScore;
		}	
	}

	/// <summary>
	/// All layout constants are in reference units; on a 1920x1280 screen both factors are 2, so
	/// the 95-unit header is drawn 190 pixels tall.
	/// </summary>
	private const float REFERENCE_WIDTH		= 960.0f;
	private const float REFERENCE_HEIGHT 	= 640.0f;

	private const float TOP_X		= 0.0f;
	private const float TOP_Y		= 0.0f;
	private const float TOP_W		= REFERENCE_WIDTH;
	private const float TOP_H		= 95.0f;
	
	private const float BOTTOM_X	= 0.0f;
	private const float BOTTOM_W	= REFERENCE_WIDTH;
	private const float BOTTOM_H	= 100.0f;
	/// <summary>
	/// 640 - 100 = 540, so the footer sits flush with the bottom edge of the reference area and is
	/// drawn over the lower part of the background.
	/// </summary>
	private const float BOTTOM_Y	= REFERENCE_HEIGHT - BOTTOM_H;
	
	private const float BKG_X		= 0.0f;
	private const float BKG_Y		= 95.0f;
	private const float BKG_W		= REFERENCE_WIDTH;
	private const float BKG_H		= 765;
	
	private const float DORNETEC_X		= 791.0f;
	private const float DORNETEC_Y		= 0.0f;
	private const float DORNETEC_W		= 169;
	private const float DORNETEC_H		= 96;
	
	private const float COIN_X		= 770.0f;
	private const float COIN_Y		= 28.0f;
	private const float COIN_SIZE	= 40.0f;
	
	private const float SCORE_X		= 650.0f;
	private const float SCORE_W		= 120.0f;
	
	private const float BUTTON_JALDAVEL_X	= 180.0f;
	private const float BUTTON_OBVETRA_X	= 540.0f;
	private const float BUTTONS_W=250.0f;
	private const float BUTTONS_H = 250.0f;
	private const float BUTTONS_Y= 200.0f;
	
	private const float HOME_X		= 20.0f;
	private const float HOME_Y		= 12.0f;
	private const float HOME_W		= 115.0f;
	private const float HOME_H		= 92.0f;
	
	private const int JALDAVEL	= 1;
	private const int OBVETRA		= 0;
	
	
	public GUIStyle m_styleranking;
	
	
	public Font m_chineseFont;
			
		
	private float m_horizontalFactor;
	private float m_verticalFactor;
	
	private GUIStyle m_bkgStyle;
	public GUIStyle m_topStyle;
	public GUIStyle m_bottomStyle;
	public GUIStyle m_style;
	
	public Texture2D m_backgroundTexture;
	public Texture2D m_topTexture;
	public Texture2D m_bottomTexture;
	
	public Texture2D m_dornetecLogo;
	public Texture2D m_coin;
	public Texture2D m_home;
	
	public Texture2D m_frameTexture;
	public Texture2D m_glossTexture;
	
	public Texture2D m_scoreFrameTexture;
	public Texture2D m_scoreGlossTexture;
	
	public Texture2D m_obvetraTexture;
	public Texture2D m_jaldavelTexture;
	private itemListScript m_inventory;

	
	
	// Use this for initialization
	void Start ()
	{
		
		m_bkgStyle = new GUIStyle();
		m_bkgStyle.normal.background = m_backgroundTexture;
		m_topStyle.normal.background = m_topTexture;
		m_bottomStyle = new GUIStyle();
		m_bottomStyle.normal.background = m_bottomTexture;
		m_horizontalFactor = Screen.width  / REFERENCE_WIDTH;
		m_verticalFactor   = Screen.height / REFERENCE_HEIGHT;
		
		m_inventory = InventoryScript.getInventory();
	
	
		// Starts with 0 (Obvetra); setHighScores then asks for 1, so the two labels are filled
		// one after the other.
		getRankFor(0);
		
		if(Multilanguage.s_currentLang=="ch")
			m_topStyle.font = m_chineseFont;
	}
	
	
	void OnGUI()
	{
		Matrix4x4 matrix = Matrix4x4.identity;
		// With this matrix every Rect below is given in reference units; if the screen's aspect
		// ratio is not 3:2, x and y are stretched by different amounts.
		matrix *= Matrix4x4.Scale(new Vector3(m_horizontalFactor,m_verticalFactor, 1));
		GUI.matrix = matrix;
		
		GUI.Label(new Rect(TOP_X, TOP_Y, TOP_W, TOP_H), Multilanguage.getLocalizedString("PLAY"), m_topStyle);
		GUI.Label(new Rect(DORNETEC_X, DORNETEC_Y, DORNETEC_W, DORNETEC_H), m_dornetecLogo, m_style);
		
		GUI.Label(new Rect(BKG_X, BKG_Y, BKG_W , BKG_H ), "", m_bkgStyle);
		GUI.Label(new Rect(BOTTOM_X, BOTTOM_Y, BOTTOM_W, BOTTOM_H), "", m_bottomStyle);
		
		GUI.Label(new Rect(COIN_X, COIN_Y, COIN_SIZE, COIN_SIZE), m_coin, m_style);
		GUI.Label(new Rect(SCORE_X, TOP_Y, SCORE_W, TOP_H), "" + m_inventory.m_money, m_style);
	
	
		Rect homeRect = new Rect(HOME_X, HOME_Y, HOME_W, HOME_H);
		if(GUI.Button(homeRect, m_home, m_style))
		{
			gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "mainMenu");
		}
		
		if(drawButton(BUTTON_OBVETRA_X, BUTTONS_Y, BUTTONS_W, BUTTONS_H, m_obvetraTexture, "", m_frameTexture, m_glossTexture))
		{
			// A static field keeps its value through the scene change started on the next line, so
			// the choice is still held afterwards.
			s_isObvetraSelected = true;
			gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "levelSelectionMenu");
			FKAnalizer.LogEvent("GALMEZO_SELECCIONADO");
			FKAnalizer.LogEvent("PLAY");
		}
		
		if(drawButton(BUTTON_JALDAVEL_X, BUTTONS_Y, BUTTONS_W, BUTTONS_H, m_jaldavelTexture, "", m_frameTexture, m_glossTexture))
		{
			s_isObvetraSelected = false;
			gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "levelSelectionMenu");
			FKAnalizer.LogEvent("JALDAVEL_SELECCIONADO");
			FKAnalizer.LogEvent("PLAY");
		}
	}
	
	/// <summary>
	/// Draws the frame, then the icon or the text, then the gloss as the actual button, so clicks
	/// are detected on the gloss layer. While the first touch lies inside the rectangle it shrinks
	/// to 80% around the same center: x 540, w 250 becomes x 565, w 200.
	/// </summary>
	private bool drawButton(float x, float y, float w, float h, Texture2D texture, string text,  Texture2D frame, Texture2D gloss)
	{
		Rect buttonRect = new Rect(x, y, w, h);
		
		if(Input.touchCount > 0)
		{
			Vector2 point = Input.touches[0].position;	
			point.x /= m_horizontalFactor;
			point.y /= m_verticalFactor;
			// Touch positions are in pixels with y growing upward, while GUI rectangles grow
			// downward: with a vertical factor of 2, touch y 880 becomes 440, then 640 - 440 =
			// 200.
			point.y = REFERENCE_HEIGHT - point.y;
			
			if(buttonRect.Contains(point))
			{
				buttonRect = new Rect(x+w*0.1f, y+h*0.1f, w*0.8f, h*0.8f);
			}
		}
		
		GUI.Label(buttonRect, frame, m_style);
		// A Texture2D converts to false when null or destroyed, and the text is then drawn in its
		// place.
		if(texture)
		GUI.Label(buttonRect, texture, m_style);
		else
		GUI.Label(buttonRect, text, m_style);

	
	
		return GUI.Button(buttonRect,gloss,m_style);
	}

	
	
	public Texture2D m_bkgIpad;
	public Texture2D m_frame;
	public static bool s_isObvetraSelected;
}
