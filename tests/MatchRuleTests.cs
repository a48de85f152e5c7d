/*
 * Checks the striker-phase rules by calling the game objects directly, apart from the bend test,
 * which draws curves on screen. Each test starts a match with StartMatch. It then drives
 * pickingScript, ballScript or gameState, and steps the engine with RunUntil until a condition
 * holds or its limit runs out. Scores, coins and fail counts are read back from the static
 * gameState and from the match object m_game.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the striker phase rests on.</summary>
public class MatchRuleTests : MatchFixture
{
	[Theory]
	[InlineData(15f, 2.0f, 0.4f)]
	[InlineData(20f, -1.8f, 1.4f)]
	public void TheKickForceCarriesTheBallOntoItsTarget(float angle, float x, float y)
	{
		StartMatch(false);
		Vector3 target = new Vector3(x, y, 0);
		pickingScript picking = m_game.GetComponent<pickingScript>();
		// The forces are computed for the target before kickBall, so the kick uses them. The run
		// stops once the ball's z falls to 0.2 or less, close to the target's plane at z 0.
		picking.calculateForces(target, angle, 0, 0);
		m_game.m_ball.GetComponent<ballScript>().kickBall();
		Assert.True(RunUntil(() => m_game.m_ball.transform.position.z <= 0.2f, 4));

		Vector3 atGoal = m_game.m_ball.transform.position;
		// The tolerance is 0.25 either side. For the first row, x must land between 1.75 and 2.25
		// and y between 0.15 and 0.65.
		Assert.InRange(atGoal.x, x - 0.25f, x + 0.25f);
		Assert.InRange(atGoal.y, y - 0.25f, y + 0.25f);
	}

	[Fact]
	public void TheBendTurnsTheOtherWayWhenTheDragBulgesToTheOtherSide()
	{
		StartMatch(false);
		Vector2 ball = OnScreen(m_game.m_ball.transform.position), goal = OnScreen(new Vector3(0, 1, 0));
		ballScript script = m_game.m_ball.GetComponent<ballScript>();

		// The curve's middle point sits 300 pixels left of the ball, halfway up towards the goal
		// point at world (0,1,0). The bend is read at once, straight after the drag.
		Host.Curve(ball.x, ball.y, ball.x - 300, (ball.y + goal.y) / 2, goal.x, goal.y, 0.6f);
		float leftBulge = script.m_bendForce.x;
		RunUntil(gameState.GAME_STATES.GAME_STATE_FAIL, 8);
		// The first shot must end in a fail before SkipToNextAttempt. The screen points are then
		// taken again, since the ball may not stand where it did.
		SkipToNextAttempt();
		ball = OnScreen(m_game.m_ball.transform.position);
		goal = OnScreen(new Vector3(0, 1, 0));
		Host.Curve(ball.x, ball.y, ball.x + 300, (ball.y + goal.y) / 2, goal.x, goal.y, 0.6f);
		float rightBulge = script.m_bendForce.x;

		Assert.NotEqual(0, leftBulge);
		// A negative product means the two bends have opposite signs: for example -3 and 2 give
		// -6.
		Assert.True(leftBulge * rightBulge < 0);
	}

	[Fact]
	public void AGoalScoresForTheStrikerAndAFailCountsAgainstHim()
	{
		StartMatch(false);
		// The coins are offered before the goal state is set, so the goal turns them into 300
		// points and leaves the fail count at zero.
		gameState.setCurrentCoins(300);
		m_game.setState(gameState.GAME_STATES.GAME_STATE_GOAL);
		Assert.Equal(1, gameState.m_score);
		Assert.Equal(300, gameState.getPoints());
		Assert.Equal(0, m_game.getStrikerFails());

		// A fail leaves the score at 1, adds one striker fail and shows the red fail texture.
		m_game.setState(gameState.GAME_STATES.GAME_STATE_FAIL);
		Assert.Equal(1, gameState.m_score);
		Assert.Equal(1, m_game.getStrikerFails());
		Assert.True(m_game.m_redFailTexture.renderer.enabled);
	}

	[Fact]
	public void CoinsOfAnAttemptAreTheBestOfferedNotTheSum()
	{
		StartMatch(false);
		// setCurrentCoins returns true only when the offer beats the best so far. Here 300 and
		// then 500 are taken, a second 300 is refused, and 500 is left.
		Assert.True(gameState.setCurrentCoins(300));
		Assert.True(gameState.setCurrentCoins(500));
		Assert.False(gameState.setCurrentCoins(300));
		Assert.Equal(500, gameState.getCurrentPoints());
	}
}
