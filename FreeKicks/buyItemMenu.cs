/*
 * Draws a shop screen for one item category with Unity's immediate-mode GUI and routes taps to
 * purchases, selections or in-app coin buys. Start loads the category's items from the shared
 * inventory and prepares the styles. Update animates a wait spinner, handles touches and polls the
 * in-app manager. OnGUI lays everything out in a 960x640 reference space and shows a confirmation
 * or result popup. pressed performs the action for a tapped item and only sets flags, which OnGUI
 * and Update read on later frames.
 */
using UnityEngine;

public class buyItemMenu : MonoBehaviour
{
	/// <summary>
	/// Every layout rectangle is in this 960x640 reference space; OnGUI scales it to the real
	/// screen through GUI.matrix.
	/// </summary>
	private const float REFERENCE_WIDTH = 960.0f;
	private const float REFERENCE_HEIGHT = 640.0f;
	private const float TOP_X = 0.0f;
	private const float TOP_Y = 0.0f;
	private const float TOP_W = REFERENCE_WIDTH;
	private const float TOP_H = 100.0f;
	private const float BOTTOM_X = 0.0f;
	private const float BOTTOM_W = REFERENCE_WIDTH;
	private const float BOTTOM_H = 100.0f;
	private const float BOTTOM_Y = REFERENCE_HEIGHT - BOTTOM_H;
	private const float BKG_X = 0.0f;
	private const float BKG_Y = 100.0f;
	private const float BKG_W = REFERENCE_WIDTH;
	private const float BKG_H = 440.0f;
	/// <summary>
	/// Resolves to 960 - 100 - 28 = 832, which leaves 28 units to the right of the logo.
	/// </summary>
	private const float BBVA_X = REFERENCE_WIDTH - BBVA_W - (14.0f * 2.0f);
	private const float BBVA_Y = 16.0f;
	private const float BBVA_W = 100f;
	private const float BBVA_H = 78f;
	private const float COIN_X = REFERENCE_WIDTH - 170.0f;
	private const float COIN_Y = 28.0f;
	private const float COIN_SIZE = 40.0f;
	/// <summary>
	/// The money text spans 670 to 790 and ends exactly where the coin icon at COIN_X starts.
	/// </summary>
	private const float SCORE_X = REFERENCE_WIDTH - 290.0f;
	private const float SCORE_W = 120.0f;
	private const float HOME_X = 20.0f;
	private const float HOME_Y = 12.0f;
	private const float HOME_W = 115.0f;
	private const float HOME_H = 92.0f;
	private const float ITEMS_AREA_X = 20.0f;
	private const float ITEMS_AREA_Y = 130.0f;
	/// <summary>
	/// The area is 920 units wide, with a 20-unit margin on each side; one row of icon, button and
	/// description takes 160 + 180 + 500 = 840 of it.
	/// </summary>
	private const float ITEMS_AREA_W = REFERENCE_WIDTH - (ITEMS_AREA_X * 2.0f);
	private const float ITEMS_AREA_H = 400.0f;
	private const float ICONS_W = 160.0f;
	private const float ICONS_H = 130.0f;
	private const float NAMES_W = 180.0f;
	private const float DESCRIPTIONS_W = 500.0f;
	
	//I18N
	public Font m_chineseFont;
	public Font m_chineseFont22;

	/// <summary>
	/// Static, so it is shared across instances. It marks that the open success popup belongs to
	/// the free coin offer, so the next touch pulls points instead of just closing it.
	/// </summary>
	static bool m_tapJoyCoin = false;
	public Texture2D [] m_waitIcon;
	/// <summary>
	/// Frame index into m_waitIcon plus the spinner's timestamps; m_totalWaitTime limits how long a
	/// purchase wait is shown.
	/// </summary>
	private int m_waitIndex = 0;
	private float m_waitTime = 0.0f;
	private float m_totalWaitTime = 0.0f;
		
