/*
 * Draws the in-match overlay with Unity's immediate-mode GUI, laid out on a 960x640 reference
 * canvas that is scaled to the real screen on every pass. While play is not paused and the match
 * is in the goalkeeper-positioning or waiting-for-kick state, it shows a pause button, a column of
 * power-up toggles, three life icons that animate as the striker fails, the turn counter, and the
 * score and best-score panels. The chosen power-up is held in static fields and read out through
 * consumePowerUp, which also spends the item in the inventory. A whistle button moves the game
 * from positioning to waiting for the kick.
 */
using UnityEngine;
using System.Timers;

public class HUD : MonoBehaviour {

	/// <summary>
	/// Every position and size constant below is in this reference space; Start turns it into scale
	/// factors, e.g. a 1920x1280 screen gives 2.0 on both axes.
	/// </summary>
	private const float REFERENCE_WIDTH		= 960f;
	private const float REFERENCE_HEIGHT	= 640f;

	private const float FRAME_LIFES_X		= 20.0f;
	private const float FRAME_LIFES_Y		= 20.0f;
	private const float FRAME_LIFES_W		= 250.0f;
	private const float FRAME_LIFES_H		= 60.0f;

	private const float LIFE_0_X			= 40.0f;
	private const float LIFES_Y 			= 22.0f;
	private const float LIFES_W				= 35.0f;
	private const float LIFES_H				= 35.0f;

	private const float LIFE_1_X			= 75.0f;

	private const float LIFE_2_X			= 110.0f;

	private const float TURNS_X				= 180.0f;
	private const float TURNS_Y 			= 30.0f;
	private const float TURNS_W				= 220.0f;
	private const float TURNS_H				= 60.0f;

	private const float FRAME_POINTS_X			= 700.0f;
	private const float FRAME_POINTS_Y			= 10.0f;
	private const float FRAME_POINTS_W			= 350.0f;
	private const float FRAME_POINTS_H			= 150.0f;

	private const float FRAME_BEST_Y			= 80.0f;

	private const float ICON_POINTS_X				= 700.0f;
	private const float ICON_POINTS_Y 				= 10.0f;
	private const float ICON_POINTS_W				= 250.0f;
	private const float ICON_POINTS_H				= 80.0f;

	private const float ICON_BEST_Y				= 80.0f;

	private const float POINTS_X			= 830.0f;
	private const float POINTS_Y 			= 20.0f;
	private const float POINTS_W			= 80.0f;
	private const float POINTS_H			= 30.0f;

	private const float BEST_Y 				= 90.0f;

	private const float APPLE_Y					= 150.0f;

	private const float BANANA_Y				= 225.0f;

	private const float CROWD_Y					= 300.0f;

	private const float ENERGETIC_DRINK_Y				= 375.0f;

	private const float WATER_Y					= 450.0f;

	public 	AudioSource		m_whistleAudio;
	public 	int				m_margin			= 10;
	public 	Texture2D		m_buttonWhistleTextureOff;
	public 	Texture2D		m_buttonWhistleTextureOn;
	private float			m_horizontalFactor;
	private float			m_verticalFactor;
	public  Texture2D[]		m_lifes;
	public 	gameState		m_gameState;
	public	Texture2D		m_pauseIcon;
	public 	goalkeeperCameraScript m_scriptCam;

