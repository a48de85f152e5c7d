using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The goalkeeper phase, the pause menu and the results, in the Player's inGame scene.</summary>
public class KeeperTests : MatchFixture
{
	[Fact]
	public void AsKeeperATapWhereTheBallGoesSavesItAndNoTapConcedes()
	{
		// StartMatch(true) puts the player on the keeper side, so the match opens in the
		// goalkeeper phase in the positioning state.
		StartMatch(true);
		Assert.Equal(gameState.GAMETYPES.GOALKEEPER_GAMETYPE, m_game.getGameType());
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER, m_game.getState());
		Assert.True(Shows("m_buttonWhistleTextureOff"));

		// In the keeper phase a FAIL is the player's save: the score goes to 1 and the green fail
		// texture shows.
		FaceShot(true);
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_FAIL, m_game.getState());
		Assert.Equal(1, gameState.m_score);
		Assert.Contains(m_game.getGoalKeeper().animation.played, a => a.StartsWith("ik_dive") || a == "ik_jump");
		Assert.True(m_game.m_greenFailTexture.renderer.enabled);
		SkipToNextAttempt();

		Assert.Equal(gameState.GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER, m_game.getState());
		// With no tap the computer's shot goes in, and the GOAL counts as a striker fail with the
		// red goal texture shown.
		FaceShot(false);
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_GOAL, m_game.getState());
		Assert.Equal(1, m_game.getStrikerFails());
		Assert.True(m_game.m_redGoalTexture.renderer.enabled);
	}

	[Fact]
	public void InGlovesModeTheGlovesFollowThePointer()
	{
		// The scene is loaded directly, not through StartMatch, so gloves mode is switched on by
		// hand before the first frame.
		playMenuScript.s_isObvetraSelected = true;
		Host.Start("splash", m_log);
		PlayerLoop.LoadLevel("inGame");
		pickingScript picking = GameObject.Find("GameState").GetComponent<pickingScript>();
		picking.m_glovesGoalkeeperMode = true;
		picking.m_glovesTrigger.enabled = true;
		PlayerLoop.Frame();
		Assert.True(picking.m_goalkeeperGloves.active);
		Assert.Equal("glovesCam", Camera.main.name);

		// After half a second of frames the gloves must be within 0.05 of the aimed world point.
		Vector3 aim = new Vector3(1.5f, 1.2f, -0.1f);
		Vector3 p = Camera.main.WorldToScreenPoint(aim);
		Input.SetMouse(p, false);
		PlayerLoop.Run(0.5f);
		Assert.True((picking.m_goalkeeperGloves.transform.position - aim).magnitude < 0.05f);
	}

	[Fact]
	public void KeeperPowerUpsApplyToTheComputersShot()
	{
		StartMatch(true, 1);
		Item apple = Inventory.getPowerUpOfType(ITEM_TYPE.ITEM_TYPE_POWER_UP_APPLE);
		int apples = apple.m_instances;
		Assert.True(Shows("m_appleOff"));
		Assert.False(Shows("m_bananaOff"));

		// The first click picks the apple in the HUD and the second starts the shot. The kick uses
		// one apple and halves time until the shot is settled.
		Host.Click(904, 201);
		Host.Click(100, 100);
		RunUntil(gameState.GAME_STATES.GAME_STATE_KICKED, 3);
		Assert.Equal(apples - 1, apple.m_instances);
		Assert.Equal(0.5f, Time.timeScale);
		FaceShot(true);
		Assert.Equal(1f, Time.timeScale);

		SkipToNextAttempt();
		// This HUD button doubles the score scale for the next shot.
		Host.Click(904, 426);
		Host.Click(100, 100);
		RunUntil(gameState.GAME_STATES.GAME_STATE_KICKED, 3);
		Assert.Equal(2, gameState.m_scoreScale);
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsSwitchSoundContinueRestartAndLeave()
	{
		StartMatch(false);
		// While paused, a second of host time leaves Time.time unchanged.
		Host.Click(904, 584);
		Assert.True(gameState.isInPause());
		float now = Time.time;
		Host.Wait(1);
		Assert.Equal(now, Time.time);
		// 581 toggles sound and is clicked twice to restore it. 671 continues, 491 restarts and
		// 401 leaves.
		Host.Click(581, 320);
		Assert.False(gameState.isSoundActive());
		Host.Click(581, 320);
		Host.Click(671, 320);
		Assert.False(gameState.isInPause());
		Assert.Equal(1f, Time.timeScale);

		Host.Click(904, 584);
		Host.Click(491, 320);
		// The restart loads inGame again, so the scene line must appear a second time after the
		// first.
		Assert.Contains("scene inGame", Log.Substring(Log.IndexOf("scene inGame") + 1));
		Assert.False(gameState.isInPause());

		// The restart built a new GameState, so the reference is fetched again.
		m_game = GameObject.Find("GameState").GetComponent<gameState>();
		Host.Click(904, 584);
		Host.Click(401, 320);
		Host.Wait(0.1f);
		Assert.Equal("mainMenu", Scene);
	}

	[Fact]
	public void AWholeMatchEndsInResultsThatCountUpStarUnlockSaveAndSubmit()
	{
		StartMatch(false);
		for (int i = 0; i < 5; i++)
		{
			Kick(TopRightCorner);
			RunUntil(() => m_game.getState() == gameState.GAME_STATES.GAME_STATE_GOAL || m_game.getState() == gameState.GAME_STATES.GAME_STATE_FAIL, 8);
			SkipToNextAttempt();
		}
		// The keeper loop stops early if the results come first.
		for (int i = 0; i < 5 && m_game.getState() != gameState.GAME_STATES.GAME_STATE_RESULTS; i++)
		{
			FaceShot(true);
			SkipToNextAttempt();
		}
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_RESULTS, m_game.getState());
		int score = gameState.m_score, points = gameState.getPoints();
		// Three or more striker fails give 0 stars. Otherwise 10 goals give 3, more than 6 give 2,
		// and anything else gives 1. For example, 7 goals with 2 fails give 2.
		int stars = m_game.getStrikerFails() >= 3 ? 0 : score == 10 ? 3 : score > 6 ? 2 : 1;
		Assert.Equal(stars, m_game.m_stars);
		Assert.True(points > 0);

		// Eight seconds let the results count up before their numbers are checked.
		Host.Wait(8);
		Assert.True(Shows("" + points));
		Assert.Equal(stars, Inventory.m_levels[0].m_stars);
		Assert.Equal(points, Inventory.m_levels[0].m_bestScore);
		// Money starts at 500 and gains one coin per 100 points, with integer division: 1250
		// points give 512.
		Assert.Equal(500 + points / 100, Inventory.m_money);
		Assert.Equal(stars > 0, !Inventory.m_levels[1].m_locked);
		Assert.Contains((long)points, OpenFeint.scores[gameState.OF_ID_TOTAL]);
		Assert.Contains("<m_bestScore>" + points + "</m_bestScore>", File.ReadAllText(Path.Combine(m_save, "inventory.xml")));
		Assert.True(Shows(stars > 0 ? "m_pass" : "m_fail"));
		Assert.True(Shows("m_newBest"));
		Assert.True(Shows(stars > 0 ? "m_forward" : "m_forwardOff"));

		// 641 advances the level only when a star was won. 409 then plays on or leaves.
		Host.Click(641, 370);
		Assert.Equal(stars > 0 ? 1 : 0, gameState.m_level);
		Host.Click(409, 370);
		Host.Wait(0.1f);
		Assert.Equal(stars > 0 ? "inGame" : "mainMenu", Scene);
	}
}