	/// <summary>
	/// Scroll offset of the item list, changed both by GUILayout and by touch drags in Update.
	/// </summary>
	private Vector2 m_scrollPosition;
	private float m_horizontalFactor;
	private float m_verticalFactor;	
	private GUIStyle m_bkgStyle;
	public GUIStyle m_topStyle;
	public GUIStyle m_bottomStyle;
	
	public GUIStyle m_styleButtons;
	public GUIStyle m_styleButtonsGreen;
	public GUIStyle m_styleButtonsYellow;
	public GUIStyle m_styleButtonsOrange;
	public GUIStyle m_styleButtonsFree;
	
	public GUIStyle m_style;
	public GUIStyle m_style2;
	public GUIStyle m_style3;

	public Texture2D m_backgroundTexture;
	public Texture2D m_topTexture;
	public Texture2D m_bottomTexture;
	public Texture2D m_bbvaLogo;
	public Texture2D m_coin;
	public Texture2D m_ok;
	public Texture2D m_cancel;
	public Texture2D m_home;
 		
	private Item [] m_items;
	/// <summary>
	/// Category shown on this screen. Start loads its items only once, so it must be set before
	/// Start runs; OnGUI and pressed read it to choose the title, buttons and purchase path.
	/// </summary>
	public static ITEM_TYPE s_type;
	
	private itemListScript m_inventory;
	
	public Texture2D m_greenPopUpTexture;
	public Texture2D m_redPopUpTexture;
	
	private bool m_greenPopUpVisible;
	private bool m_redPopUpVisible;
	private bool m_failAppPopUpVisible;
	/// <summary>
	/// Set when a non-coin item is tapped. It hides the item list and shows the OK/Cancel popup
	/// until one of them is pressed.
	/// </summary>
	private bool m_showConfirmation;
	
	private Item m_itemToConfirm;
	
	public Texture2D m_bkgIpad;
	
	public Texture2D m_frameItemYellowChinese;
	public Texture2D m_frameItemBlue2Chinese;
	
	/// <summary>
	/// Static like m_tapJoyCoin. While it is true, OnGUI draws the spinner instead of any other
	/// popup.
	/// </summary>
	private static bool m_waitingInApp = false;
	
	/// <summary>
	/// Adds the parsed amount to the shared inventory's money and saves it. int.Parse throws
	/// FormatException on non-integer text, and then neither step happens.
	/// </summary>
	public void didGetTapJoyPoints(string message)
	{
		InventoryScript.getInventory ().m_money += int.Parse (message);
		InventoryScript.getInventory ().saveToXML ();
	}
	