	public	Texture2D		m_framePoints;
	public	Texture2D		m_glossPoints;
	public	Texture2D		m_frameLifes;
	public	Texture2D		m_glossLifes;
	public	Texture2D		m_iconPoints;
	public	Texture2D		m_iconBest;
	public	Texture2D		m_appleOn;
	public	Texture2D		m_appleOff;
	public	Texture2D		m_bananaOn;
	public	Texture2D		m_bananaOff;
	public	Texture2D		m_crowdOn;
	public	Texture2D		m_crowdOff;
	public	Texture2D		m_energyOn;
	public	Texture2D		m_energyOff;
	public	Texture2D		m_waterOn;
	public	Texture2D		m_waterOff;
	public	GUIStyle		m_style;
	public	GUIStyle		m_style2;
	/// <summary>
	/// Seconds since the whistle was pressed; it is reset on the press and drives the shaking lit
	/// whistle in goalkeeper mode.
	/// </summary>
	private static	float	m_whistleTime;
	/// <summary>
	/// Seconds into the current life-loss animation; it is reset whenever the striker fail count
	/// changes.
	/// </summary>
	private static float	m_lifeAnimTime;
	/// <summary>
	/// Fail count seen on the previous GUI pass; starting at -1 makes the first pass register a
	/// change.
	/// </summary>
	static int				m_prevFails 		= -1;
	/// <summary>
	/// Index of the toggled power-up, which picks the lit icon: 0 apple, 1 banana, 2 crowd, 3
	/// energy drink, 4 water, -1 none.
	/// </summary>
	static int 				m_selected 			= -1;
	public float 			m_rotation 			= 2.0f;
	public float 			m_size 				= 32.0f;
	/// <summary>
	/// Item handed out by consumePowerUp; it is set whenever a power-up icon is toggled on.
	/// </summary>
	static Item				s_itemSelected;

	// Use this for initialization
	void Start () 
	{
		m_horizontalFactor = Screen.width/REFERENCE_WIDTH;
		m_verticalFactor = Screen.height/REFERENCE_HEIGHT;
		// Overrides the inspector value, so OnGUI's button size becomes 1.6*128 = 204.8 reference
		// units.
		m_size = 128f;

		// Clears a selection left in the static field by an earlier instance.
		s_itemSelected = null;
	}

	/// <summary>
	/// Returns the selected power-up after the inventory consumes it and clears both the item and
	/// the index; with nothing selected it returns null and leaves the inventory untouched.
	/// </summary>
	public static Item consumePowerUp()
	{
		if (s_itemSelected != null)
		{
			Item toReturn = s_itemSelected;
			InventoryScript.getInventory().consumePowerUp(s_itemSelected);
			s_itemSelected = null;
			m_selected = -1;
			return toReturn;
		}

		return null;
	}

	void OnGUI () 
	{
		Matrix4x4 matrix = Matrix4x4.identity;
		// GUI.matrix applies to every GUI call in this pass, so all Rects below are written in
		// reference units.
		matrix *= Matrix4x4.Scale(new Vector3(m_horizontalFactor, m_verticalFactor, 1));
		GUI.matrix = matrix;

		float size = 1.6f*m_size;

		if (!gameState.isInPause())
		{
			if (m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER || m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_WAITING_FOR_KICK)
			{
				// With margin 10 and size 204.8, buttons are 102.4 wide and sit at x = 960 - 5 -
				// 102.4 = 852.6; the pause button shares that column at y = 532.6.
				float buttonX = REFERENCE_WIDTH - m_margin*0.5f - size*0.5f;
				float buttonW = size*0.5f;
				if(GUI.Button(new Rect(buttonX,REFERENCE_HEIGHT - m_margin*0.5f - size*0.5f, buttonW ,buttonW) , m_pauseIcon, m_style))
				{
					m_gameState.switchPause();
				}
				
				// True while the player is moving the goalkeeper; it decides which power-ups are
				// offered below.
				bool positioningGoalkeeper = m_gameState.getGoalKeeper().GetComponent<goalKeeper>().m_controlled;
				Item item = null;
				// Shots taken so far at five per level, e.g. level 1, turn 2 gives 7; the apple
				// appears only once this reaches the striker's tutorial target count.
				int numberOfShoots = 5*gameState.m_level + gameState.m_turns;
				
				if (positioningGoalkeeper && numberOfShoots >= m_gameState.getStriker().GetComponent<striker>().m_tutorialTargets.Length) {
					item = InventoryScript.getInventory().getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE);
					if (item != null)
					{	
						Texture2D icon = m_appleOff;
						if(m_selected == 0) {
							icon = m_appleOn;
						}
						
						// Each icon is a toggle: pressing the lit one sets the index back to -1,
						// and pressing an unlit one stores its item and index, so only one icon is
						// lit at a time.
						if(GUI.Button(new Rect(buttonX,APPLE_Y, buttonW ,buttonW) , icon, m_style))
						{
							if(m_selected == 0)
							{
								m_selected = -1;
							}
							else
							{
								s_itemSelected = item;
								m_selected = 0;
							}
						}
					}
				}
				
				// Banana and water are offered only outside goalkeeper positioning, and crowd only
				// during it.
				if(!positioningGoalkeeper)
				{
					item = InventoryScript.getInventory().getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA);
					if (item != null)
					{	
						Texture2D icon = m_bananaOff;
						if(m_selected == 1) {
							icon = m_bananaOn;
						}
						
						if(GUI.Button(new Rect(buttonX,BANANA_Y, buttonW ,buttonW) , icon, m_style))
						{
							if(m_selected == 1)
							{
								m_selected = -1;
							}
							else
							{
								s_itemSelected = item;
								m_selected = 1;
							}
						}
					}
				}
				
				if(positioningGoalkeeper)
				{
					item = InventoryScript.getInventory().getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_CROWD);
					if (item != null)
					{	
						Texture2D icon = m_crowdOff;
						if(m_selected == 2) {
							icon = m_crowdOn;
						}
						
						if(GUI.Button(new Rect(buttonX,CROWD_Y, buttonW ,buttonW) , icon, m_style))
						{
							if(m_selected == 2)
							{
								m_selected = -1;
							}
							else
							{
								s_itemSelected = item;
								m_selected = 2;
							}
						}
					}
				}
				
