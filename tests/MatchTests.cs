/*
 * Plays the match as a player would: Kick shoots, Host.Click presses the HUD, and Host.Wait or
 * RunUntil lets time pass. The tests follow a shot from kick to goal or fail, through blast and
 * replay, to the next turn. They count misses up to the results and turns up to the keeper phase.
 * They also check that power-ups and selected gear change the score, bend, gravity, bounce and
 * aim. The state lives in the static gameState, the inventory and m_game, so each assertion reads
 * what the steps before it left.
 */
using UnityEngine;
using Xunit;

/// <summary>The striker phase, power-ups, gear and the in-game effects, in the Player's inGame scene.</summary>
public class MatchTests : MatchFixture
{
	[Fact]
	public void AGoalInTheBullsEyeScoresCoinsThenBlastReplayAndTheNextTurn()
	{
		StartMatch(false);
		// The kick moves to the kicked state at once and starts the striker's animation clip named
		// Take 001.
		Kick(TopRightCorner);
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_KICKED, m_game.getState());
		Assert.Equal("Take 001", m_game.getStriker().animation.playing);

		Assert.True(RunUntil(gameState.GAME_STATES.GAME_STATE_GOAL, 6));
		Assert.Equal(1, gameState.m_score);
		// With no power-up on, the bull's-eye goal is expected to pay 500 points.
		Assert.Equal(500, gameState.getPoints());
		Assert.True(m_game.m_greenGoalTexture.renderer.enabled);

