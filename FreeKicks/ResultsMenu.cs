/*
 * Runs the end-of-level results screen with Unity's immediate-mode GUI on a 960x640 reference
 * canvas. Update is a timed counting state machine: it rolls the displayed points up to the final
 * score, then coins, then stars one per second with sounds, then plays a pass or fail sound and
 * moves to state 4. OnGUI draws the rows from those displayed counters, and only from state 4 on
 * shows the navigation buttons and the fail, pass and new-best banners. drawButton is the shared
 * row renderer, and updateFinalScene picks the end-scene cup from the stars of every level.
 */
using UnityEngine;
using System;

public class ResultsMenu : MonoBehaviour 
{
	private int m_currentCoins;
	private int m_currentPoints;
	private int m_currentStars;
	/// <summary>
	/// Step of the counting sequence in Update: 0 points, 1 coins, 2 stars, 3 final sound, 4 done.
	/// </summary>
	private int m_stateCount;
	private float m_soundTimer;
	
	public AudioClip m_cashAudio;
	public AudioClip m_kickAudio;
	public AudioClip m_greenGoalAudio;
	public AudioClip m_redGoalAudio;

  	private bool m_adShowed = false;
	
	/// <summary>
	/// Minimum seconds between counting steps: 0.01 while counting points and coins, so they step
	/// about once a frame, then 1 s so stars appear one per second.
	/// </summary>
	private float m_duration; 
	private float m_nextCount;
	public gameState m_gameState;

	private const float REFERENCE_WIDTH = 960f;
	private const float REFERENCE_HEIGHT = 640f;

	private const float BUTTONS_X = 180.0f;
	private const float BUTTON0_Y = 5.0f;
	private const float BUTTONS_W = 600.0f;
	private const float BUTTONS_H = 90.0f;
	
	private const float BUTTON1_Y = 110.0f;
	private const float BUTTON2_Y = 220.0f;
	private const float BUTTON4_Y = 330.0f;
	
	private const float FAIL_X = 10.0f;
	private const float FAIL_Y = 10.0f;
	private const float FAIL_W = 300.0f;
	private const float FAIL_H = 255.0f;

	private const float BEST_X = 10.0f;
	private const float BEST_Y = 235.0f;
	private const float BEST_W = 300.0f;
	private const float BEST_H = 255.0f;

	public GUIStyle m_style;
	public GUIStyle m_styleBlack;
	public Texture2D m_frameTexture;
	public Texture2D m_glossTexture;
	public Texture2D m_frameTexture2;
	public Texture2D m_glossTextureBest;
	public Texture2D m_glossTextureTotal;
		
	public Texture2D m_iconPoints;
	public Texture2D m_iconCoins;
	public Texture2D m_iconStars;

	public Texture2D m_iconControls;
	public Texture2D m_iconSocial;

	public Texture2D m_starOn;
	public Texture2D m_starOff;

	public Texture2D m_mainMenu;
	public Texture2D m_reload;
	public Texture2D m_forward;
	public Texture2D m_facebook;
	public Texture2D m_twitter;

	private float m_textXOffset;
	private float m_textYOffset;
	private float m_textW; 
	private float m_textH;

	public Texture2D m_newBest;
	public Texture2D m_fail;
	public Texture2D m_pass;
	public Texture2D m_forwardOff;
	public Texture2D m_cup;

	public Texture2D m_newBestChinese;
	public Texture2D m_failChinese;
	public Texture2D m_passChinese;

	private float m_horizontalFactor;
	private float m_verticalFactor;

	// Use this for initialization
	void Start () 
	{
		m_horizontalFactor = Screen.width/REFERENCE_WIDTH;
		m_verticalFactor = Screen.height/REFERENCE_HEIGHT;

		m_currentCoins = 0;
		m_currentPoints = 0;
		m_currentStars = 0;

		m_stateCount = 0;
		m_duration = 0.01f; 

		m_nextCount = 0.0f;

		FKAnalizer.LogEvent("ESTRELLAS_X_" +  m_gameState.m_stars);
	}