				// The energy drink has no mode check, so it is offered in both cases.
				item = InventoryScript.getInventory().getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_ENERGY_DRINK);
				if (item != null)
				{	
					Texture2D icon = m_energyOff;
					if(m_selected == 3) {
						icon = m_energyOn;
					}
					
					if(GUI.Button(new Rect(buttonX,ENERGETIC_DRINK_Y, buttonW ,buttonW) , icon, m_style))
					{
						if(m_selected == 3)
						{
							m_selected = -1;
						}
						else
						{
							s_itemSelected = item;
							m_selected = 3;
						}
					}
				}
				
				if(!positioningGoalkeeper)
				{
					item = InventoryScript.getInventory().getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_WATER);
					if (item != null)
					{	
						Texture2D icon = m_waterOff;
						if(m_selected == 4) {
							icon = m_waterOn;
						}
						
						if(GUI.Button(new Rect(buttonX,WATER_Y, buttonW ,buttonW) , icon, m_style))
						{
							if(m_selected == 4)
							{
								m_selected = -1;
							}
							else
							{
								s_itemSelected = item;
								m_selected = 4;
							}
						}
					}
				}
				
				int lifeL = 0;
				int lifeC = 0;
				int lifeR = 0;
				int currentAnim = 0;
				int currentFails = m_gameState.getStrikerFails();
				// A changed fail count restarts the animation at frame 0; otherwise the timer
				// advances on repaint events only and steps one frame per 0.3 s up to the last
				// frame. With four frames the run takes 0.9 s, and at 0.65 s it shows frame 2.
				if (m_prevFails != currentFails) {
					m_prevFails = currentFails;
					m_lifeAnimTime = 0f;
				}
				else 
				{
					if (m_lifeAnimTime < 0.3f * (m_lifes.Length - 1))
					{
						if (Event.current.type == EventType.Repaint) m_lifeAnimTime += Time.deltaTime;
						currentAnim = Mathf.Min(m_lifes.Length - 1, (int)(m_lifeAnimTime/0.3f));
					}
					else
					{
						currentAnim = m_lifes.Length - 1;
					}
				}
				// The most recently lost life plays the animation while earlier ones hold the
				// final frame, filling left to right; any other fail count, such as 0, leaves all
				// three at frame 0.
				switch(m_gameState.getStrikerFails()) {
				case 1:
					lifeL = currentAnim;
					break;
				case 2:
					lifeL = m_lifes.Length - 1;
					lifeC = currentAnim;
					break;
				case 3:
					lifeL = m_lifes.Length - 1;
					lifeC = m_lifes.Length - 1;
					lifeR = currentAnim;
					break;
				}
				
				
				// Each panel draws its frame, then its contents, then the gloss texture, so the
				// order of these labels sets the layering.
				GUI.Label(new Rect(FRAME_LIFES_X,FRAME_LIFES_Y, FRAME_LIFES_W, FRAME_LIFES_H), m_frameLifes, m_style);
				GUI.Label(new Rect(LIFE_0_X,LIFES_Y, LIFES_W, LIFES_H), m_lifes[lifeL], m_style);
				GUI.Label(new Rect(LIFE_1_X,LIFES_Y, LIFES_W, LIFES_H), m_lifes[lifeC], m_style);
				GUI.Label(new Rect(LIFE_2_X,LIFES_Y, LIFES_W, LIFES_H), m_lifes[lifeR], m_style);
				
				// Turns are zero-based here, so turns = 2 shows "3/5".
				GUI.Label(new Rect(TURNS_X,TURNS_Y, TURNS_W, TURNS_H), "" + (gameState.m_turns+1) + "/5", m_style);
				
				GUI.Label(new Rect(FRAME_LIFES_X,FRAME_LIFES_Y, FRAME_LIFES_W, FRAME_LIFES_H), m_glossLifes, m_style);
				
				//Points and best score
				GUI.Label(new Rect(FRAME_POINTS_X,FRAME_POINTS_Y, FRAME_POINTS_W, FRAME_POINTS_H), m_framePoints, m_style);
				GUI.Label(new Rect(ICON_POINTS_X,ICON_POINTS_Y, ICON_POINTS_W, ICON_POINTS_H), m_iconPoints, m_style);
				GUI.Label(new Rect(POINTS_X,POINTS_Y, POINTS_W, POINTS_H), "" + gameState.getPoints(), m_style2);
				GUI.Label(new Rect(FRAME_POINTS_X,FRAME_POINTS_Y, FRAME_POINTS_W, FRAME_POINTS_H), m_glossPoints, m_style);
				
				// The best-score panel reuses the points frame and icon sizes, shifted down to
				// FRAME_BEST_Y; its value is read from the current level's entry in the inventory.
				GUI.Label(new Rect(FRAME_POINTS_X,FRAME_BEST_Y, FRAME_POINTS_W, FRAME_POINTS_H), m_framePoints, m_style);
				GUI.Label(new Rect(ICON_POINTS_X,FRAME_BEST_Y, ICON_POINTS_W, ICON_POINTS_H), m_iconBest, m_style);
				GUI.Label(new Rect(POINTS_X,BEST_Y, POINTS_W, POINTS_H), "" + InventoryScript.getInventory().m_levels[gameState.m_level].m_bestScore, m_style2);
				GUI.Label(new Rect(FRAME_POINTS_X,FRAME_BEST_Y, FRAME_POINTS_W, FRAME_POINTS_H), m_glossPoints, m_style);
			}
		}

		// This block sits outside the pause check, so the whistle is drawn whether or not play is
		// paused.
		if(m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER)
		{
			// The Unity object test is false for a missing camera script, and the button stays
			// hidden while the camera is traveling.
			if(m_scriptCam && !m_scriptCam.m_traveling)
			{
				if(GUI.Button(new Rect(m_margin, -12, size, size) , m_buttonWhistleTextureOff, m_style))
				{
					// Pressing the whistle ends positioning and restarts the whistle clock used by
					// the shaking icon below.
					m_gameState.setState(gameState.GAME_STATES.GAME_STATE_WAITING_FOR_KICK);
					m_whistleTime = 0.0f;
					if (gameState.isSoundActive())
					{
						m_whistleAudio.Play();
					}
				}
			}
		}
		else if (m_gameState.getGameType() == gameState.GAMETYPES.GOALKEEPER_GAMETYPE)
		{
			// In goalkeeper mode the lit whistle shakes for 2 s after the kick and then vanishes.
			// Random.Range(int,int) excludes its upper bound, so offsets are -3..2.
			// OnGUI runs for several events a frame; the clock advances on the repaint alone.
			if (Event.current.type == EventType.Repaint) m_whistleTime += Time.deltaTime;
			int offsetX = 0;
			int offsetY = 0;
			
			if (m_whistleTime < 2.0f)
			{
				offsetX = Random.Range(-3, 3);
				offsetY = Random.Range(-3, 3);
				GUI.Label(new Rect(m_margin + offsetX, -12 + offsetY, size, size) ,m_buttonWhistleTextureOn, m_style);
			}
		}
	}
}