	void Start() 
	{
		m_bkgStyle = new GUIStyle();
		m_bkgStyle.normal.background = m_backgroundTexture;
		m_topStyle.normal.background = m_topTexture;
				
		m_bottomStyle = new GUIStyle();
		m_bottomStyle.normal.background = m_bottomTexture;
				
		// Computed once here. For example, a 1920x1080 screen gives 2.0 and 1.6875, so a rect at x
		// = 20 is drawn at x = 40.
		m_horizontalFactor = Screen.width / REFERENCE_WIDTH;
		m_verticalFactor = Screen.height / REFERENCE_HEIGHT;
		
		m_inventory = InventoryScript.getInventory ();
		loadItemsOfType (s_type);
		
		
		// The in-app state only matters on the coins screen. A failed list load is retried here,
		// and an idle or buying state also starts the spinner with a fresh wait budget.
		if (inAppManager.getInstance().isBillingSupported() && s_type == ITEM_TYPE.ITEM_TYPE_COINS)
		{
			if (inAppManager.getInstance().getState() == inAppManager.IN_APP_STATES.IN_APP_STATE_LOAD_LIST_FAILED)
			{
				inAppManager.getInstance().loadItemList();
				m_waitingInApp = true;
                m_totalWaitTime = 0.0f;
			}
			else if (inAppManager.getInstance().getState() == inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE ||
		         inAppManager.getInstance().getState() == inAppManager.IN_APP_STATES.IN_APP_STATE_BUYING_ITEM)
			{
				m_waitingInApp = true;
                m_totalWaitTime = 0.0f;
			}
		}
		
		// For language code "ch", fonts are swapped and both frame styles get the same texture in
		// all eight of their states, so the frame does not change when hovered, pressed or
		// toggled.
		if (Multilanguage.s_currentLang == "ch")
		{
			m_topStyle.font = m_chineseFont;
			
			m_styleButtonsGreen.font = m_chineseFont22;
			m_styleButtonsOrange.font = m_chineseFont22;
			m_styleButtonsYellow.font = m_chineseFont22;
			m_styleButtons.font = m_chineseFont22;
			
			m_style2.font = m_chineseFont22;
			m_style3.font = m_chineseFont22;
			
			m_styleButtonsFree.normal.background = m_frameItemBlue2Chinese;
			m_styleButtonsFree.hover.background = m_frameItemBlue2Chinese;
			m_styleButtonsFree.active.background = m_frameItemBlue2Chinese;
			m_styleButtonsFree.focused.background = m_frameItemBlue2Chinese;
			m_styleButtonsFree.onNormal.background = m_frameItemBlue2Chinese;
			m_styleButtonsFree.onHover.background = m_frameItemBlue2Chinese;
			m_styleButtonsFree.onActive.background = m_frameItemBlue2Chinese;
			m_styleButtonsFree.onFocused.background = m_frameItemBlue2Chinese;
			
		    m_styleButtonsYellow.normal.background = m_frameItemYellowChinese;
			m_styleButtonsYellow.hover.background = m_frameItemYellowChinese;
			m_styleButtonsYellow.active.background = m_frameItemYellowChinese;
			m_styleButtonsYellow.focused.background = m_frameItemYellowChinese;
			m_styleButtonsYellow.onNormal.background = m_frameItemYellowChinese;
			m_styleButtonsYellow.onHover.background = m_frameItemYellowChinese;
			m_styleButtonsYellow.onActive.background = m_frameItemYellowChinese;
			m_styleButtonsYellow.onFocused.background = m_frameItemYellowChinese;
		}
		
	}
	
	private void loadItemsOfType(ITEM_TYPE type)
	{
		m_items = m_inventory.getItemsOfType (type);
	}
	
	void Update() 
	{
		
		// Advances the spinner frame at most every 0.4 seconds. Each advance adds the time since
		// the previous one, and once the sum passes 30 seconds the wait is abandoned so the
		// spinner cannot stay up forever.
		if (m_waitingInApp && (Time.time - m_waitTime) > 0.4f)
        {
            m_waitIndex = (m_waitIndex + 1) % m_waitIcon.Length;
            m_totalWaitTime += Time.time - m_waitTime;
            m_waitTime = Time.time;
            if (m_totalWaitTime > 30.0f)
            {
                m_totalWaitTime = 0;
                m_waitingInApp = false;
            }
		}
		
		foreach ( Touch touch in Input.touches)
		{
			// Any new touch closes every result popup. If it closes the free-coin popup, points
			// are pulled first and the flag is cleared, so this happens only once.
			if (touch.phase == TouchPhase.Began)
			{
				if (m_greenPopUpVisible && m_tapJoyCoin)
				{
					Announcements.tapjoy_pull();
					m_tapJoyCoin = false;
					FKAnalizer.LogEvent("ITEM_COMPRADA_MONEDA_TAPJOY");
				}
				m_greenPopUpVisible = false;
				m_redPopUpVisible = false;	
				m_failAppPopUpVisible = false;
			}
			else if ( touch.phase == TouchPhase.Moved)
			{
				// Drag distance is scaled by frame time; for example, a 5-unit upward move over
				// 0.016 s adds 8 to the scroll offset.
				float delta = touch.deltaPosition.y * touch.deltaTime * 100.0f; 
				m_scrollPosition.y += delta; 
			}
		}
		
		// The in-app manager is ticked only on the coins screen; while a wait is open, its outcome
		// is consumed here.
		if (inAppManager.getInstance().isBillingSupported() && s_type == ITEM_TYPE.ITEM_TYPE_COINS)
		{
			inAppManager.getInstance().Update();
			
			if (m_waitingInApp)
			{
				// Each outcome resets the manager to idle once it is handled, so a bought state
				// credits coins only once and is not seen again on the next frame.
				if (inAppManager.getInstance().getState() == inAppManager.IN_APP_STATES.IN_APP_STATE_ITEM_BOUGHT)
				{
					m_waitingInApp = false;
                    m_totalWaitTime = 0;
					m_greenPopUpVisible = true;
					FKAnalizer.LogEvent("ITEM_COMPRADA_MONEDA_" + inAppManager.getInstance().m_coinsToBuy);
					
					// Coins are credited and saved in the same frame the bought state is seen.
					m_inventory.m_money += inAppManager.getInstance().m_coinsToBuy;
					m_inventory.saveToXML();
					inAppManager.getInstance().setState(inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE);
				}
				else if (inAppManager.getInstance().getState() == inAppManager.IN_APP_STATES.IN_APP_STATE_ITEM_BUY_FAILED)
				{
					m_waitingInApp = false;
                    m_totalWaitTime = 0;
					m_failAppPopUpVisible = true;
					inAppManager.getInstance().setState(inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE);
				}
				else if (inAppManager.getInstance().getState() == inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE)
				{
					m_waitingInApp = false;
                    m_totalWaitTime = 0;
				}
			}
		}
		
		Announcements.update();
	}
		