	// Update is called once per frame
	void Update () 
	{
		// Steps only after m_duration has passed since the previous step, whose time is kept in
		// m_nextCount.
		if (gameState.s_showresultsMenu && Time.time > (m_nextCount + m_duration)) 
		{
			// The ad is shown once per instance, and only when the inventory reports the app is
			// not the full version.
			if (!InventoryScript.getInventory().m_fullApp && !m_adShowed)
			{
				AdManager.hideAd();
				AdManager.positionAd();
				AdManager.showAd();
				m_adShowed = true;
			}

			m_nextCount = Time.time;            //Update the counter time.
			switch(m_stateCount)
			{
			case 0:	//increment points
				// Adds 50 per step and snaps to the exact score at the end, e.g. 150 points shows
				// 0, 50, 100, 150; m_soundTimer sums frame times so the cash sound plays at most
				// about every 0.5 s.
				if (m_currentPoints < gameState.getPoints())
				{
					m_currentPoints += 50;
					m_soundTimer += Time.deltaTime;
					if (gameState.isSoundActive() && m_soundTimer > 0.5f)
					{
						audio.PlayOneShot(m_cashAudio);
						m_soundTimer = 0;
					}
				}
				else
				{
					m_currentPoints = gameState.getPoints();
					m_stateCount = 1;
				}
				break;
			case 1: //coins
				// Coins are the score divided by 100 with integer division, counted up by 10; 2000
				// points gives 0, 10, 20.
				if (m_currentCoins < gameState.getPoints()/100)
				{
					m_currentCoins += 10;        //add 10
				}
				else
				{
					m_currentCoins = gameState.getPoints()/100;		//update label
					m_stateCount = 2;
					// The switch to a 1 s interval here paces the star count that follows.
					m_duration = 1.0f; 
				}
								break;
			case 2: //Stars
				if (m_currentStars < m_gameState.m_stars)
				{
					m_currentStars ++;        //add 1
					if (gameState.isSoundActive())
					{
						audio.PlayOneShot(m_kickAudio);
					}
				}
				else
				{
					m_stateCount = 3;
				}
								break;
			case 3: 	//play sound one shot
				// State 4 is set at once, so the sound plays a single time; zero stars picks the
				// red-goal clip and any star the green one.
				m_stateCount = 4;
				if (gameState.isSoundActive())
				{
					if (m_gameState.m_stars == 0)
					{
						audio.PlayOneShot(m_redGoalAudio);
					}
					else
					{
						audio.PlayOneShot(m_greenGoalAudio);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Starts at gold and downgrades: a level under 2 stars means bronze and stops the scan, while
	/// a level under 3 means silver and the scan continues, so a later low level can still force
	/// bronze. For stars 3, 2, 1 the result goes gold, silver, bronze.
	/// </summary>
	public static void updateFinalScene()
	{
		FinalSceneScript.s_CupType = FinalSceneScript.CUP_TYPES.CUP_TYPE_GOLD;
		//Puede estar en cualquier posición del array.
		for (int i = 0; i < InventoryScript.getInventory().m_levels.Count; ++i)
		{
			if (InventoryScript.getInventory().m_levels[i].m_stars < 2)
			{
				FinalSceneScript.s_CupType = FinalSceneScript.CUP_TYPES.CUP_TYPE_BRONZE;
				break;
			}
			else if (InventoryScript.getInventory().m_levels[i].m_stars < 3)
			{
				FinalSceneScript.s_CupType = FinalSceneScript.CUP_TYPES.CUP_TYPE_SILVER;
			}
		}

		// Also passes the team chosen in the play menu on to the end scene.
		FinalSceneScript.s_casillasTeamSelected = playMenuScript.s_isObvetraSelected;
	}
	
	void OnGUI() 
	{
		Matrix4x4 matrix = Matrix4x4.identity;
		matrix *= Matrix4x4.Scale(new Vector3(m_horizontalFactor, m_verticalFactor, 1));
		GUI.matrix = matrix; 

		// drawButton reads these offsets and sizes, so they must be set before any row is drawn.
		m_textXOffset = 170.0f;
		m_textYOffset = 10.0f;
		m_textW = 350.0f; 
		m_textH = 60;

		if (gameState.s_showresultsMenu)
		{
			// Each text row splits its 350-wide text area into three equal columns: displayed
			// count, a spacer, and the stored best score or total money.
			drawButton(BUTTONS_X, BUTTON0_Y, BUTTONS_W, BUTTONS_H, m_frameTexture2, m_glossTextureBest, m_iconPoints, null, new string[] {"" + m_currentPoints, "  ", "" + m_gameState.m_bestScore});
			drawButton(BUTTONS_X, BUTTON1_Y, BUTTONS_W, BUTTONS_H, m_frameTexture2, m_glossTextureTotal, m_iconCoins, null, new string[] {"" + m_currentCoins, "   ", "" + InventoryScript.getInventory().m_money});
			
			Texture2D[] textures = null;
			
			// Counts of 3 or more fall to the default and light all three stars.
			switch (m_currentStars)
			{
			case 0:
				textures = new Texture2D[] {m_starOff, m_starOff, m_starOff};
				break;
			case 1:
				textures = new Texture2D[] {m_starOn, m_starOff, m_starOff};
				break;
			case 2:
				textures = new Texture2D[] {m_starOn, m_starOn, m_starOff};
				break;
			default:
				textures = new Texture2D[] {m_starOn, m_starOn, m_starOn};
				break;
			}
			drawButton(BUTTONS_X, BUTTON2_Y, BUTTONS_W, BUTTONS_H, m_frameTexture, m_glossTexture, m_iconStars, textures, null);

			// Builds a share message by replacing the star, level and player placeholders in the
			// localized template; the player name follows the play-menu team choice.
			string tweetMsg = Multilanguage.getLocalizedString("I just got $STARS stars on level $LEVEL as $PLAYER playing #IniestaVSCasillas.");
			tweetMsg = tweetMsg.Replace("$STARS", "" + m_gameState.m_stars);
			tweetMsg = tweetMsg.Replace("$LEVEL", "" + gameState.m_level);
			if (playMenuScript.s_isObvetraSelected)
			{
				tweetMsg = tweetMsg.Replace("$PLAYER", "Iker");
			}
			else
			{
				tweetMsg = tweetMsg.Replace("$PLAYER", "Iniesta");
			}
			tweetMsg += "\n http://itunes.apple.com/us/app/iniesta-vs-casillas/id522426591?ls=1&mt=8 ";
			
		    if (m_stateCount >= 4) 
			{
				int buttonPressed = -1;
				int nextLevelIndex = gameState.m_level + 1;
				// On the last level with at least one star the third control is the cup, remapped
				// to action 3 for the end scene; if the next level is locked, a press on the
				// dimmed forward icon becomes -1 and is ignored.
				if ( nextLevelIndex >= InventoryScript.getInventory().m_levels.Count && m_gameState.m_stars != 0)
				{
					buttonPressed = drawButton(BUTTONS_X, BUTTON4_Y, BUTTONS_W, BUTTONS_H, m_frameTexture, m_glossTexture, m_iconControls, new Texture2D[] {m_mainMenu, m_reload, m_cup}, null);

					if (buttonPressed == 2)
					{
						buttonPressed = 3;
					}
				}
				else if (m_gameState.isLevelLocked(nextLevelIndex))
				{
					buttonPressed = drawButton(BUTTONS_X, BUTTON4_Y, BUTTONS_W, BUTTONS_H, m_frameTexture, m_glossTexture, m_iconControls, new Texture2D[] {m_mainMenu, m_reload, m_forwardOff}, null);

					if (buttonPressed == 2)
					{
						buttonPressed = -1;
					}
				}
				else
				{
					buttonPressed = drawButton(BUTTONS_X, BUTTON4_Y, BUTTONS_W, BUTTONS_H, m_frameTexture, m_glossTexture, m_iconControls, new Texture2D[] {m_mainMenu, m_reload, m_forward}, null);
				}

		        switch(buttonPressed) 
				{
		        case 0:
					gameState.s_showresultsMenu = false;
					loadingScript.nextLevel = "mainMenu";
					Application.LoadLevel("loading");
		            break;

				case 1:

					gameState.s_showresultsMenu = false;
					gameState.setLevel(gameState.m_level);
					Application.LoadLevel("inGame");
					break;

				case 2:
					gameState.s_showresultsMenu = false;

					// setLevel gets nextLevelIndex only when it names an existing level.
					if (nextLevelIndex < InventoryScript.getInventory().m_levels.Count)
					{
						gameState.setLevel(nextLevelIndex);
						Application.LoadLevel("inGame");
					}
					break;
				case 3:
					gameState.s_showresultsMenu = false;

					updateFinalScene();
					Application.LoadLevel("endScene");
					break;
		        }

				// Fail shows when there are no stars; otherwise pass shows when m_unlocked is set,
				// and new best when this score equals a nonzero stored best. The language code
				// "ch" selects the Chinese textures.
				if(m_gameState.m_stars == 0)
				{
					Rect r = new Rect(FAIL_X, FAIL_Y, FAIL_W, FAIL_H);
					if (Multilanguage.s_currentLang == "ch")
					{
						GUI.Label(r, m_failChinese, m_style);
					}
					else
					{
						GUI.Label(r, m_fail, m_style);
					}
				}
				else
				{
					if (m_gameState.m_unlocked)
					{
						Rect r = new Rect(FAIL_X, FAIL_Y, FAIL_W, FAIL_H);
						if (Multilanguage.s_currentLang == "ch")
						{
							GUI.Label(r, m_passChinese, m_style);
						}
						else
						{
							GUI.Label(r, m_pass, m_style);
						}
					}

					if(gameState.getPoints() == m_gameState.m_bestScore && m_gameState.m_bestScore != 0)
					{
						Rect r = new Rect(BEST_X, BEST_Y, BEST_W, BEST_H);
						if (Multilanguage.s_currentLang == "ch")
						{
							GUI.Label(r, m_newBestChinese, m_style);
						}
						else
						{
							GUI.Label(r, m_newBest, m_style);
						}
					}
				}
		    }
		}
	}

	/// <summary>
	/// Draws a framed row: the frame and icon, then either texts as labels or textures as buttons
	/// spread evenly across m_textW from x + m_textXOffset, then the gloss on top. With three items
	/// each cell is 350/3 ≈ 116.7 wide. It returns the index of the pressed button, or -1, and
	/// textures must be non-null whenever texts is null.
	/// </summary>
	private int drawButton(float x, float y, float w, float h, Texture2D frameTexture, Texture2D glossTexture, Texture2D icon, Texture2D[] textures, string[] texts)
	{
		int buttonPressed = -1;

		Rect r = new Rect(x, y, w, h);
		GUI.Label(r, frameTexture, m_style);
		GUI.Label(r, icon, m_style);
		
		if (texts != null)
		{
			int textsNum = texts.Length;
			float xPos = x + m_textXOffset;
			float yPos = y + m_textYOffset;
			float texWidth = m_textW/textsNum;

			for (int i = 0; i < textsNum; ++i)
			{
				Rect texRect = new Rect(xPos, yPos, texWidth, m_textH);
				GUI.Label(texRect, texts[i], m_styleBlack);
				xPos += texWidth;
			}
		}
		else
		{
			int numButtons = textures.Length;
			float xPos = x + m_textXOffset;
			float yPos = y + m_textYOffset;
			float texWidth = m_textW/numButtons;
			
			for (int i = 0; i < numButtons; ++i)
			{
				Rect texRect = new Rect(xPos, yPos, texWidth, m_textH);
				if(GUI.Button(texRect , textures[i], m_style))
				{
					buttonPressed = i;
				}
				xPos += texWidth;
			}
		}

		GUI.Label(r, glossTexture, m_style);

		return buttonPressed;
	}
}
