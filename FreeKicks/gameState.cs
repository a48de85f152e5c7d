/*
 * Runs one free-kick match as a state machine. Each attempt passes through waiting, kick, goal or
 * fail, a blast effect and a multi-camera replay. Update drives it through onUpdateState, and
 * setState runs onExitState for the old state before onEnterState for the new one. A match has two
 * halves of five turns, one as striker and one as goalkeeper, and switchGametype swaps the
 * controlled roles, models, cameras, barrier and physics between them. Three fails in a half, or
 * the end of the second half, leads to the results state. applyEnchancements turns the equipped
 * ball, shoes or gloves into gravity, bend and bounce settings, while useItems adds one-attempt
 * power-ups that resetItemsEffect undoes.
 */
using UnityEngine;

/// <summary>
/// Start fetches pickingScript and replayScript with GetComponent, so both must sit on the same
/// GameObject as this script.
/// </summary>
public class gameState : MonoBehaviour
{
    /// <summary>
    /// The role the player controls; m_gameType holds it and switchGametype changes it.
    /// </summary>
    public enum GAMETYPES { STRIKER_GAMETYPE, GOALKEEPER_GAMETYPE };
    public const long OF_ID_FIRST_GOAL_ACHIEVEMENT = 1643092;
	public const long OF_ID_FIRST_SAVE_ACHIEVEMENT = 1643102;
	public const long OF_ID_SUPER_SAVE_ACHIEVEMENT = 1643182;
	public const long OF_ID_TOP_CORNER_GOAL_ACHIEVEMENT = 1643172;
	public const long OF_ID_POST_ACHIEVEMENT = 1643162;
	public const long OF_ID_HURT_BARRIER_ACHIEVEMENT = 1643152;
	public const long OF_ID_POWER_UP_USED_ACHIEVEMENT = 1643142;
	public const long OF_ID_CROSSBAR_ACHIEVEMENT = 1643132;
	public const long OF_ID_3_SAVES_ACHIEVEMENT = 1643122;
	public const long OF_ID_HAT_TRICK_ACHIEVEMENT = 1643112;
	public const long OF_ID_ALL_LEVELS_ACHIEVEMENT = 1643072;
	public const long OF_ID_CHAMPION_ACHIEVEMENT = 1643082;
	/// <summary>
	/// One id per level, 18 entries, in level order as the labels show; unlike the constants above,
	/// these two arrays are instance fields.
	/// </summary>
	public long[] OF_ID_3_STARTS_LEVEL_ACHIEVEMENT = new long[] {	 
		1642892, 	//"3 stars level1" achievement
		1642902, 	//"3 stars level2" achievement
		1642912, 	//"3 stars level3" achievement
		1642922, 	//"3 stars level4" achievement
		1642932, 	//"3 stars level5" achievement
		1642942,	//"3 stars level6" achievement
		1642952,	//"3 stars level7" achievement
		1642962,	//"3 stars level8" achievement
		1642972,	//"3 stars level9" achievement
		1642982,	//"3 stars level10" achievement
		1642992,	//"3 stars level11" achievement
		1643002,	//"3 stars level12" achievement
		1643012,	//"3 stars level13" achievement
		1643022,	//"3 stars level14" achievement
		1643032,	//"3 stars level15" achievement
		1643042,	//"3 stars level16" achievement
		1643052,	//"3 stars level17" achievement
		1643062,	//"3 stars level18" achievement
		 };  
	public long[] OF_ID_LEVEL_COMPLETED_ACHIEVEMENT = new long[] {
	    1642712, 	//"Completed level1" achievement
		1642722, 	//"Completed level2" achievement
		1642732, 	//"Completed level3" achievement
		1642742, 	//"Completed level4" achievement
		1642752, 	//"Completed level5" achievement
		1642762,	//"Completed level6" achievement
		1642772,	//"Completed level7" achievement
		1642782,	//"Completed level8" achievement
		1642792,	//"Completed level9" achievement
		1642802,	//"Completed level10" achievement
		1642812,	//"Completed level11" achievement
		1642822,	//"Completed level12" achievement
		1642832,	//"Completed level13" achievement
		1642842,	//"Completed level14" achievement
		1642852,	//"Completed level15" achievement
		1642862,	//"Completed level16" achievement
		1642872,	//"Completed level17" achievement
		1642882,	//"Completed level18" achievement
		 };    

    public const int OF_ID_TOTAL_INIESTA = 1154947;
    public const int OF_ID_TOTAL_CASILLAS = 1154957;
    /// <summary>
    /// Leaderboard id used by calculateStatistics, which submits the sum of both accumulated point
    /// totals under it.
    /// </summary>
    public const int OF_ID_TOTAL = 1154967;
    
    /// <summary>
    /// Seconds the KICKED state waits before onUpdateState calls kickBall, if the ball has not been
    /// kicked by then.
    /// </summary>
    const float KICK_TIME = 1.8f;
	/// <summary>
	/// Seconds the GOAL state lasts, counted from entering it, before it moves on to BLAST without
	/// a tap.
	/// </summary>
	const float GOAL_STATE_DURATION = 8.0f;
	const float FAIL_STATE_DURARTION = 12.0f;
	/// <summary>
	/// resetPositions scales this by 12, so the barrier stands 0.5 * 12 = 6 units from the ball
	/// toward m_lookAtPos.
	/// </summary>
	const float STRIKER_DIST = 0.5f;
    
    /// <summary>
    /// Base vertical gravity per role. switchGametype and resetItemsEffect pick one by who is
    /// controlled and multiply it by m_gravityCoef, so a coefficient of 1.2 gives Physics.gravity
    /// (0, -4.8, 0).
    /// </summary>
    public static float STRIKER_GRAVITY = -4.0f;
    public static float GOALKEEPER_GRAVITY = -4.0f;

    /// <summary>
    /// Product of the gravity multipliers from the equipped items, rebuilt from 1.0 on each
    /// applyEnchancements call. Being static, it keeps its last value until the next rebuild.
    /// </summary>
    public static float m_gravityCoef = 1.0f;

    //Score
    public static int m_scoreScale = 1;

    //Audio
    public AudioSource m_audio;
    public AudioSource m_bkgAudio;
    /// <summary>
    /// Static copies of the two sources, assigned at the end of Start so that the static setSound
    /// can stop or play them. Until then they are null, and setSound's checks skip them.
    /// </summary>
    private static AudioSource s_bkgAudioStatic;
    private static AudioSource s_audioStatic;
    public AudioClip m_greenGoalAudio;
    public AudioClip m_redGoalAudio;
    public AudioClip m_bTimeAudio;
    /// <summary>
    /// Static, so the sound and music choices persist across scene loads and are read again by the
    /// next Start.
    /// </summary>
    private static bool s_soundActive = true;
    private static bool s_musicActive = true;

    /// <summary>
    /// Copied from the level's stored best score at the end of calculateStatistics.
    /// </summary>
    public long m_bestScore;

    //Gloves enchancements
    public Material m_fireTrajectoryMaterial;
    public Material m_defaultTrajectoryMaterial;
    /// <summary>
    /// Set only in applyEnchancements, and only for repulsive gloves in the keeper role. In the
    /// KICKED state, onUpdateState reads it every frame to push the ball away from the glove with
    /// strength m_gloveEnchancementValue.
    /// </summary>
    private ENCHANCEMENT_TYPE m_gloveEnchancement = ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_NONE;
    private float m_gloveEnchancementValue;

    //Success counts
    int m_succesCounts = 0;

    //For the ball trail
    public TimedTrailRenderer m_trail;

