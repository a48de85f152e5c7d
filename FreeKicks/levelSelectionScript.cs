/*
 * Draws the level selection screen with Unity's immediate-mode GUI in a fixed 960x640 layout
 * scaled to the screen. It shows the coin total from the inventory and a 3x6 grid of level buttons
 * built from m_levels. Pressing an unlocked level stores its index, sets loadingScript.nextLevel
 * and fades to the loading scene. The home button fades back to the play menu.
 */
using UnityEngine;

public class levelSelectionScript : MonoBehaviour {
	
	/// <summary>
	/// All rects below are in these reference units; OnGUI's GUI.matrix scales them to real pixels.
	/// </summary>
	private const float REFERENCE_WIDTH = 960;
	private const float REFERENCE_HEIGHT = 640;

	//TOP
	private const float TOP_X = 0,
						TOP_Y = 0,
						TOP_W = REFERENCE_WIDTH,
						TOP_H = 95; 
	private const float BOTTOM_X = 0,
						BOTTOM_Y = 860,
						BOTTOM_W = REFERENCE_WIDTH,
						BOTTOM_H = 100;
	private const float BKG_X = 0,
						BKG_Y = 95,
						BKG_W = REFERENCE_WIDTH,
						BKG_H = 765;
	
	private const float DORNETEC_X = REFERENCE_WIDTH - 169,
						DORNETEC_Y = 0,
						DORNETEC_W = 169,
						DORNETEC_H = 96;
	
	private const float COIN_X = REFERENCE_WIDTH - 190,
						COIN_Y = 28,
						COIN_SIZE = 40;
	
	private const float SCORE_X = REFERENCE_WIDTH - 310, 
						SCORE_W = 120;

	private const float HOME_X = 20,
						HOME_Y = 12,
						HOME_W = 115,
						HOME_H = 92;
	
	//sizes
	public Font m_chineseFont;
	private float m_horizontalFactor;
	private float m_verticalFactor;
	
	private GUIStyle m_bkgStyle;
	public GUIStyle m_topStyle;
	public GUIStyle m_bottomStyle;
	public GUIStyle m_style;
	public GUIStyle m_style2;
	
	public Texture2D m_backgroundTexture;
	public Texture2D m_topTexture;
	public Texture2D m_bottomTexture;
	public Texture2D m_dornetecLogo;
	public Texture2D m_coin;
	public Texture2D m_home;
	
	public Texture2D m_frameTexture;
	public Texture2D m_glossTexture;
	public Texture2D m_frameOffTexture;
	
	public Texture2D m_starTexture;
	
	private itemListScript m_inventory;
	
	public Texture2D m_bkgIpad;
	
	void Start () {
		
		m_bkgStyle = new GUIStyle();
		m_bkgStyle.normal.background = m_backgroundTexture;

		m_topStyle.normal.background = m_topTexture;
		
		m_bottomStyle=new GUIStyle();
		m_bottomStyle.normal.background = m_bottomTexture;
		
		//calculate scale factors of this screen
		m_horizontalFactor = Screen.width/REFERENCE_WIDTH;
		m_verticalFactor = Screen.height/REFERENCE_HEIGHT;

		// OnGUI reads m_levels[0] to m_levels[17], so the inventory needs at least 18 levels.
		m_inventory = InventoryScript.getInventory();
		
		if(Multilanguage.s_currentLang=="ch")
			m_topStyle.font = m_chineseFont;
	}
	