		// The test waits for recording to stop before clicking. The first click moves to blast,
		// and blast reaches replay without further input.
		RunUntil(() => !m_game.GetComponent<replayScript>().isRecording(), 3);
		Host.Click(100, 100);
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_BLAST, m_game.getState());
		Assert.True(RunUntil(gameState.GAME_STATES.GAME_STATE_REPLAY, 3));
		Assert.True(m_game.m_replayCam[0].active);
		// A click during replay ends it and starts the next turn. The turn counter goes to 1, and
		// the time scale must be back to 1 for the next kick.
		Host.Click(100, 100);
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_WAITING_FOR_KICK, m_game.getState());
		Assert.Equal(1, gameState.m_turns);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheComputerKeeperSavesAShotAtHimAndThreeMissesLoseTheMatch()
	{
		StartMatch(false);
		// Each miss must raise the fail count by one and make the keeper play an animation whose
		// name starts with ik_. After the third miss the match goes to results.
		for (int miss = 1; miss <= 3; miss++)
		{
			Kick(AtTheKeeper);
			Assert.True(RunUntil(gameState.GAME_STATES.GAME_STATE_FAIL, 8));
			Assert.Equal(miss, m_game.getStrikerFails());
			Assert.Contains(m_game.getGoalKeeper().animation.played, a => a.StartsWith("ik_"));
			SkipToNextAttempt();
		}
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_RESULTS, m_game.getState());
		// A lost match gives no stars and keeps the second level, at index 1, locked.
		Assert.Equal(0, m_game.m_stars);
		Assert.True(Inventory.m_levels[1].m_locked);
	}

	[Fact]
	public void FiveTurnsSwitchToTheKeeperPhase()
	{
		StartMatch(false);
		// An attempt counts as a turn whether it ends in a goal or a fail. The game type is
		// checked before each kick, so the switch must come only after the fifth.
		for (int turn = 0; turn < 5; turn++)
		{
			Assert.Equal(gameState.GAMETYPES.STRIKER_GAMETYPE, m_game.getGameType());
			Kick(TopRightCorner);
			Assert.True(RunUntil(() => m_game.getState() == gameState.GAME_STATES.GAME_STATE_GOAL || m_game.getState() == gameState.GAME_STATES.GAME_STATE_FAIL, 8));
			SkipToNextAttempt();
		}
		// After the switch the player controls the keeper, in the positioning state, with the
		// keeper camera on.
		Assert.Equal(gameState.GAMETYPES.GOALKEEPER_GAMETYPE, m_game.getGameType());
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER, m_game.getState());
		Assert.True(m_game.getGoalKeeper().GetComponent<goalKeeper>().m_controlled);
		Assert.True(m_game.m_goalkeeperCam.active);
	}

	[Fact]
	public void APowerUpPickedInTheHudIsUsedUpByTheNextKick()
	{
		StartMatch(false);
		// The count is read before the HUD click, so the kick can be shown to use up exactly one
		// drink.
		Item drink = Inventory.getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_ENERGY_DRINK);
		int count = drink.m_instances;
		Host.Click(904, 426);
		Assert.True(Shows("m_energyOn"));

		Kick(TopRightCorner);
		Assert.Equal(count - 1, drink.m_instances);
		// While the drink is on, the score scale is 2, so a 500-point goal pays 1000. The scale is
		// back to 1 once the goal is scored.
		Assert.Equal(2, gameState.m_scoreScale);
		Assert.True(RunUntil(gameState.GAME_STATES.GAME_STATE_GOAL, 6));
		Assert.Equal(1000, gameState.getPoints());
		Assert.Equal(1, gameState.m_scoreScale);

		SkipToNextAttempt();
		Item banana = Inventory.getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_BANANA);
		// The banana is picked at a second HUD point. Its kick sets the bend coefficient to 1.5
		// and turns on the ball's particles. When the kicked state ends, the coefficient is back
		// to 1.
		Host.Click(904, 276);
		Kick(TopRightCorner);
		Assert.Equal(1.5f, pickingScript.s_bendAngleCoef);
		Assert.True(m_game.m_ball.GetComponent<ballScript>().m_particlesActives);
		RunUntil(() => m_game.getState() != gameState.GAME_STATES.GAME_STATE_KICKED, 8);
		Assert.Equal(1f, pickingScript.s_bendAngleCoef);
	}

	[Fact]
	public void TheSelectedBallAndBootsChangeGravityBounceAndAim()
	{
		// The gear is chosen from the splash scene, before any match, so the match started next is
		// expected to use it.
		Start("splash");
		Item fire = System.Array.Find(Inventory.getItemsOfType(ITEM_TYPE.ITEM_TYPE_BALLS), i => i.m_enchancementType == ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_FASTER_BALL);
		Item spring = System.Array.Find(Inventory.getItemsOfType(ITEM_TYPE.ITEM_TYPE_SHOES), i => i.m_enchancementType == ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_MORE_EXTRA_BALL_BOUNCE);
		Inventory.selected(fire, true);
		Inventory.selected(spring, true);

		StartMatch(false);
		// The faster ball gives a gravity coefficient of 1.2. The bouncy boots scale a bounciness
		// of 0.5 by 1.25, giving 0.625.
		Assert.Equal(1.2f, gameState.m_gravityCoef, 3);
		Assert.Equal(0.5f * 1.25f, m_game.m_ball.collider.material.bounciness, 3);
		Kick(AtTheKeeper);
		RunUntil(gameState.GAME_STATES.GAME_STATE_FAIL, 8);
		// Gravity is checked after a shot has flown: -4 scaled by 1.2 gives -4.8.
		Assert.Equal(-4f * 1.2f, Physics.gravity.y, 3);

		// Another ball is selected and a new match started, which should bring the bend ball's
		// maximum bend of 15.
		Inventory.selected(System.Array.Find(Inventory.getItemsOfType(ITEM_TYPE.ITEM_TYPE_BALLS), i => i.m_enchancementType == ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_MORE_BALL_EFFECT), true);
		StartMatch(false);
		Assert.Equal(15f, pickingScript.s_maxBendAngle, 3);

		Item precision = System.Array.Find(Inventory.getItemsOfType(ITEM_TYPE.ITEM_TYPE_BALLS), i => i.m_enchancementType == ENCHANCEMENT_TYPE.ENCHANCEMENT_TYPE_AIM_IMPROVED);
		Inventory.selected(precision, true);
		StartMatch(false);
		// The precision ball halves the striker's aim noise to 0.5 and puts the bend limit back to
		// MAX_BEND_ANGLE, so the 15 from the match before does not carry over.
		Assert.Equal(0.5f, m_game.getStriker().GetComponent<striker>().m_noiseCoef);
		Assert.Equal(pickingScript.MAX_BEND_ANGLE, pickingScript.s_maxBendAngle);
	}

	[Fact]
	public void InGameEffectsRun()
	{
		StartMatch(false);
		// The rotation is kept first, so that half a second of play can be shown to have turned
		// the zeppelin.
		Transform zeppelin = GameObject.Find("zeppelin").transform;
		Quaternion turned = zeppelin.localRotation;
		Material board = GameObject.Find("scoreboard").renderer.material;
		System.Collections.Generic.HashSet<string> frames = new System.Collections.Generic.HashSet<string>();
		// Five samples 0.1 apart must catch at least three different frames of the scoreboard's
		// animated texture.
		for (int i = 0; i < 5; i++)
		{
			Host.Wait(0.1f);
			frames.Add(board.mainTexture.name);
		}
		Assert.NotEqual(turned.y, zeppelin.localRotation.y);
		Assert.True(frames.Count >= 3);
		Assert.All(frames, f => Assert.StartsWith("animated_texture_", f));
		// The spline line is expected to hold 1000 points, and the halo's tint must differ from
		// white.
		Assert.Equal(1000, GameObject.Find("splineLine").GetComponent<LineRenderer>().positions.Length);
		Assert.NotEqual(Color.white, GameObject.Find("halo").renderer.material.GetColor("_TintColor"));

		Kick(AtTheKeeper);
		// The trajectory is checked once the ball's squared speed passes 1, so it is seen while
		// the ball is in flight.
		RunUntil(() => m_game.m_ball.rigidbody.velocity.sqrMagnitude > 1, 3);
		Assert.True(m_game.m_trajectory.enabled);
		Assert.True(RunUntil(gameState.GAME_STATES.GAME_STATE_FAIL, 8));
		// After the fail the front striker camera is on and keeps moving: its position half a
		// second later must differ.
		Assert.True(m_game.m_frontStrikerCam.active);
		Vector3 cam = m_game.m_frontStrikerCam.transform.position;
		Host.Wait(0.5f);
		Assert.NotEqual(cam, m_game.m_frontStrikerCam.transform.position);
	}
}