    //Points
    public PointsLabelScript m_pointsTextureLabel;
    /// <summary>
    /// Points banked over the match: each goal as striker, or save as keeper, adds that attempt's
    /// m_currentPoints here.
    /// </summary>
    private static int m_points;
    /// <summary>
    /// The best points offered during the current attempt. Only setCurrentCoins raises it, and
    /// stopReplay clears it after each replay.
    /// </summary>
    private static int m_currentPoints;
    /// <summary>
    /// Stars earned, 0 to 3, set in calculateStatistics.
    /// </summary>
    public int m_stars = 0;

//Game state
    public enum GAME_STATES
    {
        /// <summary>
        /// Given -1 so that it differs from WAITING_FOR_KICK, which is 0 and the enum's default
        /// value. Start relies on this so that its first setState sees a change.
        /// </summary>
        GAME_STATE_UNINITIALIZED=-1,
        GAME_STATE_WAITING_FOR_KICK=0,
        GAME_STATE_KICKED,
        GAME_STATE_GOAL,
        GAME_STATE_FAIL,
        GAME_STATE_BLAST,
		GAME_STATE_REPLAY,
        GAME_STATE_POSITIONING_GOALKEEPER,
        GAME_STATE_RESULTS,
    }
    /// <summary>
    /// Changed through setState, which runs the exit and enter handlers; the only direct write is
    /// the reset in Start.
    /// </summary>
    private GAME_STATES m_gameState;
    /// <summary>
    /// Seconds since the current state was entered. onEnterState zeroes it and onUpdateState adds
    /// Time.deltaTime each frame, so it slows or stops with Time.timeScale.
    /// </summary>
    private float m_timer;
	/// <summary>
	/// Win flag for the results. It becomes true when the second switchGametype ends the match and
	/// false when three fails do; calculateStatistics awards stars and unlocks only when it is
	/// true.
	/// </summary>
	private bool m_unlock;
	
	/// <summary>
	/// Set by calculateStatistics only when a next level exists and was unlocked.
	/// </summary>
	public bool m_unlocked = false;

    //Player and goalkeeper
    public GameObject m_ball;
    public GameObject m_halo;
    public TrailRenderer m_trajectory;
    /// <summary>
    /// Trajectory material chosen by applyEnchancements; resetItemsEffect restores it after a
    /// power-up has swapped in the fire material.
    /// </summary>
    private Material m_trajectoryMaterial;
    /// <summary>
    /// Points at whichever striker and keeper models are active. Start and switchGametype re-point
    /// both fields together with the active and inactive swap.
    /// </summary>
    private GameObject m_striker;
    private GameObject m_goalKeeper;
    public GameObject m_strikerUnkown;
    public GameObject m_goalKeeperUnkown;
    public GameObject m_Iker;
    public GameObject m_Iniesta;
    pickingScript m_pickingScript;

    //Starting points
    public Transform[] m_startingPoints;
    public Transform m_strikerNode;

    //Goal sequence
    public GoalLabelScript m_redGoalTexture;
    public GoalLabelScript m_greenGoalTexture;
    public GoalLabelScript m_redFailTexture;
    public GoalLabelScript m_greenFailTexture;
    ballScript m_ballScript;

    //Barrier
    public GameObject m_barrier;
    public Transform m_lookAtPos;

    //Cameras
    public GameObject m_strikerCam;
    public GameObject m_goalkeeperCam;
    public GameObject m_glovesCam;
    public GameObject m_frontGoalCam;
    public GameObject m_frontStrikerCam;
    public GameObject[] m_replayCam;
    /// <summary>
    /// Index in m_replayCam of the camera showing the current replay pass.
    /// </summary>
    private int m_replayCamIndex;

    //Net
    public GameObject m_net;

    //GameType
    private GAMETYPES m_gameType;

	//Fails
    int m_fails;
	
//Turns
    public static int m_turns;
	
//GameType moves
    public static int m_moves;

//Score
    public static int m_score;
	
	/// <summary>
	/// Level index set by setLevel. Together with m_turns it picks the per-attempt entries as 5 *
	/// m_level + m_turns.
	/// </summary>
	public static int m_level;

    //Blast script
    public BlastScript m_blast;
	public BlastScript m_effectTest;

    //Replay script
    replayScript m_replayScript;

    //Striker cam
    bool m_resetStrikerCam;

    //Inventory
    itemListScript m_inventory;

    //OF scores
    long m_casillasAcummulatedPoints = 0;
    long m_iniestaAcummulatedPoints = 0;

    //Barrier configuration
    public static int m_barrierComponents;
    /// <summary>
    /// Barrier sizes per attempt, indexed by 5 * m_level + m_turns, one array per role; level 2,
    /// turn 3 reads entry 13.
    /// </summary>
    public int[] m_barrierNumbersGKMode;
    public int[] m_barrierNumbers;

    /// <summary>
    /// Hidden while a replay plays and shown again when the replay state is left.
    /// </summary>
    public GameObject m_trailGO;
    /// <summary>
    /// Set on entering the results state. Update stops hiding ads on taps once it is true, and
    /// being static it persists across scene loads.
    /// </summary>
    public static bool s_showresultsMenu = false;

    /// <summary>
    /// The four barrier players, toggled by activateBarrier and dressed by switchGametype.
    /// </summary>
    private GameObject m_barrier0;
    private GameObject m_barrier1;
    private GameObject m_barrier2;
    private GameObject m_barrier3;

    /// <summary>
    /// Turned on by the bulleye power-up in useItems and cleared by resetItemsEffect.
    /// </summary>
    public bool m_showBulleye = false;

    /// <summary>
    /// Sets up one match. The models and barrier are fixed first, then the first state is entered,
    /// then the component references, role, counters, audio and ad are set.
    /// </summary>
    void Start()
    {
        // Frees assets that are no longer referenced and forces a garbage collection before the
        // scene's setup runs.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        
        // GameObject.Find skips inactive objects, so the barrier players are cached here before
        // activateBarrier may deactivate them. A missing object leaves its field null, and the
        // first GetComponent call on it throws.
        m_barrier0 = GameObject.Find("barrier/barrier0");
        m_barrier1 = GameObject.Find("barrier/barrier1");
        m_barrier2 = GameObject.Find("barrier/barrier2");
        m_barrier3 = GameObject.Find("barrier/barrier3");

        //We first have to set the active ones since some plane shadows are initialized to inactive by default
        m_Iniesta.SetActiveRecursively(true);
        m_Iniesta.GetComponent<PlaneShadows>().setActive(true);
        m_strikerUnkown.GetComponent<PlaneShadows>().setActive(false);
        m_strikerUnkown.SetActiveRecursively(false);
        m_Iker.SetActiveRecursively(true);
        m_Iker.GetComponent<PlaneShadows>().setActive(true);
        m_goalKeeperUnkown.GetComponent<PlaneShadows>().setActive(false);
        m_goalKeeperUnkown.SetActiveRecursively(false);

        // The named pair starts as striker and keeper; switchGametype may swap in the other pair.
        m_striker = m_Iniesta;
        m_goalKeeper = m_Iker;

		// Uses the static m_level and m_turns as they stand to pick the striker-mode barrier size;
		// activateBarrier applies it further down.
		calculateBarrierElements(false);


        // All four result labels start hidden; onEnterState shows one per goal or fail.
        m_redGoalTexture.activate(false);
        m_redFailTexture.activate(false);
        m_greenGoalTexture.activate(false);
        m_greenFailTexture.activate(false);

        // Forcing UNINITIALIZED first makes setState see a change and run onEnterState for
        // WAITING_FOR_KICK, which places the ball, striker, barrier and keeper. m_gameType still
        // holds its default, STRIKER_GAMETYPE, so resetPositions(false) runs even though
        // m_gameType is assigned only afterwards.
        m_gameState = GAME_STATES.GAME_STATE_UNINITIALIZED;
        setState(GAME_STATES.GAME_STATE_WAITING_FOR_KICK);
        m_ballScript = m_ball.GetComponent<ballScript>();
        m_gameType = GAMETYPES.STRIKER_GAMETYPE;
        m_pickingScript = GetComponent<pickingScript>();
        m_replayScript = GetComponent<replayScript>();
        // The replay recorder needs the ball and both current models; switchGametype hands it the
        // new models after each swap.
        m_replayScript.setBall(m_ball);
        m_replayScript.setStriker(m_striker);
        m_replayScript.setGoalKeeper(m_goalKeeper);
        m_inventory = InventoryScript.getInventory();

        m_moves = 0;

        // switchGametype swaps the roles and calls applyEnchancements itself, which is why only
        // the other branch calls it directly.
        if (playMenuScript.s_isObvetraSelected)
        {
            switchGametype();
            // In this path the first attempt starts in the keeper positioning state rather than
            // waiting for a kick.
            setState(GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER);
        }
        else
        {
            applyEnchancements();
        }
        //Reset points
        m_points = 0;

        //Reset turns
        m_turns = 0;

        //Reset points
        m_currentPoints = 0;

        //Reset moves
        m_moves = 0;

        //Reset score
        m_score = 0;

        //Reset score scale
        m_scoreScale = 1;

        // Shows the barrier players for m_barrierComponents, which switchGametype may have
        // recomputed in the branch above.
        activateBarrier();

        // Background audio follows the static sound flag, which may have been turned off in an
        // earlier scene.
        if (!s_soundActive)
        {
            m_bkgAudio.Stop();
        }
        else
        {
            m_bkgAudio.Play();
        }

        // Fire particles start off; useItems sets m_particlesActives for the fire power-ups.
        m_ball.GetComponent<ParticleSystem>().Stop();
        m_ball.GetComponent<ballScript>().m_particlesActives = false;

        // Unless the full app is owned, the ad is repositioned and shown again; Update hides it on
        // taps.
        if (!m_inventory.m_fullApp)
        {
            AdManager.hideAd();
            AdManager.positionAdAt(false);
            AdManager.showAd();
        }

        s_bkgAudioStatic = m_bkgAudio;
        s_audioStatic = m_audio;
    }

