using UnityEngine;

/// <summary>
/// The kicker. In the goalkeeper phase the computer striker takes each shot by itself, a short
/// delay after the whistle sets WAITING_FOR_KICK, with the same steps as the player's kick in
/// pickingScript.Update.
/// </summary>
public class striker : MonoBehaviour
{
	public bool m_controlled;

	/// <summary>
	/// Scales the random aim error of a kick; gear and power-ups lower it (gameState).
	/// </summary>
	public float m_noiseCoef = 1.0f;

	/// <summary>
	/// World points the computer shoots at, one per shot of the run: shot 5*level+turn uses entry
	/// 5*level+turn while the array reaches that far (HUD offers the apple only after them).
	/// </summary>
	public Vector3[] m_tutorialTargets;

	/// <summary>
	/// What the cameras look at (a point on the body); the striker itself when unset.
	/// </summary>
	public Transform m_cameraTarget;

	public gameState m_gameState;

	/// <summary>
	/// Seconds between the whistle and the computer's kick.
	/// </summary>
	public float m_shootDelay = 1.0f;

	/// <summary>
	/// Random shots keep this fraction of the goal mouth's width and height away from its edges.
	/// </summary>
	const float GOAL_MARGIN = 0.1f;

	bool m_waitingToShoot;
	float m_shootTimer;
	gameState.GAME_STATES m_lastState = gameState.GAME_STATES.GAME_STATE_UNINITIALIZED;

	public Transform getCameraTarget()
	{
		if (m_cameraTarget)
		{
			return m_cameraTarget;
		}
		return transform;
	}

	void Update()
	{
		if (m_gameState.replay())
		{
			return;
		}

		gameState.GAME_STATES state = m_gameState.getState();
		// One shot for each entry into WAITING_FOR_KICK.
		if (state != m_lastState)
		{
			m_lastState = state;
			m_waitingToShoot = (state == gameState.GAME_STATES.GAME_STATE_WAITING_FOR_KICK);
			m_shootTimer = 0.0f;
		}

		if (!m_waitingToShoot || m_controlled
			|| m_gameState.getGameType() != gameState.GAMETYPES.GOALKEEPER_GAMETYPE
			|| m_gameState.getStriker() != gameObject)
		{
			return;
		}

		m_shootTimer += Time.deltaTime;
		if (m_shootTimer >= m_shootDelay)
		{
			m_waitingToShoot = false;
			shoot();
		}
	}

	void shoot()
	{
		pickingScript picking = m_gameState.GetComponent<pickingScript>();

		Vector3 point;
		int shot = 5 * gameState.m_level + gameState.m_turns;
		if (shot < m_tutorialTargets.Length)
		{
			point = m_tutorialTargets[shot];
		}
		else
		{
			point = randomGoalPoint(picking.m_goalTrigger.bounds);
		}

		// Consume items first, as the player's kick does, so their effects reach this shot.
		m_gameState.useItems();

		float kickAngle = Random.Range(pickingScript.MIN_ANGLE, pickingScript.MAX_ANGLE);
		float maxBend = pickingScript.s_maxBendAngle * pickingScript.s_bendAngleCoef;
		float bendAngle = Random.Range(-maxBend, maxBend);
		float noise = Random.Range(0.0f, 1.0f) * m_noiseCoef;

		picking.calculateForces(point, kickAngle, bendAngle, noise);
		m_gameState.setState(gameState.GAME_STATES.GAME_STATE_KICKED);
	}

	/// <summary>
	/// A random point inside the goal volume, then where the line from the ball to it enters the
	/// volume: a point on the goal mouth as the ball sees it, like the player's tap.
	/// </summary>
	Vector3 randomGoalPoint(Bounds goal)
	{
		Vector3 min = goal.min;
		Vector3 size = goal.size;
		Vector3 inside = new Vector3(
			min.x + size.x * Random.Range(GOAL_MARGIN, 1.0f - GOAL_MARGIN),
			min.y + size.y * Random.Range(GOAL_MARGIN, 1.0f - GOAL_MARGIN),
			min.z + size.z * Random.Range(GOAL_MARGIN, 1.0f - GOAL_MARGIN));

		Vector3 ballPos = m_gameState.m_ball.transform.position;
		Ray ray = new Ray(ballPos, inside - ballPos);
		float distance;
		if (goal.IntersectRay(ray, out distance) && distance > 0.0f)
		{
			return ray.GetPoint(distance);
		}
		return inside;
	}
}
