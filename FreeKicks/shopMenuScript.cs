/*
 * Draws the shop screen in a 960x640 reference space scaled to the screen, and runs the in-app
 * purchase of the full version. Category buttons write buyItemMenu.s_type and start a fade with
 * the buyItemMenu scene name. The full-version button opens a confirmation popup whose OK button,
 * depending on inAppManager's state, starts a purchase, reloads the item list or just waits,
 * setting the static m_waitingInApp. Update then ticks the manager each frame and polls its state:
 * success unlocks and saves the full app, failure shows a red popup, and the wait is dropped after
 * 30 seconds.
 */
using UnityEngine;

public class shopMenuScript : MonoBehaviour
{
	public Font m_chineseFont;
	
	/// <summary>
	/// Static, so a purchase in progress is still tracked if this scene is loaded again; while
	/// true, category button clicks are ignored and the wait icon is drawn.
	/// </summary>
	static private bool	m_waitingInApp = false;
	
	/// <summary>
	/// Summed only while waiting on a non-final state, and set back to zero only once it passes 30
	/// seconds.
	/// </summary>
	float m_totalWaitTime;
	
	/// <summary>
	/// Both result popups stay visible until any touch begins; Update then clears them.
	/// </summary>
	bool m_greenPopUpVisible;
	bool m_failAppPopUpVisible;
	
	/// <summary>
	/// Frames of the wait animation, advanced every 0.4 seconds in Update; the modulo there needs
	/// at least one element.
	/// </summary>
	public Texture2D[] m_waitIcon;
	
	private int m_waitIndex;
	private float m_waitTime;
	
	public GUIStyle m_style2;
	public GUIStyle m_style3;
	
	public Texture2D m_greenPopUpTexture;
	public Texture2D m_redPopUpTexture;
	
	
	
	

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
	/// 95 + 445 = 540, the same value as 640 - 100; a const may refer to BKG_H even though it is
	/// declared further down.
	/// </summary>
	private const float BOTTOM_Y	= TOP_H + BKG_H;
	
	private const float BKG_X		= 0.0f;
	private const float BKG_Y		= 95.0f;
	private const float BKG_W		= REFERENCE_WIDTH;
	private const float BKG_H		= 445.0f;
	
	private const float DORNETEC_X		= 832.0f;
	private const float DORNETEC_Y		= 16;
	private const float DORNETEC_W		= 100;
	private const float DORNETEC_H		= 78;
	
	private const float COIN_X		= 790.0f;
	private const float COIN_Y		= 28.0f;
	private const float COIN_SIZE	= 40.0f;
	
	private const float SCORE_X		= 670.0f;
	private const float SCORE_W		= 120.0f;
	
	private const float HOME_X		= 20.0f;
	private const float HOME_Y		= 12.0f;
	private const float HOME_W		= 115.0f;
	private const float HOME_H		= 92.0f;
	
	private const float SHOES_BUTTON_X	= 100.0f;
	private const float SHOES_BUTTON_Y	= 200.0f;
	private const float SHOES_BUTTON_W	= 200.0f;
	private const float SHOES_BUTTON_H	= 150.0f;
	private const float BALLS_BUTTON_X	= 380.0f;
	private const float GLOVES_BUTTON_X	= 640.0f;
	private const float CLOTHES_BUTTON_Y= 340.0f;
	
	private const float COINS_BUTTON_X	= 380.0f;
	private const float COINS_BUTTON_Y	= 380.0f;
	
	private const float FULL_VERSION_BUTTON_X = 520.0f;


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
	
	public Texture2D m_shoesTexture;
	public Texture2D m_ballsTexture;
	public Texture2D m_globesTexture;
	public Texture2D m_clothesTexture;
	public Texture2D m_clothesGKTexture;
	public Texture2D m_drinksTexture;
	public Texture2D m_strenghtTexture;
	public Texture2D m_coinsTexture;
	public Texture2D m_fullVersionTexture;
	
	private itemListScript m_inventory;
	
