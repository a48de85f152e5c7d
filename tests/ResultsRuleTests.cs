/*
 * Checks how a finished match becomes stars, unlocked levels, best scores and the final cup. Win
 * skips play: it sets the goal count and calls switchGametype twice. The first call leaves the
 * striker phase and the second ends the keeper phase, which lands in results. Stars, unlocks and
 * the cup are then read from m_game, the inventory levels and the static FinalSceneScript.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the results rest on: stars, unlocking, best scores and the cup.</summary>
public class ResultsRuleTests : MatchFixture
{
	/// <summary>Both phases played to the end with the given goals and saves.</summary>
	void Win(int score)
	{
		gameState.m_score = score;
		m_game.switchGametype();
		m_game.switchGametype();
	}

	/// <summary>
	/// Goals map to stars as follows: 10 gives 3, 7 gives 2, and 6 and 5 give 1. Every row is a
	/// win, so the second level unlocks.
	/// </summary>
	[Theory]
	[InlineData(10, 3)]
	[InlineData(7, 2)]
	[InlineData(6, 1)]
	[InlineData(5, 1)]
	public void StarsFollowTheGoalsOfAWonMatch(int score, int stars)
	{
		StartMatch(false);
		Win(score);
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_RESULTS, m_game.getState());
		Assert.Equal(stars, m_game.m_stars);
		Assert.Equal(stars, Inventory.m_levels[0].m_stars);
		Assert.False(Inventory.m_levels[1].m_locked);
	}

	[Fact]
	public void ALostMatchGivesNoStarsAndUnlocksNothing()
	{
		StartMatch(false);
		gameState.m_score = 10;
		// Three fails, each followed by a new wait for a kick, lose the match even with 10 goals.
		// stopReplay then moves to results with no stars.
		for (int i = 0; i < 3; i++)
		{
			m_game.setState(gameState.GAME_STATES.GAME_STATE_FAIL);
			m_game.setState(gameState.GAME_STATES.GAME_STATE_WAITING_FOR_KICK);
		}
		m_game.stopReplay();
		Assert.Equal(gameState.GAME_STATES.GAME_STATE_RESULTS, m_game.getState());
		Assert.Equal(0, m_game.m_stars);
		Assert.True(Inventory.m_levels[1].m_locked);
	}

	[Fact]
	public void TheLastLevelUnlocksNothingFurtherAndOffersTheCup()
	{
		// Index 17 is the last of the 18 levels, so the win unlocks nothing, and after 8 more the
		// cup shows.
		StartMatch(false, 17);
		Win(10);
		Assert.False(m_game.m_unlocked);
		Assert.Equal(18, Inventory.m_levels.Count);
		Host.Wait(8);
		Assert.True(Shows("m_cup"));
	}

	[Fact]
	public void TheBestScoreIsKeptOnlyWhenBeaten()
	{
		StartMatch(false);
		Inventory.m_levels[0].setBestScore(5000);
		// The goal brings 300 points, below the stored 5000, so the best score stays 5000.
		// setBestScore then returns false for 4000 and true for 6000.
		gameState.setCurrentCoins(300);
		m_game.setState(gameState.GAME_STATES.GAME_STATE_GOAL);
		Win(1);
		Assert.Equal(5000, Inventory.m_levels[0].m_bestScore);
		Assert.Equal(5000, m_game.m_bestScore);
		Assert.False(Inventory.m_levels[0].setBestScore(4000));
		Assert.True(Inventory.m_levels[0].setBestScore(6000));
	}

	[Fact]
	public void TheCupIsGoldSilverOrBronzeByTheFewestStarsOfAnyLevel()
	{
		Start("splash");
		// The cup follows the lowest star count over all levels: all at 3 gives gold, one level at
		// 2 gives silver, and one at 1 gives bronze.
		foreach (Level l in Inventory.m_levels) l.m_stars = 3;
		ResultsMenu.updateFinalScene();
		Assert.Equal(FinalSceneScript.CUP_TYPES.CUP_TYPE_GOLD, FinalSceneScript.s_CupType);

		Inventory.m_levels[4].m_stars = 2;
		ResultsMenu.updateFinalScene();
		Assert.Equal(FinalSceneScript.CUP_TYPES.CUP_TYPE_SILVER, FinalSceneScript.s_CupType);

		Inventory.m_levels[2].m_stars = 1;
		// The side picked in the play menu is passed on to the final scene.
		playMenuScript.s_isObvetraSelected = true;
		ResultsMenu.updateFinalScene();
		Assert.Equal(FinalSceneScript.CUP_TYPES.CUP_TYPE_BRONZE, FinalSceneScript.s_CupType);
		Assert.True(FinalSceneScript.s_casillasTeamSelected);
	}
}
