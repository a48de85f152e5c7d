/*
 * Builds the match scene from code: the ground, the goal's colliders, the ball, the GameState
 * object with its scripts, two keepers and two strikers, the wall, labels, effects and cameras.
 * Obj, Box and Cam are small helpers, and Footballer is the shared base that Keeper and Striker
 * extend. Objects are created first and wired together afterwards, ending with the gameState and
 * pickingScript fields. Starting spots and wall sizes come from StartingPoint and WallSize, one
 * entry per attempt.
 */
using UnityEngine;

/// <summary>
/// The inGame scene. The goal line is z = 0 with the mouth from x -2.5 to 2.5 and up to y 1.7; the pitch lies toward
/// +z. Layers as the scripts' ray masks expect: 2 ignore raycast (posts, net, the goal volume, bull's-eyes), 8 the ball
/// and its shoot trigger, 9 the keepers, 10 the wall; the thin goal mouth stays on layer 0 so aiming rays meet it.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Host.Show uses these to print where the goal mouth's corners fall on screen.
	/// </summary>
	public const float GoalHalfWidth = 2.5f, GoalHeight = 1.7f;

	/// <summary>
	/// The position is set after parenting, so it is local to the parent when there is one and a
	/// world position otherwise. For example, strikerNode at (-0.4, -0.12, -0.8) under the ball
	/// sits behind and beside it at ground height (0.12 - 0.12 = 0).
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// The layer is set on the whole GameObject, so every collider on it shares that layer.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, int layer, bool trigger, float bounciness)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		box.material.bounciness = bounciness;
		go.layer = layer;
		return box;
	}

	/// <summary>
	/// Every camera gets the MainCamera tag, so Camera.main (used by Host.Show) finds whichever of
	/// them is active.
	/// </summary>
	static Camera Cam(string name, Vector3 position, Vector3 lookAt, bool active)
	{
		GameObject go = Obj(name, null, position);
		go.transform.LookAt(lookAt);
		go.tag = "MainCamera";
		go.active = active;
		return go.AddComponent<Camera>();
	}

	/// <summary>Where the ball starts for attempt 5*level+turn: five spots across the pitch, farther on later levels.</summary>
	public static Vector3 StartingPoint(int attempt, bool keeperMode)
	{
		// For attempt 7: level 1, turn 2, side 0 in both modes, z = 14. For attempt 3, the
		// striker's spot is x 1.5 and the keeper's is -1.5; keeper mode mirrors the row. level % 6
		// keeps the distance between 13 and 18, so level 6 is back at 13.
		int level = attempt / 5, turn = attempt % 5;
		float side = keeperMode ? 1.5f * (2 - turn) : 1.5f * (turn - 2);
		return new Vector3(side, 0.12f, 13.0f + level % 6);
	}

	/// <summary>The wall's size for an attempt: none on the first shot of a level, then one to four players.</summary>
	static int WallSize(int attempt) { return attempt % 5 == 0 ? 0 : (attempt + attempt / 5) % 4 + 1; }

	static void InGame()
	{
		// Half of GoalHeight, the middle of the mouth; lookAt, the blast and several cameras aim
		// here.
		Vector3 goalCenter = new Vector3(0, 0.85f, 0);
		// A box 1 high centred at y -0.5 puts the ground's top at y 0. Its 60 depth around z 10
		// spans z -20 to 40, covering the goal and every spot (z 13 to 18).
		Box(Obj("ground", null, Vector3.zero), new Vector3(0, -0.5f, 10), new Vector3(60, 1, 60), 0, false, 0.4f);

		// The goal: its trigger volume behind the line, posts, bar and net around it.
		GameObject net = Obj("net", null, Vector3.zero);
		net.AddComponent<MeshRenderer>();
		// The post's inner face is at 2.56 - 0.06 = 2.50, exactly the mouth's edge. The crossbar's
		// underside is at 1.76 - 0.06 = 1.70, which is GoalHeight.
		Box(Obj("postLeft", null, new Vector3(-2.56f, 0.85f, 0)), Vector3.zero, new Vector3(0.12f, 1.82f, 0.12f), 2, false, 0.6f);
		Box(Obj("postRight", null, new Vector3(2.56f, 0.85f, 0)), Vector3.zero, new Vector3(0.12f, 1.82f, 0.12f), 2, false, 0.6f);
		Box(Obj("crossbar", null, new Vector3(0, 1.76f, 0)), Vector3.zero, new Vector3(5.24f, 0.12f, 0.12f), 2, false, 0.6f);
		// Net boxes have zero bounciness so the ball stops there. The back sits at z -2.1, just
		// behind the goal volume's back face at z -2.0.
		Box(Obj("netBack", net.transform, new Vector3(0, 0.85f, -2.1f)), Vector3.zero, new Vector3(5.4f, 1.9f, 0.1f), 2, false, 0);
		Box(Obj("netLeft", net.transform, new Vector3(-2.65f, 0.85f, -1.05f)), Vector3.zero, new Vector3(0.1f, 1.9f, 2.2f), 2, false, 0);
		Box(Obj("netRight", net.transform, new Vector3(2.65f, 0.85f, -1.05f)), Vector3.zero, new Vector3(0.1f, 1.9f, 2.2f), 2, false, 0);
		Box(Obj("netTop", net.transform, new Vector3(0, 1.85f, -1.05f)), Vector3.zero, new Vector3(5.4f, 0.1f, 2.2f), 2, false, 0);
		GameObject goal = Obj("goal", null, Vector3.zero);
		// Centred at z -1 and 2 deep, the goal volume spans z -2 to 0, entirely behind the line.
		Box(goal, new Vector3(0, GoalHeight / 2, -1.0f), new Vector3(2 * GoalHalfWidth, GoalHeight, 2.0f), 2, true, 0);
		// The mouth that aiming rays meet, from the pitch and from behind the goal alike.
		BoxCollider goalTrigger = Box(Obj("goalMouth", null, Vector3.zero), new Vector3(0, GoalHeight / 2, 0), new Vector3(2 * GoalHalfWidth, GoalHeight, 0.05f), 0, true, 0);
		GameObject lookAt = Obj("lookAt", null, goalCenter);

		// The ball, its shoot trigger and the spot the striker runs up from.
		GameObject ball = Obj("ball", null, StartingPoint(0, false));
		ball.layer = 8;
		SphereCollider ballCollider = ball.AddComponent<SphereCollider>();
		ballCollider.radius = 0.12f;
		ballCollider.material.bounciness = 0.5f;
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<MeshRenderer>();
		ball.AddComponent<ParticleSystem>();
		TrailRenderer trajectory = ball.AddComponent<TrailRenderer>();
		// Off at start; gameState gets it as m_trajectory.
		trajectory.enabled = false;
		GameObject shoot = Obj("shootTrigger", ball.transform, Vector3.zero);
		SphereCollider shootTrigger = shoot.AddComponent<SphereCollider>();
		// Much wider than the ball (0.7 against 0.12). It goes to pickingScript as m_shootTrigger.
		shootTrigger.radius = 0.7f;
		shootTrigger.isTrigger = true;
		shoot.layer = 8;
		GameObject strikerNode = Obj("strikerNode", ball.transform, new Vector3(-0.4f, -0.12f, -0.8f));
		ballBlurred blur = ball.AddComponent<ballBlurred>();
		// The ghosts are not parented to the ball; they only start at its position.
		blur.m_balls = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			blur.m_balls[i] = Obj("ballGhost" + i, null, ball.transform.position);
			blur.m_balls[i].AddComponent<MeshRenderer>();
		}

		// The game state, with the ball's starting points as children. The ball comes first, so its script starts
		// (and keeps the ball's bounciness) before the game state applies the gear to it.
		GameObject state = new GameObject("GameState");
		// 90 attempts: 18 levels of 5 turns. Each attempt gets one child for the striker's spot
		// and one for the keeper's mirrored spot.
		for (int i = 0; i < 90; i++)
		{
			Obj("startingPoint" + i, state.transform, StartingPoint(i, false));
			Obj("startingPointGKMode" + i, state.transform, StartingPoint(i, true));
		}
		gameState gs = Add<gameState>(state);
		pickingScript picking = Add<pickingScript>(state);
		replayScript replay = Add<replayScript>(state);
		Add<pauseMenu>(state).m_gameState = gs;
		Add<ResultsMenu>(state).m_gameState = gs;

		ballScript ballScript = Add<ballScript>(ball);
		ballScript.m_gameState = gs;

		// Keepers, strikers and the wall.
		GameObject iker = Keeper("Iker", gs, clothesScript.PLAYER_TYPE.PLAYER_TYPE_IKER);
		GameObject keeperUnknown = Keeper("goalKeeperUnknown", gs, clothesScript.PLAYER_TYPE.PLAYER_TYPE_GOALKEEPER);
		GameObject iniesta = Striker("Iniesta", gs, clothesScript.PLAYER_TYPE.PLAYER_TYPE_INIESTA);
		// Iniesta is the player's striker, and strikerUnknown is left to the computer's shot logic
		// in striker.Update.
		iniesta.GetComponent<striker>().m_controlled = true;
		GameObject strikerUnknown = Striker("strikerUnknown", gs, clothesScript.PLAYER_TYPE.PLAYER_TYPE_STRIKER);

		// Each man sits at local y 0.15, world 0.6, and his 1.2-high box spans y 0 to 1.2. Across
		// the wall they stand at x -0.75, -0.25, 0.25 and 0.75.
		GameObject wall = Obj("barrier", null, new Vector3(0, 0.45f, 9));
		// Index i here matches barrier.m_id, so replay entries and men line up.
		replay.m_barrier = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject man = Footballer("barrier" + i, wall.transform, new Vector3(-0.75f + 0.5f * i, 0.15f, 0), gs, clothesScript.PLAYER_TYPE.PLAYER_TYPE_BARRIER);
			Box(man, Vector3.zero, new Vector3(0.45f, 1.2f, 0.3f), 10, false, 0.3f);
			barrier b = Add<barrier>(man);
			b.m_ball = ball;
			b.m_id = i;
			b.m_replayScript = replay;
			b.m_gameState = gs;
			replay.m_barrier[i] = man;
		}

		// Labels, effects and the trail that shows the aim.
		GameObject trail = Obj("trail", null, ball.transform.position);
		trail.AddComponent<LineRenderer>();
		TimedTrailRenderer trailRenderer = Add<TimedTrailRenderer>(trail);
		trailRenderer.m_elements = 12;
		GameObject x2 = Obj("x2Label", null, new Vector3(0, 2.6f, 0));
		x2.AddComponent<MeshRenderer>();
		GameObject points = Obj("pointsLabel", null, new Vector3(0, 2.2f, 0));
		points.AddComponent<MeshRenderer>();
		points.AddComponent<TextMesh>();
		Add<PulseGOScript>(points);
		PointsLabelScript pointsLabel = Add<PointsLabelScript>(points);
		pointsLabel.m_gameState = gs;
		pointsLabel.m_x2Label = x2;
		GameObject halo = Obj("halo", null, ball.transform.position);
		halo.AddComponent<MeshRenderer>();
		Add<halo>(halo);

		GameObject zeppelin = Obj("zeppelin", null, new Vector3(0, 25, 30));
		Add<rotationScript>(zeppelin);
		GameObject screen = Obj("scoreboard", null, new Vector3(0, 8, -12));
		screen.AddComponent<MeshRenderer>();
		animatedTextures frames = Add<animatedTextures>(screen);
		frames.m_textureNames = "animated_texture_";
		frames.m_size = 4;
		GameObject board = Obj("adBoard", null, new Vector3(0, 0.5f, -4));
		board.AddComponent<MeshRenderer>();
		Add<MultiLanguageLabels>(board);
		GameObject line = Obj("splineLine", null, Vector3.zero);
		line.AddComponent<LineRenderer>();
		// A U around the goal end. CRSpline.Interp(0.5) falls in the middle segment at s = 0.5. It
		// gives (0, 0.1, -12.75), bulging beyond the corner points at z -8 because the outer
		// points pull the curve.
		Add<CRSpline>(line).m_points = new Vector3[] { new Vector3(-20, 0.1f, 30), new Vector3(-20, 0.1f, -8), new Vector3(20, 0.1f, -8), new Vector3(20, 0.1f, 30) };
		Add<SplineLineRenderer>(line);
		GameObject hint = Obj("tapHint", null, Vector3.zero);
		hint.AddComponent<GUITexture>();
		Add<pulseScript>(hint);
		Add<handScript>(Obj("hand", null, Vector3.zero)).gameObject.AddComponent<Animation>();

		for (int i = 0; i < 4; i++)
		{
			// Eyes 0 and 1 are the top corners (y 1.35) and 2 and 3 the bottom ones (y 0.35), at x
			// ±2.1, just behind the line. The top eye's 0.4 radius reaches x -2.5 and y 1.75.
			bullEyeScript eye = Add<bullEyeScript>(Obj("bullEye" + i, null, new Vector3(i % 2 == 0 ? -2.1f : 2.1f, i < 2 ? 1.35f : 0.35f, -0.25f)));
			SphereCollider target = eye.gameObject.AddComponent<SphereCollider>();
			target.radius = 0.4f;
			target.isTrigger = true;
			eye.gameObject.layer = 2;
			eye.m_ball = ball;
			eye.m_gameState = gs;
			// Top corners score 500 and bottom ones 300.
			eye.m_score = i < 2 ? 500 : 300;
			eye.m_pointsTextureLabel = points;
		}

		GoalLabelScript[] labels = new GoalLabelScript[4];
		// The order matches the gs fields set below: 0 redGoal, 1 greenGoal, 2 redFail, 3
		// greenFail.
		string[] labelNames = { "redGoal", "greenGoal", "redFail", "greenFail" };
		for (int i = 0; i < 4; i++)
		{
			GameObject label = Obj(labelNames[i], null, new Vector3(0, 3, 0));
			label.AddComponent<MeshRenderer>();
			labels[i] = Add<GoalLabelScript>(label);
		}
		GameObject blast = Obj("blast", null, goalCenter);
		blast.AddComponent<ParticleSystem>();
		GameObject effect = Obj("powerUpEffect", null, Vector3.zero);
		effect.AddComponent<ParticleSystem>();

		// Gloves mode: the gloves follow the pointer over a plane just behind the goal line, nearer the gloves camera
		// than the goal mouth.
		GameObject gloves = Obj("gloves", null, new Vector3(0, 1, -0.1f));
		Box(gloves, Vector3.zero, new Vector3(0.6f, 0.4f, 0.2f), 9, false, 0.2f);
		Add<glovesScript>(gloves);
		gloves.active = false;
		GameObject glovesArea = Obj("glovesArea", null, Vector3.zero);
		BoxCollider glovesTrigger = Box(glovesArea, new Vector3(0, 1, -0.1f), new Vector3(6, 2.4f, 0.02f), 0, true, 0);
		// Like the gloves, the gloves trigger starts off.
		glovesTrigger.enabled = false;

		// Cameras: the striker's behind the ball, the keeper's behind the goal looking out, the front and replay ones.
		Camera keeperCam = Cam("goalkeeperCam", new Vector3(0, 1.8f, -3.2f), new Vector3(0, 0.8f, 12), false);
		// With no points set, CRSpline.Interp returns the camera's own position.
		keeperCam.gameObject.AddComponent<CRSpline>();
		goalkeeperCameraScript keeperCamScript = Add<goalkeeperCameraScript>(keeperCam.gameObject);
		keeperCamScript.m_lookAtTarget = lookAt.transform;
		keeperCamScript.m_zeppelin = zeppelin.transform;
		keeperCamScript.m_ball = ball.transform;
		keeperCamScript.m_gameState = gs;
		// The second node is the camera's starting spot.
		keeperCamScript.m_nodes = new Transform[] { Obj("keeperNode0", null, new Vector3(8, 6, 10)).transform, Obj("keeperNode1", null, new Vector3(0, 1.8f, -3.2f)).transform };
		keeperCamScript.m_stadiumNodes = new Transform[] { Obj("keeperStadiumNode0", null, new Vector3(-25, 15, 30)).transform, Obj("keeperStadiumNode1", null, new Vector3(25, 15, 30)).transform };

		Camera strikerCam = Cam("strikerCam", new Vector3(0, 1.6f, 19), goalCenter, true);
		strikerCam.gameObject.AddComponent<CRSpline>();
		cameraScript strikerCamScript = Add<cameraScript>(strikerCam.gameObject);
		strikerCamScript.m_zeppelin = zeppelin.transform;
		strikerCamScript.m_resetPos = ball.transform;
		strikerCamScript.m_lookAtPos = lookAt.transform;
		strikerCamScript.m_dist = 4;
		strikerCamScript.m_height = 1.5f;
		strikerCamScript.m_ball = ball;
		strikerCamScript.m_gameState = gs;
		strikerCamScript.m_nodes = new Transform[] { Obj("strikerNode0", null, new Vector3(-8, 6, 8)).transform, Obj("strikerNode1", null, new Vector3(0, 2, 19)).transform };
		strikerCamScript.m_stadiumNodes = new Transform[] { Obj("strikerStadiumNode0", null, new Vector3(30, 15, 40)).transform, Obj("strikerStadiumNode1", null, new Vector3(-30, 15, 40)).transform };

		Camera glovesCam = Cam("glovesCam", new Vector3(0, 1.2f, -2.5f), new Vector3(0, 1, 10), false);
		Camera frontGoalCam = Cam("frontGoalCam", new Vector3(0, 2, 7), goalCenter, false);
		frontGoalCamScript frontGoal = Add<frontGoalCamScript>(frontGoalCam.gameObject);
		frontGoal.m_lookAt = lookAt.transform;
		frontGoal.m_dist = 6;
		frontGoal.m_height = 2;
		Camera frontStrikerCam = Cam("frontStrikerCam", new Vector3(0, 2, 10), goalCenter, false);
		// All four share keeperCamScript as m_scriptCam. frontGoalCam and the replay cameras get
		// no HUD.
		foreach (Camera c in new Camera[] { strikerCam, keeperCam, glovesCam, frontStrikerCam })
		{
			HUD hud = Add<HUD>(c.gameObject);
			hud.m_gameState = gs;
			hud.m_scriptCam = keeperCamScript;
			hud.m_lifes = Frames("m_lifes", 4);
		}
		frontStrikerCamScript frontStriker = Add<frontStrikerCamScript>(frontStrikerCam.gameObject);
		frontStriker.m_dist = 2;
		frontStriker.m_height = 1;
		frontStriker.m_finalDist = 4;
		frontStriker.m_finalHeight = 1.5f;
		Camera replayCam0 = Cam("replayCam0", new Vector3(6, 2.5f, 6), goalCenter, false);
		Camera replayCam1 = Cam("replayCam1", new Vector3(-3, 1.2f, -2.5f), new Vector3(0, 0.5f, 10), false);

		// The inspector values of the game state and the picking.
		gs.m_ball = ball;
		gs.m_halo = halo;
		gs.m_trajectory = trajectory;
		gs.m_strikerUnkown = strikerUnknown;
		gs.m_goalKeeperUnkown = keeperUnknown;
		gs.m_Iker = iker;
		gs.m_Iniesta = iniesta;
		gs.m_strikerNode = strikerNode.transform;
		gs.m_redGoalTexture = labels[0];
		gs.m_greenGoalTexture = labels[1];
		gs.m_redFailTexture = labels[2];
		gs.m_greenFailTexture = labels[3];
		gs.m_barrier = wall;
		gs.m_lookAtPos = lookAt.transform;
		gs.m_strikerCam = strikerCam.gameObject;
		gs.m_goalkeeperCam = keeperCam.gameObject;
		gs.m_glovesCam = glovesCam.gameObject;
		gs.m_frontGoalCam = frontGoalCam.gameObject;
		gs.m_frontStrikerCam = frontStrikerCam.gameObject;
		gs.m_replayCam = new GameObject[] { replayCam0.gameObject, replayCam1.gameObject };
		gs.m_net = net;
		// Each BlastScript plays the ParticleSystem added to its object above.
		gs.m_blast = Add<BlastScript>(blast);
		gs.m_effectTest = Add<BlastScript>(effect);
		gs.m_trail = trailRenderer;
		gs.m_trailGO = trail;
		gs.m_pointsTextureLabel = pointsLabel;
		gs.m_barrierNumbers = new int[90];
		gs.m_barrierNumbersGKMode = new int[90];
		// Three, from the targets Striker sets below.
		int tutorialShots = strikerUnknown.GetComponent<striker>().m_tutorialTargets.Length;
		for (int i = 0; i < 90; i++)
		{
			// For i = 6, the striker mode gets (6 + 1) % 4 + 1 = 4 men and keeper mode gets
			// WallSize(8) = 2. The shift by two means i = 5 gets WallSize(7) = 1 in keeper mode,
			// while the striker mode has none.
			gs.m_barrierNumbers[i] = WallSize(i);
			// The computer's tutorial shots are low: no wall stands in front of them.
			gs.m_barrierNumbersGKMode[i] = i < tutorialShots ? 0 : WallSize(i + 2);
		}

		picking.m_ball = ball;
		picking.m_shootTrigger = shootTrigger;
		// This is the thin mouth, not the goal volume. striker.randomGoalPoint draws from these
		// bounds, so with its 0.1 margin random shots fall within x -2.0 to 2.0 and y 0.17 to
		// 1.53.
		picking.m_goalTrigger = goalTrigger;
		picking.m_glovesTrigger = glovesTrigger;
		picking.m_goalkeeperGloves = gloves;
		picking.m_trail = trailRenderer;

		goalTrigger goalScript = Add<goalTrigger>(goal);
		// This is the GameState object itself, not the gameState component.
		goalScript.m_gameState = state;
		goalScript.m_ball = ball;
	}

	/// <summary>A player's model: its animations, its planar shadow and its kit.</summary>
	static GameObject Footballer(string name, Transform parent, Vector3 position, gameState gs, clothesScript.PLAYER_TYPE type)
	{
		GameObject go = Obj(name, parent, position);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Animation>();
		// The shadow is a child at the model's feet; PlaneShadows switches it.
		Add<PlaneShadows>(go).m_shadow = Obj("shadow", go.transform, Vector3.zero);
		clothesScript clothes = Add<clothesScript>(go);
		clothes.m_playerType = type;
		clothes.m_gameState = gs;
		return go;
	}

	static GameObject Keeper(string name, gameState gs, clothesScript.PLAYER_TYPE type)
	{
		// The keeper starts 0.4 in front of the line. His layer-9 box spans y 0 to 1.4, so its
		// centre is at y 0.7.
		GameObject go = Footballer(name, null, new Vector3(0, 0, 0.4f), gs, type);
		Box(go, new Vector3(0, 0.7f, 0), new Vector3(0.6f, 1.4f, 0.3f), 9, false, 0.3f);
		goalKeeper keeper = Add<goalKeeper>(go);
		keeper.m_gameState = gs;
		keeper.m_glove = Obj("glove", go.transform, new Vector3(0.35f, 1.3f, 0)).transform;
		// For the high-left target (-1.5, 1.2, 0), testJump drops the z offset, leaving (-1.5,
		// 0.5). That is about 1.58 long, so it is scaled to 1.5, ending near (-1.42, 0.47).
		keeper.m_reach = 1.5f;
		return go;
	}

	static GameObject Striker(string name, gameState gs, clothesScript.PLAYER_TYPE type)
	{
		GameObject go = Footballer(name, null, new Vector3(0, 0, 15), gs, type);
		striker s = Add<striker>(go);
		s.m_gameState = gs;
		// Used through getCameraTarget, which falls back to the striker's own transform when
		// unset.
		s.m_cameraTarget = Obj("chest", go.transform, new Vector3(0, 1.2f, 0)).transform;
		// The first shots a keeper faces stay within a dive of the middle: low left, low right, high left.
		s.m_tutorialTargets = new Vector3[] { new Vector3(-1.5f, 0.4f, 0), new Vector3(1.5f, 0.4f, 0), new Vector3(-1.5f, 1.2f, 0) };
		return go;
	}
}