	//this flag is on to show buttons for buying
	private bool m_showConfirmation;
	
	public Texture2D m_ok;
	public Texture2D m_cancel;
	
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
		
		if(Multilanguage.s_currentLang=="ch")
		{
			m_topStyle.font = m_chineseFont;
			m_style2.font = m_chineseFont;
		}
	}
	

	
	void OnGUI()
	{
		Matrix4x4 matrix = Matrix4x4.identity;
		matrix *= Matrix4x4.Scale(new Vector3(m_horizontalFactor,m_verticalFactor, 1));
		GUI.matrix = matrix;
		
		GUI.Label(new Rect(TOP_X, TOP_Y, TOP_W, TOP_H), Multilanguage.getLocalizedString("SHOP"), m_topStyle);
		GUI.Label(new Rect(DORNETEC_X, DORNETEC_Y, DORNETEC_W, DORNETEC_H), m_dornetecLogo, m_style);
		
		GUI.Label(new Rect(BKG_X, BKG_Y, BKG_W , BKG_H ), "", m_bkgStyle);
		GUI.Label(new Rect(BOTTOM_X, BOTTOM_Y, BOTTOM_W, BOTTOM_H), "", m_bottomStyle);
		
		GUI.Label(new Rect(COIN_X, COIN_Y, COIN_SIZE, COIN_SIZE), m_coin, m_style);
		GUI.Label(new Rect(SCORE_X, TOP_Y, SCORE_W, TOP_H), "" + m_inventory.m_money, m_style);
		
		Rect homeRect = new Rect(HOME_X, HOME_Y, HOME_W, HOME_H);
		if(GUI.Button(homeRect, m_home, m_style))
		{
			//check first if we're buying something to disable it
			if(inAppManager.getInstance().getState()!=inAppManager.IN_APP_STATES.IN_APP_STATE_BUYING_ITEM)
			{
				gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "mainMenu");
			
			}
		}
		
		// While the confirmation is up, the category buttons and result popups are not drawn, so
		// only OK and Cancel react.
		if(!m_showConfirmation)
		{
			// drawButton runs before the && check, so the button is still drawn while waiting;
			// only its click is ignored.
			if(drawButton(SHOES_BUTTON_X, SHOES_BUTTON_Y, SHOES_BUTTON_W, SHOES_BUTTON_H, m_shoesTexture) && !m_waitingInApp)
			{
				buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_SHOES;
				gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "buyItemMenu");
			}
			
			if(drawButton(BALLS_BUTTON_X, SHOES_BUTTON_Y, SHOES_BUTTON_W, SHOES_BUTTON_H, m_ballsTexture) && !m_waitingInApp)
			{
				buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_BALLS;
				gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "buyItemMenu");
			}
			
			if(drawButton(GLOVES_BUTTON_X, SHOES_BUTTON_Y, SHOES_BUTTON_W, SHOES_BUTTON_H, m_globesTexture) && !m_waitingInApp)
			{
				buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_GLOVES;
				gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "buyItemMenu");
			}
			
			if(drawButton(SHOES_BUTTON_X, CLOTHES_BUTTON_Y, SHOES_BUTTON_W, SHOES_BUTTON_H, m_drinksTexture) && !m_waitingInApp)
			{
				buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE;		
				gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "buyItemMenu");
			}
					
			if(drawButton(COINS_BUTTON_X, CLOTHES_BUTTON_Y, SHOES_BUTTON_W, SHOES_BUTTON_H, m_coinsTexture) && !m_waitingInApp)
			{
				buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_COINS;
				gameObject.GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "buyItemMenu");
			}
		
			// Once the inventory reports the full app, this button is no longer drawn.
			if(!m_inventory.m_fullApp)
				if(drawButton(GLOVES_BUTTON_X, CLOTHES_BUTTON_Y, SHOES_BUTTON_W, SHOES_BUTTON_H, m_fullVersionTexture) && !m_waitingInApp && !m_showConfirmation)
				{
					m_showConfirmation = true;
				}
			
			
			
			// Centered in reference units: x = (960 - 672) / 2 = 144, y = (640 - 320) / 2 = 160.
			float popUpW = 672.0f;
			float popUpH = 320.0f;
			float popUpX = (REFERENCE_WIDTH-popUpW)*0.5f;
			float popUpY = (REFERENCE_HEIGHT-popUpH)*0.5f;
			// Only one popup is drawn: the wait icon takes priority over success, and success over
			// failure.
			if(m_waitingInApp)
			{
				GUI.Label(new Rect(popUpX,popUpY,popUpW,popUpH), m_waitIcon[m_waitIndex], m_style2);
			}
			else if(m_greenPopUpVisible)
			{
				GUI.Label(new Rect(popUpX,popUpY,popUpW,popUpH), m_greenPopUpTexture, m_style3);
				GUI.Label(new Rect(popUpX,popUpY,popUpW,popUpH), Multilanguage.getLocalizedString("Congratulations! You have bought the item"), m_style2);
			}
			else if(m_failAppPopUpVisible)
			{
				GUI.Label(new Rect(popUpX,popUpY,popUpW,popUpH), m_redPopUpTexture, m_style3);
				GUI.Label(new Rect(popUpX,popUpY,popUpW,popUpH), Multilanguage.getLocalizedString("Sorry, there was a problem. Please try again later."), m_style2);
			}
		}
		else
		{
			// Sized from the texture's pixel size, used directly as reference units; a 672x320
			// texture gives the same 144, 160 position as above.
			float confirmationPopUpW = m_greenPopUpTexture.width;
			float confirmationPopUpH = m_greenPopUpTexture.height;
			float confirmationPopUpX = (REFERENCE_WIDTH-confirmationPopUpW)*0.5f;
			float confirmationPopUpY = (REFERENCE_HEIGHT-confirmationPopUpH)*0.5f;
			
			GUI.Label(new Rect(confirmationPopUpX, confirmationPopUpY, confirmationPopUpW, confirmationPopUpH), m_greenPopUpTexture, m_style);
			GUI.Label(new Rect(confirmationPopUpX, confirmationPopUpY, confirmationPopUpW, confirmationPopUpH), Multilanguage.getLocalizedString("Confirm"), m_style2);
			
			// The square buttons have a side of 1.5 times the OK texture width. With a 100-wide OK
			// texture and a 672x320 popup at 144,160: side 150, y = 160 + 320 - 150 - 96 = 234, OK
			// x = 144 + 67.2 = 211.2, Cancel x = 144 + 672 - 150 - 33.6 = 632.4.
			float popUpButtonW = m_ok.width*1.5f;
			float popUpButtonX = confirmationPopUpX+confirmationPopUpW*0.1f;
			float popUpButtonY = confirmationPopUpY+confirmationPopUpH-popUpButtonW-confirmationPopUpH*0.3f;
			
			float popUpButtonX2 = confirmationPopUpX+confirmationPopUpW-popUpButtonW -confirmationPopUpW*0.05f;
			
			// OK closes the popup in every state; in a state not handled below, such as a purchase
			// already running, nothing else happens.
			if(GUI.Button(new Rect(popUpButtonX, popUpButtonY , popUpButtonW,popUpButtonW), m_ok, m_style))
			{
				//now do the purchase
				m_showConfirmation = false;
				//purchase item
				if(inAppManager.getInstance().getState()==inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE)
				{
					// Only the type is set, and the wait starts only if buyItem returns true.
					Item itemToBuy = new Item();
					
					itemToBuy.m_type = ITEM_TYPE.ITEM_TYPE_FULL_APP;
					
					if(m_inventory.buyItem(itemToBuy))
					{
						m_waitingInApp = true;
					}

				}
				//in the wrost case we have failed to connect
				else if(inAppManager.getInstance().getState()==inAppManager.IN_APP_STATES.IN_APP_STATE_LOAD_LIST_FAILED)
				{
					// After the reload Update keeps polling; if the manager then reports idle, the
					// wait ends without a purchase being started.
					inAppManager.getInstance().loadItemList();
					m_waitingInApp = true;
				}
				else if(inAppManager.getInstance().getState()==inAppManager.IN_APP_STATES.IN_APP_STATE_LOADING_LIST)	//if it's loading the list just keep
				{
					m_waitingInApp = true;
				}
			}
			
			if(GUI.Button(new Rect(popUpButtonX2, popUpButtonY , popUpButtonW,popUpButtonW), m_cancel, m_style))
			{
				m_showConfirmation = false;
			}
			
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//touch flags all false for timing
		foreach(Touch touch in Input.touches)
		{
			// Every touch is checked, not just the first, so a second finger also dismisses the
			// popups.
			if(touch.phase == TouchPhase.Began)
			{
				m_greenPopUpVisible = false;
				m_failAppPopUpVisible = false;
			}
		}
		
		//animate loading icon
		if(Time.time-m_waitTime>0.4f)
		{
			// Steps through the frames and wraps: with 4 icons the index goes 0, 1, 2, 3, 0.
			m_waitIndex = (m_waitIndex+1)%m_waitIcon.Length;
			m_waitTime = Time.time;
		}
		
		// The manager is ticked before its state is read below, so a state change made this frame
		// is handled in the same frame.
		inAppManager.getInstance().Update();
		
		//now check the inapp stuff
		if(m_waitingInApp)
		{
			// The full-app flag is set before saveToXML so the saved data includes it.
			if(inAppManager.getInstance().getState()==inAppManager.IN_APP_STATES.IN_APP_STATE_ITEM_BOUGHT)
			{
				m_waitingInApp = false;
				m_greenPopUpVisible = true;
				
				m_inventory.m_fullApp = true;
				m_inventory.saveToXML();
				AdManager.hideAd();
				
				// Returning the manager to idle lets the OK button start another purchase, since
				// it only buys from the idle state.
				inAppManager.getInstance().setState(inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE);
			}
			else if(inAppManager.getInstance().getState()==inAppManager.IN_APP_STATES.IN_APP_STATE_ITEM_BUY_FAILED)
			{
				m_waitingInApp = false;
				m_failAppPopUpVisible = true;
				
				inAppManager.getInstance().setState(inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE);
			}
			else if(inAppManager.getInstance().getState()==inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE)
			{
				// Idle while waiting means nothing is in flight any more, so the wait ends with no
				// popup.
				m_waitingInApp = false;
			}
			else
			{
				// Counts frame time; after more than 30 seconds the wait is dropped with no popup
				// and the manager's state is left as it is.
				m_totalWaitTime+=Time.deltaTime;
				if(m_totalWaitTime>30.0f)
				{
					m_totalWaitTime = 0.0f;
					m_waitingInApp = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Draws the frame, the icon, then the gloss as the clickable button. While the first touch,
	/// flipped to GUI y and divided into reference units, is inside, the rectangle shrinks to 80%
	/// about its center, e.g. 100,200,200,150 becomes 120,215,160,120.
	/// </summary>
	private bool drawButton(float x, float y, float w, float h, Texture2D texture)
	{
		Rect buttonRect = new Rect(x, y, w, h);
		
		if(Input.touchCount > 0)
		{
			Vector2 point = Input.touches[0].position;
			
			point.x /= m_horizontalFactor;
			point.y /= m_verticalFactor;
			point.y = REFERENCE_HEIGHT-point.y;
			
			if(buttonRect.Contains(point))
			{
				buttonRect = new Rect(x+w*0.1f, y+h*0.1f, w*0.8f, h*0.8f);
			}
		}
		
		GUI.Label(buttonRect, m_frameTexture, m_style);
		
		GUI.Label(buttonRect, texture, m_style);
		
		return GUI.Button(buttonRect,m_glossTexture,m_style);
	}
	
	
	public Texture2D m_bkgIpad;
}