	void OnGUI()
	{
		// Scales every following GUI call from reference units to screen pixels using the factors
		// computed in Start.
		Matrix4x4 scaleMatrixWidth = Matrix4x4.identity;
		scaleMatrixWidth *= Matrix4x4.Scale (new Vector3 (m_horizontalFactor, m_verticalFactor, 1.0f));
		GUI.matrix = scaleMatrixWidth;
		
		string title = string.Empty;
						
		// Power-up and kit subtypes share one title each; a type not listed here leaves the title
		// empty.
		switch (s_type)
		{
		case ITEM_TYPE.ITEM_TYPE_BALLS:
			title = Multilanguage.getLocalizedString ("BALLS");
			break;
		case ITEM_TYPE.ITEM_TYPE_GLOVES:
			title = Multilanguage.getLocalizedString ("GLOVES");
			break;
		case ITEM_TYPE.ITEM_TYPE_SHOES:
			title = Multilanguage.getLocalizedString ("BOOTS");
			break;
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_CROWD:
		case ITEM_TYPE.ITEM_TYPE_POWER_UP_ENERGY_DRINK:
			title = Multilanguage.getLocalizedString ("POWER UPS");
			break;
        case ITEM_TYPE.ITEM_TYPE_TRAINING:
			title = Multilanguage.getLocalizedString ("TRAINING");
			break;
		case ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM:
		case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_OBVETRA_TEAM:
		case ITEM_TYPE.ITEM_TYPE_KITS_GK_JALDAVEL_TEAM:
		case ITEM_TYPE.ITEM_TYPE_KITS_PLAYER_JALDAVEL_TEAM:
			title = Multilanguage.getLocalizedString ("KITS");
			break;
		case ITEM_TYPE.ITEM_TYPE_COINS:
			title = Multilanguage.getLocalizedString ("COINS");
			break;
		}
				
		GUI.Label (new Rect(TOP_X,TOP_Y,TOP_W,TOP_H),title,m_topStyle);
				
		GUI.Label (new Rect(BBVA_X,BBVA_Y,BBVA_W,BBVA_H),m_bbvaLogo,m_style);
		
		GUI.Label (new Rect(BKG_X,BKG_Y,BKG_W,BKG_H),string.Empty,m_bkgStyle);
				
		GUI.Label (new Rect(BOTTOM_X,BOTTOM_Y,REFERENCE_WIDTH,BOTTOM_H),string.Empty,m_bottomStyle);
				
		GUI.Label (new Rect(COIN_X,COIN_Y,COIN_SIZE,COIN_SIZE),m_coin,m_style);
		
		//money
		GUI.Label (new Rect(SCORE_X,TOP_Y,SCORE_W,TOP_H),string.Empty + m_inventory.m_money,m_style);
		
		Rect homeRect = new Rect (HOME_X, HOME_Y, HOME_W,HOME_H);
		// canPress gates the item buttons. It is always true without billing; otherwise it is true
		// only when no confirmation is open and either the screen is not coins or the in-app state
		// is idle.
		bool canPress = false;
		
		if (!inAppManager.getInstance().isBillingSupported())
		{
			canPress = true;
		}
		else if (s_type != ITEM_TYPE.ITEM_TYPE_COINS || 
			 inAppManager.getInstance().getState() == inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE)
		{
			if (!m_showConfirmation)
			{
				canPress = true;
			}
		}
		
		if (GUI.Button (homeRect, m_home, m_style))
		{
			// Leaving is refused only on the coins screen while a store purchase is in progress;
			// the home button ignores canPress.
			if (s_type != ITEM_TYPE.ITEM_TYPE_COINS || 
				inAppManager.getInstance ().getState () != inAppManager.IN_APP_STATES.IN_APP_STATE_BUYING_ITEM) 
			{
				this.GetComponent<CameraFade> ().StartFade (Color.black, 1.0f, "shopMenu");
			}					
		}
		
				
		// While confirming, the list is not drawn at all, so its buttons cannot be hit behind the
		// popup.
		if (!m_showConfirmation)
		{
			GUILayout.BeginArea(new Rect(ITEMS_AREA_X, ITEMS_AREA_Y, ITEMS_AREA_W, ITEMS_AREA_H));
			
			m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition);
				
			for (int a=0;a<m_items.Length;a++)
			{			
				Item item = m_items[a];
				
				//inapp
				if (s_type == ITEM_TYPE.ITEM_TYPE_COINS && item.m_instances != 0)
				{
					if (!inAppManager.getInstance().isBillingSupported())
					{
						continue;
					}
				}
				
				GUILayout.BeginHorizontal(string.Empty);
				
				if (GUILayout.Button(item.getImage(),m_styleButtons,GUILayout.Width(ICONS_W),GUILayout.Height(ICONS_H)))
				{
					// Coin taps act at once. Any other category goes through the confirmation
					// popup first, even for items already owned.
					if (canPress && !m_greenPopUpVisible && !m_redPopUpVisible && !m_failAppPopUpVisible)
					{				
						if (s_type != ITEM_TYPE.ITEM_TYPE_COINS)
						{
							m_itemToConfirm = item;
							m_showConfirmation = true;
						}
						else
						{
							pressed(item);
						}
					}
				}
				
				// The second button depends on the category and, for equipment, on item state: a
				// price for power-ups and locked items, a SELECTED or SELECT label otherwise, and
				// a blank frame for coins.
				switch (s_type)
				{
				case ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE:
				case ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA:
				case ITEM_TYPE.ITEM_TYPE_POWER_UP_CROWD:
				case ITEM_TYPE.ITEM_TYPE_POWER_UP_ENERGY_DRINK:
					if (GUILayout.Button(new GUIContent(string.Empty + item.m_price, m_coin),m_styleButtonsYellow, new GUILayoutOption[]{GUILayout.Width(NAMES_W), GUILayout.Height(ICONS_H)}))
					{
						if (canPress && !m_greenPopUpVisible && !m_redPopUpVisible && !m_failAppPopUpVisible)
						{
							m_itemToConfirm = item;
							m_showConfirmation = true;
						}
					}
					break;
				case ITEM_TYPE.ITEM_TYPE_COINS:
					GUIStyle buttonStyle = m_styleButtonsYellow;
					// The free coin offer uses the m_styleButtonsFree frame instead of the yellow
					// one.
					if (item.m_instances == 0)
					{
						buttonStyle = m_styleButtonsFree;
					}
					if (GUILayout.Button(new GUIContent(string.Empty),buttonStyle, new GUILayoutOption[]{GUILayout.Width(NAMES_W), GUILayout.Height(ICONS_H)}))
					{
						if (canPress && !m_greenPopUpVisible && !m_redPopUpVisible && !m_failAppPopUpVisible)
						{
							pressed(item);
						}
					}
					break;
				default:
					switch (item.m_state)
					{
					case ITEM_STATE.ITEM_TYPE_SELECTED:
						if (GUILayout.Button(new GUIContent(Multilanguage.getLocalizedString("SELECTED")),m_styleButtonsGreen, new GUILayoutOption[]{GUILayout.Width(NAMES_W), GUILayout.Height(ICONS_H)}))
						{
							if (canPress && !m_greenPopUpVisible && !m_redPopUpVisible && !m_failAppPopUpVisible)
							{
								pressed(item);
							}
						}
						break;
					case ITEM_STATE.ITEM_TYPE_UNLOCKED:
						if (GUILayout.Button(new GUIContent(Multilanguage.getLocalizedString("SELECT")),m_styleButtonsOrange, new GUILayoutOption[]{GUILayout.Width(NAMES_W), GUILayout.Height(ICONS_H)}))
						{
							if (canPress && !m_greenPopUpVisible && !m_redPopUpVisible && !m_failAppPopUpVisible)
							{
								pressed(item);
							}
						}
						break;
					case ITEM_STATE.ITEM_TYPE_LOCKED:
						if (GUILayout.Button(new GUIContent(string.Empty + item.m_price, m_coin),m_styleButtonsYellow, new GUILayoutOption[]{GUILayout.Width(NAMES_W), GUILayout.Height(ICONS_H)}))
						{
							if (canPress && !m_greenPopUpVisible && !m_redPopUpVisible && !m_failAppPopUpVisible)
							{
								m_itemToConfirm = item;
								m_showConfirmation = true;
							}
						}
						break;
					}
					break;
				}

				
				// m_description is passed through localization as a key rather than shown
				// directly.
				GUILayout.Label(Multilanguage.getLocalizedString(item.m_description),m_styleButtons,GUILayout.Width(DESCRIPTIONS_W),GUILayout.Height(ICONS_H));
					
				GUILayout.EndHorizontal();
			}
			
			GUILayout.EndScrollView();
			
			GUILayout.EndArea ();
		}
		
