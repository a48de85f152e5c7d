using UnityEngine;

/// <summary>
/// The keeper on the goal line. The player's keeper dives when the player taps the goal
/// (pickingScript calls setTarget, then testJump); the computer keeper dives by itself toward the
/// aimed point (set by pickingScript.calculateForces) once the ball has been kicked.
/// A dive moves the whole keeper, and so its collider, toward the target, at most m_reach away.
/// </summary>
public class goalKeeper : MonoBehaviour
{
	/// <summary>
	/// playerID of the keeper in replayScript.recordAnimEvent.
	/// </summary>
	const int REPLAY_ID = 0;

	const string ANIM_IDLE = "ik_idle";
	const string ANIM_DIVE_LEFT = "ik_dive_left";
	const string ANIM_DIVE_RIGHT = "ik_dive_right";
	const string ANIM_JUMP = "ik_jump";

	/// <summary>
	/// A target less than this far to either side of the keeper gives a jump instead of a dive.
	/// </summary>
	const float SIDE_DEAD_ZONE = 0.5f;

	public bool m_controlled;

	/// <summary>
	/// The hand the repulsive gloves push the ball away from (gameState).
	/// </summary>
	public Transform m_glove;

	public gameState m_gameState;

	/// <summary>
	/// The farthest the keeper's body travels in a dive.
	/// </summary>
	public float m_reach = 2.0f;

	/// <summary>
	/// Seconds a dive takes to reach its end point.
	/// </summary>
	public float m_diveTime = 0.4f;

	/// <summary>
	/// Seconds the computer keeper waits after the kick before diving.
	/// </summary>
	public float m_reactionTime = 0.25f;

	bool m_started;
	Vector3 m_startPosition;
	Quaternion m_startRotation;
	Vector3 m_startScale;

	Vector3 m_target;
	bool m_hasTarget;

	bool m_jumped;
	bool m_diving;
	float m_diveTimer;
	float m_reactionTimer;
	Vector3 m_diveFrom;
	Vector3 m_diveTo;

	/// <summary>
	/// The keeper's scale as the scene placed it; gameState scales from it for the giant gloves.
	/// </summary>
	public Vector3 m_originalScale
	{
		get
		{
			keepStartPose();
			return m_startScale;
		}
	}

	void Start()
	{
		keepStartPose();
	}

	/// <summary>
	/// The pose is kept on first need rather than in Awake, because gameState may reset or scale
	/// this keeper from its own Start before this one runs.
	/// </summary>
	void keepStartPose()
	{
		if (!m_started)
		{
			m_started = true;
			m_startPosition = transform.position;
			m_startRotation = transform.rotation;
			m_startScale = transform.localScale;
		}
	}

	/// <summary>
	/// Back to the start spot, standing idle, with no target and no dive made.
	/// </summary>
	public void reset()
	{
		keepStartPose();
		transform.position = m_startPosition;
		transform.rotation = m_startRotation;

		m_hasTarget = false;
		m_jumped = false;
		m_diving = false;
		m_diveTimer = 0.0f;
		m_reactionTimer = 0.0f;

		setAnimation(ANIM_IDLE, false, REPLAY_ID);
	}

	public void setTarget(Vector3 target)
	{
		m_target = target;
		m_hasTarget = true;
	}

	/// <summary>
	/// Starts the dive toward the target set by setTarget, once per attempt. The animation is
	/// cross-faded when blend is true and recorded for the replay under replayID (0 is the keeper
	/// in replayScript).
	/// </summary>
	public void testJump(int replayID, bool blend)
	{
		if (m_jumped || !m_hasTarget)
		{
			return;
		}
		m_jumped = true;

		// The body centre goes toward the target; the feet never go below where they stand.
		Vector3 bodyCenter = transform.position;
		Collider body = GetComponentInChildren<Collider>();
		if (body)
		{
			bodyCenter = body.bounds.center;
		}

		// The dive stays on the keeper's line: nothing of the offset toward or away from the pitch.
		Vector3 offset = m_target - bodyCenter;
		offset -= transform.forward * Vector3.Dot(offset, transform.forward);
		if (offset.y < 0.0f)
		{
			offset.y = 0.0f;
		}
		if (offset.magnitude > m_reach)
		{
			offset = offset.normalized * m_reach;
		}

		m_diveFrom = transform.position;
		m_diveTo = m_diveFrom + offset;
		m_diveTimer = 0.0f;
		m_diving = true;

		float side = Vector3.Dot(offset, transform.right);
		if (side > SIDE_DEAD_ZONE)
		{
			setAnimation(ANIM_DIVE_RIGHT, blend, replayID);
		}
		else if (side < -SIDE_DEAD_ZONE)
		{
			setAnimation(ANIM_DIVE_LEFT, blend, replayID);
		}
		else
		{
			setAnimation(ANIM_JUMP, blend, replayID);
		}
	}

	void setAnimation(string name, bool blend, int replayID)
	{
		if (blend)
		{
			animation.CrossFade(name);
		}
		else
		{
			animation.Play(name, PlayMode.StopAll);
		}

		replayScript replay = m_gameState.GetComponent<replayScript>();
		if (replay.isRecording())
		{
			replay.recordAnimEvent(name, blend, replayID);
		}
	}

	void Update()
	{
		// During a replay the recording moves and animates the keeper.
		if (m_gameState.replay())
		{
			return;
		}

		if (!m_controlled && !m_jumped && m_hasTarget
			&& m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_KICKED
			&& m_gameState.m_ball.GetComponent<ballScript>().m_kicked)
		{
			m_reactionTimer += Time.deltaTime;
			if (m_reactionTimer >= m_reactionTime)
			{
				testJump(REPLAY_ID, true);
			}
		}

		if (m_diving)
		{
			m_diveTimer += Time.deltaTime;
			// Eases out: fast off the line, slowing into the end point.
			float k = Mathf.Clamp01(m_diveTimer / m_diveTime);
			k = 1.0f - (1.0f - k) * (1.0f - k);
			transform.position = Vector3.Lerp(m_diveFrom, m_diveTo, k);
			if (m_diveTimer >= m_diveTime)
			{
				m_diving = false;
			}
		}
	}
}