    /// <summary>
    /// Returns true for any index outside 1..Count-1, so index 0, negative values and out-of-range
    /// values all read as locked. Otherwise it returns the level's stored flag.
    /// </summary>
    public bool isLevelLocked(int i)
    {
        bool isLocked = true;
        
        if (i > 0 && i < m_inventory.m_levels.Count)
        {
            isLocked = m_inventory.m_levels[i].m_locked;
        }

        return isLocked;
    }

    /// <summary>
    /// Rebuilds the permanent item effects from scratch. It first resets the gravity coefficient,
    /// aim noise, bend limit, bounciness, trajectory material and keeper scale to their defaults,
    /// then applies the gloves if the keeper is controlled, or else the ball and then the shoes.
    /// Ball and shoes stack: a 20% faster ball with 10% faster shoes gives m_gravityCoef 1.2 * 1.1
    /// = 1.32. Nothing here sets Physics.gravity; the new coefficient reaches it the next time
    /// switchGametype or resetItemsEffect sets gravity.
    /// </summary>
    private void applyEnchancements()
    {
        Item ball = m_inventory.getSelected(ITEM_TYPE.ITEM_TYPE_BALLS);
        // In keeper mode the ball model is the first ball item rather than the selection, and its
        // colour still tints the fire trail.
        if (m_goalKeeper.GetComponent<goalKeeper>().m_controlled)
        {
            ball = m_inventory.getItemsOfType(ITEM_TYPE.ITEM_TYPE_BALLS)[0]; //We set the test ball model
        }
        
        Texture2D texture = ball.getTexture();
        // Items without a texture keep the ball's current texture.
        if (texture != null)
        {
            m_ball.renderer.material.mainTexture = texture;
        }

        //Reset to default stats
        striker strikerScript = m_striker.GetComponent<striker>();
        // Defaults are restored first, so calling this again on a role switch does not compound
        // earlier multipliers.
        m_gravityCoef = 1.0f;
        strikerScript.m_noiseCoef = 1.0f;
        pickingScript.s_maxBendAngle = pickingScript.MAX_BEND_ANGLE;

        // Changes to this physic material persist until the next call resets bounciness from
        // m_originalBounciness.
        PhysicMaterial ballPhysicMaterial = m_ball.collider.material;
        ballPhysicMaterial.bounciness = m_ballScript.m_originalBounciness;

        Color effectColor = new Color(ball.m_r, ball.m_g, ball.m_b);
        

        m_trajectoryMaterial = m_defaultTrajectoryMaterial;
        m_trajectory.material = m_defaultTrajectoryMaterial;

        goalKeeper goalkeeperScript = m_goalKeeper.GetComponent<goalKeeper>();
        m_gloveEnchancement = ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_NONE;
        // Scale is reset from the stored original before any BIGGER_GOALKEEPER multiply. A 25%
        // glove therefore gives 1.25 times the original size each time, not 1.25 squared after
        // repeated switches.
        m_goalKeeper.transform.localScale = goalkeeperScript.m_originalScale;

        // In the keeper role only the gloves are applied; the ball and shoes effects are skipped.
        if (goalkeeperScript.m_controlled) //gloves enchancements are applied
        {
            Item glovesItem = m_inventory.getSelected(ITEM_TYPE.ITEM_TYPE_GLOVES);

            switch(glovesItem.m_enchancementType)
            {
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_BIGGER_GOALKEEPER:
                    m_goalKeeper.transform.localScale *= (100.0f+glovesItem.m_enchancementPercentage)/100.0f;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_SLOWER_BALL:
                    // A slower ball lowers gravity: 20% gives m_gravityCoef 0.8.
                    m_gravityCoef *= (100.0f - glovesItem.m_enchancementPercentage) / 100.0f;

                    m_fireTrajectoryMaterial.SetColor("_TintColor", effectColor);
                    m_trajectoryMaterial = m_fireTrajectoryMaterial;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_REPULSIVE_GLOVES:
                    // Repulsive gloves change nothing here; they only store their type and
                    // strength for the per-frame push in onUpdateState.
                    m_gloveEnchancement = ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_REPULSIVE_GLOVES;
                    m_gloveEnchancementValue = glovesItem.m_enchancementPercentage;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_MORE_EXTRA_BALL_BOUNCE:
                    ballPhysicMaterial.bounciness *= (100.0f + glovesItem.m_enchancementPercentage) / 100.0f;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Ball effects are applied first, and the shoes below then build on their results.
            switch (ball.m_enchancementType)
            {
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_NONE:
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL:
                    

                    m_gravityCoef *= (100.0f + ball.m_enchancementPercentage) / 100.0f;

                    m_fireTrajectoryMaterial.SetColor("_TintColor", effectColor);
                    m_trajectoryMaterial = m_fireTrajectoryMaterial;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_MORE_BALL_EFFECT:
                    // The bend limit is set from MAX_BEND_ANGLE rather than multiplied onto the
                    // current value, so a 30% ball allows 1.3 times the base angle.
                    pickingScript.s_maxBendAngle = pickingScript.MAX_BEND_ANGLE * (100.0f + ball.m_enchancementPercentage) / 100.0f;

                    m_fireTrajectoryMaterial.SetColor("_TintColor", effectColor);
                    m_trajectoryMaterial = m_fireTrajectoryMaterial;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_AIM_IMPROVED:
                    // 0.5 halves the aim noise; the shoes below may subtract another 0.5.
                    strikerScript.m_noiseCoef = 0.5f;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_MORE_EXTRA_BALL_BOUNCE:
                    ballPhysicMaterial.bounciness *= (100.0f + ball.m_enchancementPercentage) / 100.0f;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL_AND_MORE_BALL_EFFECT:
                    m_gravityCoef *= (100.0f + ball.m_enchancementPercentage) / 100.0f;

                    pickingScript.s_maxBendAngle = pickingScript.MAX_BEND_ANGLE * (100.0f + ball.m_enchancementPercentage) / 100.0f;
                    
                    m_fireTrajectoryMaterial.SetColor("_TintColor", effectColor);
                    m_trajectoryMaterial = m_fireTrajectoryMaterial;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    strikerScript.m_noiseCoef = 0.5f;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL_MORE_BALL_EFFECT_AND_AIM_IMPROVED:
                    m_gravityCoef *= (100.0f + ball.m_enchancementPercentage) / 100.0f;

                    pickingScript.s_maxBendAngle = pickingScript.MAX_BEND_ANGLE * (100.0f + ball.m_enchancementPercentage) / 100.0f;
                    
                    m_fireTrajectoryMaterial.SetColor("_TintColor", effectColor);
                    m_trajectoryMaterial = m_fireTrajectoryMaterial;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    strikerScript.m_noiseCoef = 0.5f;
                    break;
                default:
                    break;
            }

            // The shoes come from a fresh inventory lookup and stack on the values the ball left.
            Item shoes = InventoryScript.getInventory().getSelected(ITEM_TYPE.ITEM_TYPE_SHOES);

            switch(shoes.m_enchancementType)
            {
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL:
                    m_gravityCoef *= (100.0f + shoes.m_enchancementPercentage) / 100.0f;

                    m_fireTrajectoryMaterial.SetColor("_TintColor", effectColor);
                    m_trajectoryMaterial = m_fireTrajectoryMaterial;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_MORE_BALL_EFFECT:
                    // Adds to the ball's bend limit: a 20% ball then 10% shoes give MAX_BEND_ANGLE
                    // * 1.2 + MAX_BEND_ANGLE * 0.1, which is 1.3 times the base.
                    pickingScript.s_maxBendAngle += pickingScript.MAX_BEND_ANGLE * shoes.m_enchancementPercentage / 100.0f;

                    m_fireTrajectoryMaterial.SetColor("_TintColor", effectColor);
                    m_trajectoryMaterial = m_fireTrajectoryMaterial;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_AIM_IMPROVED:
                    // Subtracts from the current value: 1.0 becomes 0.5, or 0.5 becomes 0.0 when
                    // the ball has already improved aim.
                    strikerScript.m_noiseCoef -= 0.5f;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_MORE_EXTRA_BALL_BOUNCE:
                    ballPhysicMaterial.bounciness *= (100.0f + shoes.m_enchancementPercentage) / 100.0f;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL_AND_MORE_BALL_EFFECT:
                    m_gravityCoef *= (100.0f + shoes.m_enchancementPercentage) / 100.0f;
                    pickingScript.s_maxBendAngle += pickingScript.MAX_BEND_ANGLE * shoes.m_enchancementPercentage / 100.0f;

                    m_fireTrajectoryMaterial.SetColor("_TintColor", effectColor);
                    m_trajectoryMaterial = m_fireTrajectoryMaterial;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    strikerScript.m_noiseCoef = 0.5f;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL_MORE_BALL_EFFECT_AND_AIM_IMPROVED:
                    m_gravityCoef *= (100.0f + shoes.m_enchancementPercentage) / 100.0f;

                    // This case assigns the bend limit from the shoes' percentage alone, replacing
                    // any limit the ball set, whereas the case above adds to it.
                    pickingScript.s_maxBendAngle = pickingScript.MAX_BEND_ANGLE * (100.0f + shoes.m_enchancementPercentage) / 100.0f;
                    
                    m_fireTrajectoryMaterial.SetColor("_TintColor", effectColor);
                    m_trajectoryMaterial = m_fireTrajectoryMaterial;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    strikerScript.m_noiseCoef = 0.5f;
                    break;
                default:
                    break;
            }
        }
    }
    
    /// <summary>
    /// Advances the state machine once per frame. While results are not shown and the app is not
    /// the full version, any tap hides the ad.
    /// </summary>
    void Update()
    {
        onUpdateState();
        if (!s_showresultsMenu && Input.GetMouseButtonDown(0) && !m_inventory.m_fullApp)
        {
            AdManager.hideAd();
        }
    }

    public GAME_STATES getState()
    {
        return m_gameState;
    }

    /// <summary>
    /// Requesting the current state does nothing: the handlers do not rerun and m_timer is not
    /// reset. A real change runs the old state's exit, switches, then runs the new state's enter.
    /// </summary>
    public void setState(GAME_STATES newGameState)
    {
        if (m_gameState != newGameState)
        {
            onExitState();
            m_gameState = newGameState;
            onEnterState();
        }
    }

    /// <summary>
    /// Ends the current half and starts the other role. It clears the per-half counters and counts
    /// a move, and on the second move it ends the match as a win instead. Otherwise it recomputes
    /// the barrier, swaps the active model pair, cameras, kits and net transparency, hands control
    /// to the new role, reapplies the equipment and sets gravity for it. Except on the results path
    /// it leaves the state unchanged, so callers set the next state themselves.
    /// </summary>
    public void switchGametype()
    {
        m_succesCounts = 0;

        // Replay cameras are switched off here because stopReplay can call this while REPLAY is
        // still the current state.
        for (int i = 0; i < m_replayCam.Length; i++)
        {
            m_replayCam[i].active = false;
        }

        //Reset turns
        m_turns = 0;

        //Reset points
        m_currentPoints = 0;

        //Reset fails
        m_fails = 0;

        //Add move
        m_moves++;
		
		// m_moves counts role switches in the match. The first switch makes it 1 and the match
		// continues; the second makes it 2, marks the match as won and goes to results, skipping
		// the role swap.
		if (m_moves >= 2)
		{
			m_unlock = true;
			setState (GAME_STATES.GAME_STATE_RESULTS);
			return;
		}

        goalKeeper goalkeeperScript = m_goalKeeper.GetComponent<goalKeeper>();
        // wasGoalkeeper is the role being left: true means the player was keeper and now becomes striker.
        // Everything below is keyed on the old role, and the controlled flags are flipped only
        // after the swap.
        bool wasGoalkeeper = goalkeeperScript.m_controlled;

        // goalKeeperMode is true when the new role is keeper. m_turns was zeroed above, so the
        // index is 5 * m_level, the first attempt of the half; level 3 reads entry 15.
        calculateBarrierElements(!wasGoalkeeper);
		activateBarrier ();

        if (wasGoalkeeper)
        {
            // The active model pair depends on both the role being entered and
            // s_isObvetraSelected. Entering the striker role shows the unknown pair when the flag
            // is set and the named pair otherwise, and entering the keeper role does the reverse.
            // Objects are activated before their shadows are enabled, and shadows are disabled
            // before their objects are deactivated.
            if (playMenuScript.s_isObvetraSelected)
            {
                m_Iniesta.GetComponent<PlaneShadows>().setActive(false);
                m_Iniesta.SetActiveRecursively(false);
                m_strikerUnkown.SetActiveRecursively(true);
                m_strikerUnkown.GetComponent<PlaneShadows>().setActive(true);
                m_Iker.GetComponent<PlaneShadows>().setActive(false);
                m_Iker.SetActiveRecursively(false);
                m_goalKeeperUnkown.SetActiveRecursively(true);
                m_goalKeeperUnkown.GetComponent<PlaneShadows>().setActive(true);

                m_striker = m_strikerUnkown;
                m_goalKeeper = m_goalKeeperUnkown;

                // The barrier kits take the same pair choice, plus the role being left.
                m_barrier0.GetComponent<clothesScript>().loadKits(false, wasGoalkeeper);
                m_barrier1.GetComponent<clothesScript>().loadKits(false, wasGoalkeeper);
                m_barrier2.GetComponent<clothesScript>().loadKits(false, wasGoalkeeper);
                m_barrier3.GetComponent<clothesScript>().loadKits(false, wasGoalkeeper);
            }
            else
            {
                m_Iniesta.SetActiveRecursively(true);
                m_Iniesta.GetComponent<PlaneShadows>().setActive(true);
                m_strikerUnkown.GetComponent<PlaneShadows>().setActive(false);
                m_strikerUnkown.SetActiveRecursively(false);
                m_Iker.SetActiveRecursively(true);
                m_Iker.GetComponent<PlaneShadows>().setActive(true);
                m_goalKeeperUnkown.GetComponent<PlaneShadows>().setActive(false);
                m_goalKeeperUnkown.SetActiveRecursively(false);

                m_striker = m_Iniesta;
                m_goalKeeper = m_Iker;

                m_barrier0.GetComponent<clothesScript>().loadKits(true, wasGoalkeeper);
                m_barrier1.GetComponent<clothesScript>().loadKits(true, wasGoalkeeper);
                m_barrier2.GetComponent<clothesScript>().loadKits(true, wasGoalkeeper);
                m_barrier3.GetComponent<clothesScript>().loadKits(true, wasGoalkeeper);
            }

            // In the striker role only the striker camera stays on, and m_resetStrikerCam makes
            // the next WAITING_FOR_KICK entry reset that camera.
            m_strikerCam.active = true;
            m_resetStrikerCam = true;
            m_goalkeeperCam.active = false;
            m_glovesCam.active = false;
            m_frontGoalCam.active = false;
            m_frontStrikerCam.active = false;

            m_gameType = GAMETYPES.STRIKER_GAMETYPE;

            //Change from gol - parada to parada - gol
            m_striker.GetComponent<clothesScript>().load();

            m_goalKeeper.GetComponent<clothesScript>().reset();

            //Net fade
            Color netColor = m_net.renderer.material.GetColor("_TintColor");
            // The net is mostly opaque, alpha 0.7, when striking, and almost clear, alpha 0.1,
            // when keeping goal.
            netColor.a = 0.7f;
            m_net.renderer.material.SetColor("_TintColor", netColor);

            m_goalKeeper.active = true;
            m_pickingScript.m_goalkeeperGloves.active = false;
        }
        else
        {
            if (playMenuScript.s_isObvetraSelected)
            {
                m_Iniesta.SetActiveRecursively(true);
                m_Iniesta.GetComponent<PlaneShadows>().setActive(true);
                m_strikerUnkown.GetComponent<PlaneShadows>().setActive(false);
                m_strikerUnkown.SetActiveRecursively(false);
                m_Iker.SetActiveRecursively(true);
                m_Iker.GetComponent<PlaneShadows>().setActive(true);
                m_goalKeeperUnkown.GetComponent<PlaneShadows>().setActive(false);
                m_goalKeeperUnkown.SetActiveRecursively(false);

                m_striker = m_Iniesta;
                m_goalKeeper = m_Iker;

                m_barrier0.GetComponent<clothesScript>().loadKits(true, wasGoalkeeper);
                m_barrier1.GetComponent<clothesScript>().loadKits(true, wasGoalkeeper);
                m_barrier2.GetComponent<clothesScript>().loadKits(true, wasGoalkeeper);
                m_barrier3.GetComponent<clothesScript>().loadKits(true, wasGoalkeeper);
            }
            else
            {
                m_Iniesta.GetComponent<PlaneShadows>().setActive(false);
                m_Iniesta.SetActiveRecursively(false);
                m_strikerUnkown.SetActiveRecursively(true);
                m_strikerUnkown.GetComponent<PlaneShadows>().setActive(true);
                m_Iker.GetComponent<PlaneShadows>().setActive(false);
                m_Iker.SetActiveRecursively(false);
                m_goalKeeperUnkown.SetActiveRecursively(true);
                m_goalKeeperUnkown.GetComponent<PlaneShadows>().setActive(true);

                m_striker = m_strikerUnkown;
                m_goalKeeper = m_goalKeeperUnkown;

                m_barrier0.GetComponent<clothesScript>().loadKits(false, wasGoalkeeper);
                m_barrier1.GetComponent<clothesScript>().loadKits(false, wasGoalkeeper);
                m_barrier2.GetComponent<clothesScript>().loadKits(false, wasGoalkeeper);
                m_barrier3.GetComponent<clothesScript>().loadKits(false, wasGoalkeeper);
            }
            
            // In gloves mode the keeper model is hidden and the gloves object and gloves camera
            // stand in for it; otherwise the keeper camera is reset and shown.
            if (m_pickingScript.m_glovesGoalkeeperMode)
            {
                m_goalkeeperCam.active = false;
                m_glovesCam.active = true;
            }
            else
            {
                m_goalkeeperCam.active = true;

                m_goalkeeperCam.GetComponent<goalkeeperCameraScript>().reset();

                m_glovesCam.active = false;
            }

            m_strikerCam.active = false;
            m_frontGoalCam.active = false;
            m_frontStrikerCam.active = false;

            m_gameType = GAMETYPES.GOALKEEPER_GAMETYPE;

            //Change from gol - parada to parada - gol
            m_striker.GetComponent<clothesScript>().reset();

            m_goalKeeper.GetComponent<clothesScript>().load();

            //Net fade
            Color netColor = m_net.renderer.material.GetColor("_TintColor");
            netColor.a = 0.1f;
            m_net.renderer.material.SetColor("_TintColor", netColor);

            if (!m_pickingScript.m_glovesGoalkeeperMode)
            {
                m_goalKeeper.active = true;
                m_pickingScript.m_goalkeeperGloves.active = false;
            }
            else
            {
                m_goalKeeper.active = false;
                m_pickingScript.m_goalkeeperGloves.active = true;
            }
        }

        // The controlled flags are written after m_striker and m_goalKeeper point at the newly
        // active pair, so they land on the models that will play.
        m_striker.GetComponent<striker>().m_controlled = wasGoalkeeper;
        m_goalKeeper.GetComponent<goalKeeper>().m_controlled = !wasGoalkeeper;

        // This must follow the flag change, because applyEnchancements chooses between gloves and
        // ball-plus-shoes from the keeper's new m_controlled.
        applyEnchancements();

        // Physics.gravity is set from the coefficient that applyEnchancements just rebuilt.
        if (wasGoalkeeper)
        {
            Physics.gravity = new Vector3(0.0f, GOALKEEPER_GRAVITY, 0.0f)*m_gravityCoef;
        }
        else
        {
            Physics.gravity = new Vector3(0.0f, STRIKER_GRAVITY, 0.0f) * m_gravityCoef;
        }

        // The replay recorder is given the newly active models.
        m_replayScript.setStriker(m_striker);
        m_replayScript.setGoalKeeper(m_goalKeeper);
    }

    /// <summary>
    /// Places everything for one attempt. The ball goes to the scene object
    /// GameState/startingPoint&lt;id&gt; or GameState/startingPointGKMode&lt;id&gt;, with id = 5 *
    /// m_level + m_turns (level 1, turn 2 gives startingPoint7), stopped and facing m_lookAtPos.
    /// The striker goes to m_strikerNode turned -90 degrees, the barrier between ball and target,
    /// and the keeper is reset. If the starting point is missing, Find returns null and the
    /// position read throws.
    /// </summary>
    private void resetPositions(bool goalKeeperControlled)
    {
        int attemptId = 5 * m_level + m_turns;
        string strStartingPoint;
        if (goalKeeperControlled)
        {
            strStartingPoint = "startingPointGKMode" + attemptId;
        }
        else
        {
            strStartingPoint = "startingPoint" + attemptId;
        }
        
        GameObject startingPoint = GameObject.Find("GameState/"+strStartingPoint);
        
        //Ball pos
        m_ball.transform.position = startingPoint.transform.position;
        // Clearing both velocities keeps motion from the last attempt from carrying into the new
        // one.
        m_ball.rigidbody.velocity = Vector3.zero;
        m_ball.rigidbody.angularVelocity = Vector3.zero;

        //Test reset striker pos
        cameraScript strikerCamScript = Camera.mainCamera.GetComponent<cameraScript>();
        if (strikerCamScript)
        {
            strikerCamScript.resetPos();
        }
   
        m_ball.transform.LookAt(m_lookAtPos.position);

        //Striker pos
        m_striker.transform.position = m_strikerNode.position;
        m_striker.transform.rotation = m_strikerNode.rotation;
        m_striker.transform.Rotate(Vector3.up, -90);
        m_striker.animation.Play("in_idle1");

        //Barrier pos
        Vector3 ballSegment = m_lookAtPos.position - m_ball.transform.position;
        ballSegment.y = 0;
        ballSegment.Normalize();
        
        // The barrier stands 6 units from the ball toward the target, at a fixed height of 0.45,
        // facing the ball.
        Vector3 distPos = m_ball.transform.position + ballSegment * STRIKER_DIST*12.0f;
        distPos.y = 0.45f;
        m_barrier.transform.position = distPos;
        m_barrier.transform.LookAt(m_ball.transform.position);

        //Goalkeeper pos
        goalKeeper goalkeeperScript = m_goalKeeper.GetComponent<goalKeeper>();
        goalkeeperScript.reset();
        if (!goalkeeperScript.m_controlled)//If we are in striker gametype we move a bit the gk to give some space to the barrier
        {
            if (m_barrierComponents > 0)
            {
                Vector3 pos = m_goalKeeper.transform.position;
                pos.x = pos.x + 1.0f;
                m_goalKeeper.transform.position = pos;
            }
        }

        //Barrier reset
        barrier[] barriers = m_barrier.GetComponentsInChildren<barrier>();
        foreach (barrier script in barriers)
        {
            script.reset(m_barrier.transform);
        }
    }

    /// <summary>
    /// Undoes the one-attempt power-up effects from useItems and runs on every goal or fail. It
    /// clears bulleye and score doubling and restores normal time, the bend coefficient, gravity
    /// from the role and m_gravityCoef, the equipment's trajectory material and the particle state.
    /// It leaves m_noiseCoef alone; the next applyEnchancements call sets that again.
    /// </summary>
    private void resetItemsEffect()
    {
        m_showBulleye = false;
        m_scoreScale = 1;
        Time.timeScale = 1.0f;

        pickingScript.s_bendAngleCoef = 1.0f;

        // Gravity is rebuilt rather than divided back, so any stack of power-up multipliers on
        // Physics.gravity is discarded.
        if (m_goalKeeper.GetComponent<goalKeeper>().m_controlled)
        {
            Physics.gravity = new Vector3(0.0f, GOALKEEPER_GRAVITY, 0.0f) * m_gravityCoef;
        }
        else
        {
            Physics.gravity = new Vector3(0.0f, STRIKER_GRAVITY, 0.0f) * m_gravityCoef;
        }

        m_trajectory.material = m_trajectoryMaterial;
        m_ball.GetComponent<ballScript>().m_particlesActives = false;
        m_ball.GetComponent<ParticleSystem>().Stop();
    }

    /// <summary>
    /// Takes one power-up from the HUD, if there is one, and applies it on top of the equipment
    /// settings for the current attempt; entering goal or fail undoes it through resetItemsEffect.
    /// Gravity power-ups multiply the current Physics.gravity, so a 25% item on (0, -4.8, 0) gives
    /// (0, -6, 0).
    /// </summary>
    public void useItems()
    {
        Item item = HUD.consumePowerUp();
        if (item != null)
        {
            m_effectTest.play();

            striker strikerScript = m_striker.GetComponent<striker>();

            switch (item.m_enchancementType)
            {
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL:
                    Physics.gravity *= (100.0f + item.m_enchancementPercentage) / 100.0f;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    //Activate ball fire effect
                    m_ball.GetComponent<ballScript>().m_particlesActives = true;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_MORE_BALL_EFFECT:
                    pickingScript.s_bendAngleCoef = (100.0f + item.m_enchancementPercentage) / 100.0f;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    //Activate ball fire effect
                    m_ball.GetComponent<ballScript>().m_particlesActives = true;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_BULLET_TIME:
                    // Half speed also halves how fast m_timer advances, so the KICKED timeouts
                    // take twice as long in real time while it holds.
                    Time.timeScale = 0.5f;
                    playSound(m_bTimeAudio);
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_SCORE_X2:
                    // setCurrentCoins multiplies each offer by this, so 150 becomes 300.
                    m_scoreScale = 2;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_BULLEYE:
                    m_showBulleye = true;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_AIM_IMPROVED:
                    // resetItemsEffect does not restore this value; it lasts until
                    // applyEnchancements sets m_noiseCoef again.
                    strikerScript.m_noiseCoef = 0.5f;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL_AND_MORE_BALL_EFFECT:
                    Physics.gravity *= (100.0f + item.m_enchancementPercentage) / 100.0f;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    pickingScript.s_bendAngleCoef = (100.0f + item.m_enchancementPercentage) / 100.0f;
                    //Activate ball fire effect
                    m_ball.GetComponent<ballScript>().m_particlesActives = true;

                    strikerScript.m_noiseCoef = 0.5f;
                    break;
                case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL_MORE_BALL_EFFECT_AND_AIM_IMPROVED:
                    Physics.gravity *= (100.0f + item.m_enchancementPercentage) / 100.0f;
                    m_trajectory.material = m_fireTrajectoryMaterial;
                    pickingScript.s_bendAngleCoef = (100.0f + item.m_enchancementPercentage) / 100.0f;
                    //Activate ball fire effect
                    m_ball.GetComponent<ballScript>().m_particlesActives = true;

                    strikerScript.m_noiseCoef = 0.5f;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Runs once per state change, after m_timer is zeroed. Outcomes are scored from the player's
    /// side: a goal in keeper mode and a miss in striker mode each add a fail and break the success
    /// streak. The opposite outcomes add to m_score, bank m_currentPoints into m_points and extend
    /// the streak.
    /// </summary>
    private void onEnterState()
    {
        m_timer = 0.0f;
        switch (m_gameState)
        {
            case GAME_STATES.GAME_STATE_WAITING_FOR_KICK:
                if (m_gameType == GAMETYPES.STRIKER_GAMETYPE)
                {
                    // Only the striker role repositions here; the keeper role does so on entering
                    // POSITIONING_GOALKEEPER.
                    resetPositions(false);

                    if (m_resetStrikerCam)
                    {
                        m_strikerCam.GetComponent<cameraScript>().reset();

                        m_resetStrikerCam = false;
                    }
                }
                break;
            case GAME_STATES.GAME_STATE_KICKED:
                // Recording starts with the kick animation. GOAL stops it 2 s in from
                // onUpdateState, while FAIL stops it on entry.
                m_replayScript.startRecording();
                m_striker.animation.CrossFade("Take 001");
                break;
            case GAME_STATES.GAME_STATE_GOAL:
                if (m_gameType == GAMETYPES.GOALKEEPER_GAMETYPE)
                {
                    m_fails++;
                    m_succesCounts = 0;
                    m_redGoalTexture.activate(true);
                    playSound(m_redGoalAudio);
                }
                else
                {
                    m_score++;
                    m_greenGoalTexture.activate(true);
                    playSound(m_greenGoalAudio);
                    // The points label shows only when this attempt offered points.
                    if (m_currentPoints > 0)
                    {
                        m_pointsTextureLabel.activate(true);
                    }
                    m_points += m_currentPoints;
                    m_succesCounts++;
                }
                // Power-up effects end as soon as the outcome is known.
                resetItemsEffect();
                break;
            case GAME_STATES.GAME_STATE_FAIL:
                m_replayScript.stopRecording();
                if (m_gameType == GAMETYPES.STRIKER_GAMETYPE)
                {
                    // The fail camera follows the role: the front striker camera when striking,
                    // the front goal camera when keeping goal.
                    m_frontStrikerCam.active = true;
                    m_frontStrikerCam.GetComponent<frontStrikerCamScript>().reset();
                    m_frontGoalCam.active = false;
                    m_redFailTexture.activate(true);
                    playSound(m_redGoalAudio);
                }
                else
                {
                    m_frontStrikerCam.active = false;
                    m_frontGoalCam.active = true;
                    m_goalkeeperCam.GetComponent<goalkeeperCameraScript>().resetPos();
                    m_greenFailTexture.activate(true);
                    playSound(m_greenGoalAudio);
                }
                m_strikerCam.active = false;
                m_goalkeeperCam.active = false;
                m_glovesCam.active = false;

                if (m_gameType == GAMETYPES.STRIKER_GAMETYPE)
                {
                    m_fails++;
                    m_succesCounts = 0;
                }
                else
                {
                    // A miss while keeping goal is a save and counts as the player's success.
                    m_score++;
                    m_points += m_currentPoints;
                    if (m_currentPoints > 0)
                    {
                        m_pointsTextureLabel.activate(true);
                    }
                    m_succesCounts++;
                }
                resetItemsEffect();
                break;
            case GAME_STATES.GAME_STATE_BLAST:
                m_blast.play();
                break;
					
		// Gameplay and front cameras go off and the first replay camera comes on. onUpdateState
		// then steps through the other replay cameras, and the trail stays hidden meanwhile.
		case GAME_STATES.GAME_STATE_REPLAY:
			m_strikerCam.active = false;
            m_goalkeeperCam.active = false;
            m_glovesCam.active = false;

        m_frontGoalCam.active = false;
        m_frontStrikerCam.active = false;
			m_replayCam[0].active = true;
        m_replayCamIndex = 0;

        m_replayScript.play();
        m_trailGO.SetActiveRecursively(false);
			break;
	
                /*goalkeeper positioning state*/
            case GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER:
                // In the keeper role the ball and players are placed from the GKMode starting
                // points.
                resetPositions(true);
                break;
            case GAME_STATES.GAME_STATE_RESULTS:
                // Statistics are computed and saved once, on entering results, and then the static
                // results flag is raised.
                calculateStatistics();
                s_showresultsMenu = true;
                m_striker.animation.CrossFade("in_idle1");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The per-frame half of the state machine. It changes state only by calling setState, so every
    /// transition gets its exit and enter work.
    /// </summary>
    private void onUpdateState()
    {
        m_timer += Time.deltaTime;
        switch (m_gameState)
        {
            case GAME_STATES.GAME_STATE_WAITING_FOR_KICK:
                break;
            case GAME_STATES.GAME_STATE_KICKED:
			
		// After 1.8 s the ball is kicked if it has not been already. After that, once 6 s have
		// passed in this state, the attempt becomes a fail; until then, repulsive gloves act each
		// frame.
		if ((m_timer > KICK_TIME) && !m_ballScript.m_kicked)
        		{
                    m_ballScript.kickBall();
                }
                else if (m_timer > 6.0f)
                {
                    setState(GAME_STATES.GAME_STATE_FAIL);
                }
                else
                {
                    //Apply gloves enchancement if it exists
                    switch (m_gloveEnchancement)
                    {
                        case ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_REPULSIVE_GLOVES:
                            // The force is applied only when the ball is closer than 3 units and
                            // not exactly at the glove. It points away from the glove with
                            // strength value / distance, so a value of 30 at 2 units gives 15.
                            Vector3 repulsionForce = m_goalKeeper.GetComponent<goalKeeper>().m_glove.position - m_ball.transform.position;
                            float distToGloves = repulsionForce.magnitude;
                            repulsionForce = repulsionForce / distToGloves;
                            if (distToGloves != 0.0f && distToGloves < 3.0f)
                            {
                                m_ball.rigidbody.AddForce(-repulsionForce * m_gloveEnchancementValue / distToGloves);
                            }
                            break;
                        default:
                            break;
                    }
                }
                break;
            case GAME_STATES.GAME_STATE_GOAL:
                // The first 2 s are spent recording; then recording stops and the front cameras
                // take over. The timer is not reset, so the goal ends 8 s after entry, or on a tap
                // made after recording has stopped.
                if (!m_replayScript.isRecording())
                {
                    if (m_timer > GOAL_STATE_DURATION || Input.GetMouseButtonUp(0))
                    {
                        setState(GAME_STATES.GAME_STATE_BLAST);
                    }
                }
                else if (m_timer > 2.0f)
                {
                    m_replayScript.stopRecording();
                    if (m_gameType == GAMETYPES.STRIKER_GAMETYPE)
                    {
                        m_frontStrikerCam.active = true;
                        m_frontStrikerCam.GetComponent<frontStrikerCamScript>().reset();
                        m_frontGoalCam.active = false;

                    }
                    else
                    {
                        m_frontStrikerCam.active = false;
                        m_frontGoalCam.active = true;
                    }
                    m_strikerCam.active = false;
                    m_goalkeeperCam.active = false;
                    m_glovesCam.active = false;
                }
                break;
            case GAME_STATES.GAME_STATE_FAIL:
                // A fail ends after 6 s or on a tap; recording already stopped on entry.
                if (m_timer > 6.0f || Input.GetMouseButtonUp(0))
                {
                    setState(GAME_STATES.GAME_STATE_BLAST);
                }
                break;
            case GAME_STATES.GAME_STATE_BLAST:
                // The blast effect plays to its end before the replay begins.
                if (m_blast.finished())
                {
                    setState(GAME_STATES.GAME_STATE_REPLAY);
                }
                break;
            case GAME_STATES.GAME_STATE_REPLAY:
                // Each replay camera shows one full pass. With three cameras the replay plays
                // three times, on cameras 0, 1 and 2, and when the index reaches 3 stopReplay ends
                // the attempt.
                if(!m_replayScript.isPlaying())
                {
                    m_replayCamIndex++;
                    if (m_replayCamIndex < m_replayCam.Length)
                    {
                        m_replayCam[m_replayCamIndex - 1].active = false;
                        m_replayCam[m_replayCamIndex].active = true;
                        m_replayScript.play();
                    }
                    else
                    {
                        stopReplay();                    
                    }
                }
                break;
            case GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER:
                break;             
            case GAME_STATES.GAME_STATE_RESULTS:
                break;
        }
    }

    /// <summary>
    /// Closes an attempt after its replay. It counts the turn and clears the offered points, then
    /// ends the match as lost at three fails in the half, switches role after the fifth turn, and
    /// otherwise starts the next attempt in the setup state for the role. The setState call leaves
    /// REPLAY, whose exit handler restores the cameras for the game type that switchGametype may
    /// just have changed.
    /// </summary>
    public void stopReplay()
    {
        m_turns++;
        m_currentPoints = 0;
        if (m_fails >= 3)
        {
			m_unlock = false;
            setState(GAME_STATES.GAME_STATE_RESULTS);
        }
        else
        {
            if (m_turns >= 5)
            {
				switchGametype();
            }

            // switchGametype may already have gone to RESULTS, in which case no further state is
            // set.
            if (m_gameState != GAME_STATES.GAME_STATE_RESULTS)
            {
                if (m_gameType == GAMETYPES.GOALKEEPER_GAMETYPE)
                {
                    setState(GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER);
                }
                else
                {
                    setState(GAME_STATES.GAME_STATE_WAITING_FOR_KICK);
                }
            }
        }       
    }

    /// <summary>
    /// Static reset for a new level, callable without an instance; Start resets the same counters
    /// again.
    /// </summary>
    public static void setLevel(int l)
    {
        m_level = l;
        m_turns = 0;
        m_moves = 0;
        m_points = 0;
        m_currentPoints = 0;
        m_score = 0;
    }

    /// <summary>
    /// Reads the barrier size for the current attempt from the array for the given mode; the index
    /// must be within that array, e.g. level 4, turn 0 reads entry 20.
    /// </summary>
    private void calculateBarrierElements(bool goalKeeperMode)
    {
        int attemptId = 5 * m_level + m_turns;

        if (goalKeeperMode)
        {
            m_barrierComponents = m_barrierNumbersGKMode[attemptId];
        }
        else
        {
            m_barrierComponents = m_barrierNumbers[attemptId];
        }
    }

	/// <summary>
	/// Shows barrier players for m_barrierComponents: 0 shows none, 1 shows barrier1, 2 shows
	/// barriers 1 and 2, 3 shows barriers 0 to 2, and any other value shows all four. Shadows are
	/// switched off before their object is deactivated and on after it is activated.
	/// </summary>
	void activateBarrier()
	{
		switch( m_barrierComponents )
		{
			case 0:	//Only goalkeeper
				m_barrier0.GetComponent<PlaneShadows>().setActive(false);
				m_barrier1.GetComponent<PlaneShadows>().setActive(false);
				m_barrier2.GetComponent<PlaneShadows>().setActive(false);
				m_barrier3.GetComponent<PlaneShadows>().setActive(false);

				m_barrier0.SetActiveRecursively(false);
                m_barrier1.SetActiveRecursively(false);
                m_barrier2.SetActiveRecursively(false);
                m_barrier3.SetActiveRecursively(false);
            break;
		case 1:	//Left barrier
			m_barrier0.GetComponent<PlaneShadows>().setActive(false);
			m_barrier2.GetComponent<PlaneShadows>().setActive(false);
			m_barrier3.GetComponent<PlaneShadows>().setActive(false);

			m_barrier0.SetActiveRecursively(false);
            m_barrier1.SetActiveRecursively(true);
            m_barrier2.SetActiveRecursively(false);
            m_barrier3.SetActiveRecursively(false);

			m_barrier1.GetComponent<PlaneShadows>().setActive(true);
            break;
		case 2:	//Central barrier
			m_barrier0.GetComponent<PlaneShadows>().setActive(false);
			m_barrier3.GetComponent<PlaneShadows>().setActive(false);
            m_barrier0.SetActiveRecursively(false);
            m_barrier1.SetActiveRecursively(true);
            m_barrier2.SetActiveRecursively(true);
            m_barrier3.SetActiveRecursively(false);

			m_barrier1.GetComponent<PlaneShadows>().setActive(true);
			m_barrier2.GetComponent<PlaneShadows>().setActive(true);
            break;
		case 3:	//No goalkeeper
			m_barrier3.GetComponent<PlaneShadows>().setActive(false);
            m_barrier0.SetActiveRecursively(true);
            m_barrier1.SetActiveRecursively(true);
            m_barrier2.SetActiveRecursively(true);
            m_barrier3.SetActiveRecursively(false);

			m_barrier0.GetComponent<PlaneShadows>().setActive(true);
			m_barrier1.GetComponent<PlaneShadows>().setActive(true);
			m_barrier2.GetComponent<PlaneShadows>().setActive(true);
            break;
		default:
			m_barrier0.SetActiveRecursively(true);
            m_barrier1.SetActiveRecursively(true);
            m_barrier2.SetActiveRecursively(true);
            m_barrier3.SetActiveRecursively(true);

			m_barrier0.GetComponent<PlaneShadows>().setActive(true);
			m_barrier1.GetComponent<PlaneShadows>().setActive(true);
			m_barrier2.GetComponent<PlaneShadows>().setActive(true);
			m_barrier3.GetComponent<PlaneShadows>().setActive(true);
            break;
		}
	}

    /// <summary>
    /// Turns the match result into stars, unlocks and rewards, then saves. A lost match earns 0
    /// stars. A won one earns 3 for m_score 10, 2 for 7 to 9 and 1 otherwise, so 8 goals and saves
    /// give 2. Stars are stored for both outcomes.
    /// </summary>
    private void calculateStatistics()
    {
		m_unlocked = false;
			
        m_stars = 0;
			
		if (m_unlock)
        {    //Won
            m_stars = 1;

            if (m_score == 10)
            {
                m_stars = 3;
            }
            else if (m_score > 6)
            {
                m_stars = 2;
            }
        }

        m_inventory.m_levels[m_level].setStars(m_stars);
		
		if (m_unlock)
        {    //Won
			int levelToUnlock = m_level + 1;
			// Winning the last level unlocks nothing and leaves m_unlocked false.
			if (levelToUnlock < m_inventory.m_levels.Count)
			{
                m_inventory.m_levels[levelToUnlock].setLock(false);

                m_unlocked = true;
			}
		}

        // The level decides whether m_points beats its best, and m_bestScore reads back the stored
        // result.
        m_inventory.m_levels[m_level].setBestScore(m_points);
        m_bestScore = m_inventory.m_levels[m_level].m_bestScore;

        #region SUBMIT_SCORES

        //Add money
        m_inventory.m_money += m_points/100;

        // Just above, money rises by whole hundreds of points, so 250 points give 2. The
        // accumulated totals are instance fields starting at 0, and their sum goes to the total
        // leaderboard.
        if (playMenuScript.s_isObvetraSelected)
        {
            m_casillasAcummulatedPoints += m_points;
        }
        else
        {
            m_iniestaAcummulatedPoints += m_points;
        }
        OpenFeint.SubmitHighScore(m_casillasAcummulatedPoints + m_iniestaAcummulatedPoints, "", OF_ID_TOTAL, true);
        #endregion

        // Stars, unlocks, best score and money are saved together.
        m_inventory.saveToXML();
    }

    /// <summary>
    /// Cleans up the state being left, before m_gameState changes.
    /// </summary>
    private void onExitState()
    {
        switch (m_gameState)
        {
            case GAME_STATES.GAME_STATE_WAITING_FOR_KICK:
                // Leaving the wait clears the kicked flag, so the KICKED state's 1.8 s check
                // starts with an unkicked ball.
                m_ballScript.m_kicked = false;
                break;
            case GAME_STATES.GAME_STATE_KICKED:
                break;
            case GAME_STATES.GAME_STATE_GOAL:
                // Leaving a goal restores the gameplay camera for the role, so BLAST runs with it.
                // Leaving a fail does nothing, so after a fail BLAST keeps the front camera.
                m_frontStrikerCam.active = false;
                m_frontGoalCam.active = false;
                if (m_gameType == GAMETYPES.STRIKER_GAMETYPE)
                {
                    m_strikerCam.active = true;
                    m_goalkeeperCam.active = false;
                    m_glovesCam.active = false;
                }
                else
                {
                    m_strikerCam.active = false;
                    if (m_pickingScript.m_glovesGoalkeeperMode)
                    {
                        m_goalkeeperCam.active = false;
                        m_glovesCam.active = true;
                    }
                    else
                    {
                        m_goalkeeperCam.active = true;
                        m_goalkeeperCam.GetComponent<goalkeeperCameraScript>().resetPos();
                        m_glovesCam.active = false;
                    }
                }

                break;
            case GAME_STATES.GAME_STATE_FAIL:


                break;
            case GAME_STATES.GAME_STATE_BLAST:

                break;
			case GAME_STATES.GAME_STATE_REPLAY:
            // Leaving the replay stops it, turns off every replay camera, restores the role's
            // gameplay camera, shows the trail again and shows the ad again in the free version.
            m_replayScript.stop();
            for (int i = 0; i < m_replayCam.Length; i++)
            {
                m_replayCam[i].active = false;
            }
            m_replayCamIndex = 0;
            m_frontStrikerCam.active = false;
            m_frontGoalCam.active = false;

            
            if (m_gameType == GAMETYPES.STRIKER_GAMETYPE)
                {
                    m_strikerCam.active = true;
                    m_goalkeeperCam.active = false;
                    m_glovesCam.active = false;
                }
                else
                {
                    m_strikerCam.active = false;
                    if (m_pickingScript.m_glovesGoalkeeperMode)
                    {
                        m_goalkeeperCam.active = false;
                        m_glovesCam.active = true;
                    }
                    else
                    {
                        m_goalkeeperCam.active = true;
                        m_glovesCam.active = false;
                    }
                }
                m_trailGO.SetActiveRecursively(true);

                if (!m_inventory.m_fullApp)
                {
                    AdManager.positionAdAt(false);
                    AdManager.showAd();
                }

                break;
			
		case GAME_STATES.GAME_STATE_RESULTS:
				break;
            case GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER:
                break;
        }
    }

    public bool replay()
    {
        // True while the replay is playing.
        return m_replayScript.isPlaying();
    }

    public GAMETYPES getGameType()
    {
        return m_gameType;
    }
		
    public int getStrikerFails()
    {
        // Counts fails of either role in the current half, since switchGametype zeroes it.
        return m_fails;
    }

    public GameObject getGoalKeeper()
    {
        return m_goalKeeper;
    }

    public GameObject getStriker()
    {
        return m_striker;
    }

    /// <summary>
    /// Keeps the highest scaled offer for the attempt. With m_scoreScale 2, an offer of 150 sets
    /// 300 and returns true; a later offer of 100, scaled to 200, leaves 300 and returns false.
    /// </summary>
    public static bool setCurrentCoins(int score)
    {
        int scoreToSet = score * m_scoreScale;
        if (m_currentPoints < scoreToSet)
        {
            m_currentPoints = scoreToSet;
            return true;
        }
        return false;
    }

    public static int getCurrentPoints()
    {
        return m_currentPoints;
    }

    public static int getPoints()
    {
        return m_points;
    }

    //App quit. If there were game objects to store they should be stored here
    private void OnApplicationQuit()
    {
        Application.Quit();
    }

    //Sounds
    public void playSound(AudioClip clip)
    {
        // Effects play only while sound is on; music has its own flag.
        if (s_soundActive)
        {
            m_audio.PlayOneShot(clip);
        }
    }

    //Pause
    private static bool s_inPause = false;

    /// <summary>
    /// Toggles pause; on resuming with sound on, the background audio is restarted.
    /// </summary>
    public void switchPause()
    {
        setPause(!s_inPause);
        if (!s_inPause)
        {
            if(s_soundActive)
            {
                m_bkgAudio.Play();
            }
        }
    }

    /// <summary>
    /// Pausing freezes time and all listener audio. Resuming sets timeScale to 1.0, which also ends
    /// any bullet time from useItems.
    /// </summary>
    public static void setPause(bool b)
    {
        s_inPause = b;
        AudioListener.pause = b;
        if (s_inPause)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    public static bool isInPause()
    {
        return s_inPause;
    }
    //Sounds
    public static void switchSound()
    {
        setSound(!s_soundActive);
    }
    public static void switchMusic()
    {
        setMusic(!s_musicActive);
    }

    public static bool isSoundActive()
    {
        return s_soundActive;
    }
    public static bool isMusicActive()
    {
        return s_musicActive;
    }

    /// <summary>
    /// Turning sound off stops both static sources if they exist, while turning it on restarts only
    /// the background source. The checks use Unity's object test, so unassigned or destroyed
    /// sources are skipped.
    /// </summary>
    public static void setSound(bool active)
    {
        s_soundActive = active;
        if (!active)
        {
            if (s_bkgAudioStatic)
            {
                s_bkgAudioStatic.Stop();
            }

            if (s_audioStatic)
            {
                s_audioStatic.Stop();
            }
        }
        else
        {
            if (s_bkgAudioStatic)
            {
                s_bkgAudioStatic.Play();
            }
        }
    }
    public static void setMusic(bool active)
    {
        // Music plays from MusicScript's static source, separate from this scene's audio.
        s_musicActive = active;
        if (!active)
        {
            MusicScript.m_musicAudio.Stop();
        }
        else
        {
            MusicScript.m_musicAudio.Play();
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Losing focus pauses the game, and regaining it resumes through setPause.
        setPause(pause);
    }
}