		// Every overlay, including the red popups and the spinner, is sized from the green texture
		// and centred; for example, a 400x300 texture gives x = 280 and y = 170.
		float w = m_greenPopUpTexture.width;
		float h = m_greenPopUpTexture.height;
		
		float x = (REFERENCE_WIDTH - w)*0.5f;
		float y = (REFERENCE_HEIGHT - h)*0.5f;
		
		// Only one overlay is drawn per frame, checked in this order, so the spinner hides a
		// pending confirmation or result.
		if (m_waitingInApp)
        {
            GUI.Label(new Rect(x, y, w, h), m_waitIcon[m_waitIndex], m_style2);
		}
		else if (m_showConfirmation)
		{
			GUI.Label(new Rect(x, y, w, h), m_greenPopUpTexture, m_style);
			GUI.Label(new Rect(x, y, w, h), Multilanguage.getLocalizedString("Confirm"), m_style2);
			
			// Both buttons are squares 1.5 times the OK texture's width. OK sits 10% in from the
			// left and Cancel 5% in from the right, both raised wB plus 30% of h above the popup's
			// bottom.
			float wB = m_ok.width*1.5f;
			float xOk = x + w * 0.1f;
			float yOk = y + h - wB - h * 0.3f;
			float xCancel = x + w - wB - w * 0.05f;
				
			if (GUI.Button(new Rect(xOk, yOk, wB, wB), m_ok, m_style))
			{
				// Confirming runs the action for the item stored when it was tapped; Cancel just
				// closes the popup.
				m_showConfirmation = false;
				pressed(m_itemToConfirm);
			}
			
			if (GUI.Button(new Rect(xCancel, yOk, wB, wB), m_cancel, m_style))
			{
				m_showConfirmation = false;
			}
			
		}
		else if (m_greenPopUpVisible)
		{
			GUI.Label(new Rect(x, y, w, h), m_greenPopUpTexture, m_style3);
			
			// The free-coin popup shows a plain OK, and the next touch in Update pulls the points.
			if (m_tapJoyCoin)
			{
				GUI.Label(new Rect(x, y, w, h), "OK", m_style2);
			}
			else
			{
				GUI.Label(new Rect(x, y, w, h), Multilanguage.getLocalizedString("Congratulations! You have bought the item"), m_style2);
			}
		}
		else if (m_redPopUpVisible)
		{
			GUI.Label(new Rect(x, y, w, h), m_redPopUpTexture, m_style3);
			GUI.Label(new Rect(x, y, w, h), Multilanguage.getLocalizedString("Sorry, you don't have enough coins"), m_style2);
		}
		else if (m_failAppPopUpVisible)
		{
			GUI.Label(new Rect(x, y, w, h), m_redPopUpTexture, m_style3);
			GUI.Label(new Rect(x, y, w, h), Multilanguage.getLocalizedString("Sorry, there was a problem. Please try again later."), m_style2);
		}
	}
	
	/// <summary>
	/// Performs the action for a tapped or confirmed item. It only sets popup or wait flags for
	/// OnGUI and Update to act on.
	/// </summary>
	void pressed (Item item)
	{
		switch (s_type)
		{
			case ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE:
			case ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA:
			case ITEM_TYPE.ITEM_TYPE_POWER_UP_CROWD:
			case ITEM_TYPE.ITEM_TYPE_POWER_UP_ENERGY_DRINK:
			case ITEM_TYPE.ITEM_TYPE_POWER_UP_WATER:
				// Power-ups are bought without checking their state, so a purchase can repeat;
				// buyItem's result picks the green or red popup.
				if (m_inventory.buyItem(item))
				{
					FKAnalizer.LogEvent("ITEM_COMPRADO_" + item.m_imgName);
					m_greenPopUpVisible = true;
				}
				else
				{
					FKAnalizer.LogEvent("PROBLEMAS_EN_LA_COMPRA");
					m_redPopUpVisible = true;
				}
				break;
			
			case ITEM_TYPE.ITEM_TYPE_COINS:
				// m_instances 0 marks the free offer. A paid pack starts the spinner when buyItem
				// succeeds, or retries a failed list load first, and Update then reads the store's
				// outcome.
				if (item.m_instances == 0)
				{
					Announcements.tapjoy_show();
					m_tapJoyCoin = true;
					m_greenPopUpVisible = true;
				}
				else if (inAppManager.getInstance().isBillingSupported())
				{
					if (m_inventory.buyItem(item))
					{
						m_waitingInApp = true;
                        m_totalWaitTime = 0.0f;
					}
					else if (inAppManager.getInstance().getState() == inAppManager.IN_APP_STATES.IN_APP_STATE_LOAD_LIST_FAILED)
					{
						inAppManager.getInstance().loadItemList();
						m_waitingInApp = true;
                        m_totalWaitTime = 0.0f;
					}
					else if (inAppManager.getInstance().getState() == inAppManager.IN_APP_STATES.IN_APP_STATE_IDLE)
					{
						m_waitingInApp = true;
                        m_totalWaitTime = 0.0f;
					}
				}
				break;
			
			default:
				// Equipment: a selected item does nothing, an unlocked one becomes selected, and a
				// locked one is bought with the result shown.
				switch (item.m_state)
				{
					case ITEM_STATE.ITEM_TYPE_SELECTED:
						break;
					case ITEM_STATE.ITEM_TYPE_UNLOCKED:
						m_inventory.selected(item,true);
						break;
					case ITEM_STATE.ITEM_TYPE_LOCKED:
						if (m_inventory.buyItem(item))
						{
							m_greenPopUpVisible = true;
							FKAnalizer.LogEvent("ITEM_COMPRADO_" + item.m_imgName);
						}
						else
						{
							FKAnalizer.LogEvent("PROBLEMAS_EN_LA_COMPRA");
							m_redPopUpVisible = true;
						}
						break;
				}
				break;
		}
	}
}
