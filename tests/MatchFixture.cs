using System;
using UnityEngine;

/// <summary>A match in the Player's inGame scene, kicked by drags on the screen the striker camera shows.</summary>
public abstract class MatchFixture : PlayerFixture
{
	protected gameState m_game;

	protected gameState StartMatch(bool keeperSide, int level = 0)
	{
		playMenuScript.s_isObvetraSelected = keeperSide;
		gameState.setLevel(level);
		gameState.s_showresultsMenu = false;
		Start("inGame");
		m_game = GameObject.Find("GameState").GetComponent<gameState>();
		// Two taps skip the camera's fly-by.
		Host.Click(480, 100);
		Host.Click(480, 100);
		return m_game;
	}

	protected static Vector2 OnScreen(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return new Vector2(p.x, UnityEngine.Screen.height - p.y);
	}

	/// <summary>Drags from the ball to the point of the goal mouth over half a second, with no aim noise.</summary>
	protected void Kick(Vector3 target)
	{
		m_game.getStriker().GetComponent<striker>().m_noiseCoef = 0;
		Vector2 from = OnScreen(m_game.m_ball.transform.position), to = OnScreen(target);
		Host.Drag(from.x, from.y, to.x, to.y, 0.5f);
	}

	protected bool RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / PlayerLoop.FrameTime && !done(); i++) PlayerLoop.Frame();
		return done();
	}

	protected bool RunUntil(gameState.GAME_STATES state, float seconds) { return RunUntil(() => m_game.getState() == state, seconds); }

	/// <summary>From a goal or a fail: a tap to the blast, then a tap that ends the replay.</summary>
	protected void SkipToNextAttempt()
	{
		RunUntil(() => !m_game.GetComponent<replayScript>().isRecording(), 3);
		Host.Click(480, 600);
		RunUntil(gameState.GAME_STATES.GAME_STATE_REPLAY, 3);
		Host.Click(480, 600);
	}

	/// <summary>As keeper: taps skip the camera's travel, the whistle starts the shot; a tap where the ball goes makes the keeper dive.</summary>
	protected void FaceShot(bool dive)
	{
		Host.Click(480, 600);
		Host.Click(480, 600);
		Host.Click(100, 100);
		RunUntil(() => m_game.m_ball.rigidbody.velocity.sqrMagnitude > 5, 6);
		if (dive)
		{
			Vector2 p = OnScreen(m_game.GetComponent<pickingScript>().m_target);
			Host.Click(p.x, p.y);
		}
		RunUntil(() => m_game.getState() == gameState.GAME_STATES.GAME_STATE_GOAL || m_game.getState() == gameState.GAME_STATES.GAME_STATE_FAIL, 16);
	}

	protected static readonly Vector3 TopRightCorner = new Vector3(2.1f, 1.3f, 0);
	protected static readonly Vector3 AtTheKeeper = new Vector3(0, 0.8f, 0);
}
