/*
 * Lets the player pick which team's kit to buy, on a screen laid out in 960x640 reference units
 * and scaled to the real screen. Start prepares the styles, scale factors and inventory, and OnGUI
 * draws the header, money and two team buttons. A team click combines the team with the static
 * s_goalKeeperMode flag into one of four kit item types, writes it to buyItemMenu.s_type and
 * starts a fade with the buyItemMenu scene name; the home button fades with the shopMenu name
 * instead.
 */
using UnityEngine;

public class storeTeamSelectionScript : MonoBehaviour
{
	public Font m_chineseFont;
	
	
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
	/// 95 + 445 = 540, so the footer's top edge meets the background's bottom edge.
	/// </summary>
	private const float BOTTOM_Y	= TOP_H + BKG_H;
	
	private const float BKG_X		= 0.0f;
	private const float BKG_Y		= 95.0f;
	private const float BKG_W		= REFERENCE_WIDTH;
	private const float BKG_H		= 445;
	
	private const float DORNETEC_X		= 791.0f;
	private const float DORNETEC_Y		= 0.0f;
	private const float DORNETEC_W		= 169;
	private const float DORNETEC_H		= 96;
	
	private const float COIN_X		= 770.0f;
	private const float COIN_Y		= 28.0f;
	private const float COIN_SIZE	= 40.0f;
	
	private const float SCORE_X		= 650.0f;
	private const float SCORE_W		= 120.0f;
	
	private const float HOME_X		= 20.0f;
	private const float HOME_Y		= 12.0f;
	private const float HOME_W		= 115.0f;
	private const float HOME_H		= 92.0f;
	
	
	private const float BUTTON_JALDAVEL_X	= 180.0f;
	private const float BUTTON_OBVETRA_X	= 540.0f;
	private const float BUTTONS_Y= 200.0f;
	private const float BUTTONS_W=250.0f;
	private const float BUTTONS_H = 250.0f;
	
	/// <summary>
	/// Static and public, so any value set before this scene loaded still applies; nothing in this
	/// class resets it.
	/// </summary>
	public static bool	s_goalKeeperMode = false;
	
	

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
	
	public Texture2D m_obvetraTexture;
	public Texture2D m_jaldavelTexture;
	private itemListScript m_inventory;
	
	public Texture2D m_bkgIpad;
	
	// Use this for initialization
	void Start ()
	{		
		m_bkgStyle = new GUIStyle();
		m_bkgStyle.normal.background = m_backgroundTexture;
		m_topStyle.normal.background = m_topTexture;
		m_bottomStyle = new GUIStyle();
		m_bottomStyle.normal.background = m_bottomTexture;
		// A 1280x720 screen gives factors 1280 / 960 ≈ 1.333 and 720 / 640 = 1.125, so the layout
		// stretches more horizontally than vertically.
		m_horizontalFactor = Screen.width  / REFERENCE_WIDTH;
		m_verticalFactor   = Screen.height / REFERENCE_HEIGHT;
		
		m_inventory = InventoryScript.getInventory();
		
		if(Multilanguage.s_currentLang=="ch")
		{
			m_topStyle.font = m_chineseFont;
		}
	}
	
	void OnGUI()
	{
		Matrix4x4 matrix = Matrix4x4.identity;
		matrix *= Matrix4x4.Scale(new Vector3(m_horizontalFactor,m_verticalFactor, 1));
		GUI.matrix = matrix;
		
		GUI.Label(new Rect(TOP_X, TOP_Y, TOP_W, TOP_H), Multilanguage.getLocalizedString("TEAM"), m_topStyle);
		GUI.Label(new Rect(DORNETEC_X, DORNETEC_Y, DORNETEC_W, DORNETEC_H), m_dornetecLogo, m_style);
		
		GUI.Label(new Rect(BKG_X, BKG_Y, BKG_W , BKG_H ), "", m_bkgStyle);
		GUI.Label(new Rect(BOTTOM_X, BOTTOM_Y, BOTTOM_W, BOTTOM_H), "", m_bottomStyle);
		
		GUI.Label(new Rect(COIN_X, COIN_Y, COIN_SIZE, COIN_SIZE), m_coin, m_style);
		GUI.Label(new Rect(SCORE_X, TOP_Y, SCORE_W, TOP_H), "" + m_inventory.m_money, m_style);
		
		
		
		Rect homeRect = new Rect(HOME_X, HOME_Y, HOME_W, HOME_H);
		if(GUI.Button(homeRect, m_home, m_style))
		{
			gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "shopMenu");
		}
		
		// The result depends on both the button and the flag: Obvetra with the flag set picks the
		// goalkeeper kit and without it the player kit, and the Jaldavel button does the same for
		// its team.
		if(drawButton(BUTTON_OBVETRA_X, BUTTONS_Y, BUTTONS_W, BUTTONS_H, m_obvetraTexture, "", m_frameTexture, m_glossTexture))
		{
			if(s_goalKeeperMode)
			{
				buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM;
			}
			else
			{
				buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM;
			}
			
			gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "buyItemMenu");
		}
		if(drawButton(BUTTON_JALDAVEL_X, BUTTONS_Y, BUTTONS_W, BUTTONS_H, m_jaldavelTexture, "", m_frameTexture, m_glossTexture))
		{
			if(s_goalKeeperMode)
			{
				buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_KITS_GK_JALDAVEL_TEAM;
			}
			else
			{
				buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM;
			}
			
			gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "buyItemMenu");
		}
	}
	
	/// <summary>
	/// Draws the frame, then the icon or the text, then the gloss as the clickable button. While
	/// the first touch is inside, the rectangle shrinks to 80% about its center: 180,200,250,250
	/// becomes 205,225,200,200.
	/// </summary>
	private bool drawButton(float x, float y, float w, float h, Texture2D texture, string text,  Texture2D frame, Texture2D gloss)
	{
		Rect buttonRect = new Rect(x, y, w, h);
		
		if(Input.touchCount > 0)
		{
			Vector2 point = Input.touches[0].position;	
			point.x /= m_horizontalFactor;
			point.y /= m_verticalFactor;
			// Touch y is in pixels measured upward; dividing by the factor and subtracting from
			// 640 gives GUI y, e.g. factor 1.125 and touch y 450 give 640 - 400 = 240.
			point.y = REFERENCE_HEIGHT - point.y;
			
			if(buttonRect.Contains(point))
			{
				buttonRect = new Rect(x+w*0.1f, y+h*0.1f, w*0.8f, h*0.8f);
			}
		}
		
		GUI.Label(buttonRect, frame, m_style);
		// A Texture2D tests false when null or destroyed, and the text is then drawn instead.
		if(texture)
		GUI.Label(buttonRect, texture, m_style);
		else
		GUI.Label(buttonRect, text, m_style);

		// True only on the frame the gloss button is clicked.
		return GUI.Button(buttonRect,gloss,m_style);
	}
}