	void OnGUI()
	{
		Matrix4x4 matrix = Matrix4x4.identity;
        matrix *= Matrix4x4.Scale( new Vector3(m_horizontalFactor, m_verticalFactor, 1));
        GUI.matrix = matrix;
	
		//TOP AND BOTTOM BARS
		GUI.Label(new Rect(TOP_X, TOP_Y, TOP_W, TOP_H), Multilanguage.getLocalizedString("LEVEL"), m_topStyle);
		GUI.Label(new Rect(DORNETEC_X, DORNETEC_Y, DORNETEC_W, DORNETEC_H), m_dornetecLogo, m_style);
			
		GUI.Label( new Rect(BKG_X, BKG_Y, BKG_W, BKG_H), string.Empty, m_bkgStyle );
		GUI.Label( new Rect(BOTTOM_X, BOTTOM_Y, BOTTOM_W, BOTTOM_H), string.Empty, m_bottomStyle );
			
		//COINS / SCORE
		GUI.Label(new Rect(COIN_X, COIN_Y, COIN_SIZE, COIN_SIZE), m_coin, m_style);
		GUI.Label(new Rect(SCORE_X, TOP_Y, SCORE_W, TOP_H), string.Empty+m_inventory.m_money, m_style);
		
		//HOME BUTTON
		Rect homeButtonRect = new Rect(HOME_X,HOME_Y,HOME_W,HOME_H);
		if(GUI.Button(homeButtonRect,m_home,m_style))
		{
			this.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "playMenu");
		}
		
		const float distX = 120;
		const float distY = 140;
		const float btnW = 100;
		const float btnH = 100;
		
		//SELECTOR MAPA
		float py = 120;
		int level = 1;
		// Columns sit at x 120 to 720 in steps of 120 and rows at y 120, 260 and 400; the level
		// number runs 1 to 18 as j*6+i+1.
		for(int j = 0 ; j < 3 ; j++)
		{
			float px = 120;
			for(int i = 0; i < 6; i++)
			{	
				Level lvl = m_inventory.m_levels[level-1];
				if(lvl.m_locked == true)
				{
					// Empty text sends drawButton down its locked-frame branch; its click result
					// is ignored.
					drawButton(px, py, btnW, btnH, string.Empty, 0);  
				}
				else
				{
					if(drawButton(px, py, btnW, btnH, string.Empty + level, lvl.m_stars) )
					{
						gameState.setLevel(level-1);
						loadingScript.nextLevel = "inGame";
						this.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "loading");
					}
				}
				px += distX;
				level++;
			}
			py += distY;
		}
	}
	
	private bool drawButton(float x, float y, float w, float h, string text, int stars)
	{
		const float STAR_PADDING_X = -2;
		// Stars start one button height below y, so for stars 3 they land at x-2, x+28 and x+58.
		const float STAR_PADDING_Y = BOTTOM_H;
		const float STAR_W = COIN_SIZE;
		const float STAR_H = COIN_SIZE;
		const float STARS_OFFSET = 30;
		
		Rect rect = new Rect(x,y,w,h);
		
		if(Input.touchCount>0)
	    {
			// Converts the first touch from screen pixels to reference units and flips y, because
			// touch y counts from the bottom and GUI y from the top; height 1280 with touch y 1000
			// gives 500, then 140.
			Vector2 touchPos = Input.touches[0].position;
			touchPos.x /= m_horizontalFactor;
			touchPos.y /= m_verticalFactor;

			touchPos.y = REFERENCE_HEIGHT-touchPos.y;
			if(rect.Contains(touchPos))
			{
				// Pressed feedback shrinks the box to 80% about its centre: a 100 box at x becomes
				// 80 wide at x+10.
				rect = new Rect(x+w*0.1f,y+h*0.1f,w*0.8f,h*0.8f);
			}
		}
		
		if(text!=string.Empty)
		{
			//Draw frame
			GUI.Label(rect,m_frameTexture,m_style);
			GUI.Label(rect,text,m_style2);
			
			float px = x + STAR_PADDING_X;
			float py = y + STAR_PADDING_Y;
			
			for(int i = 0 ; i < stars ; i++)
			{
				Rect starRect = new Rect(px, py, STAR_W, STAR_H);
				GUI.Label(starRect, m_starTexture, m_style);
				px += STARS_OFFSET;
			}
		}
		else
		{
			GUI.Label(rect,m_frameOffTexture,m_style);
		}
		
		// A gloss button drawn over the frame catches the click and returns true on the frame it
		// is pressed.
		return GUI.Button(rect,m_glossTexture,m_style);
	}
}
