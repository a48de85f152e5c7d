using UnityEngine;

/// <summary>
/// The GOAL / FAIL label. gameState only ever shows it, so, like PointsLabelScript, it hides
/// itself once m_duration seconds have passed.
/// </summary>
public class GoalLabelScript : MonoBehaviour
{
	public	float			m_duration			= 3f;
	private bool			m_active;
	private float			m_timer;
	private PulseGOScript	m_pulse;

	void Start ()
	{
		m_pulse = this.GetComponent<PulseGOScript>();
		activate(m_active);
	}

	void Update ()
	{
		if (m_active)
		{
			m_timer += Time.deltaTime;
			if (m_timer >= m_duration)
			{
				activate(false);
			}
		}
	}

	public void activate(bool activate)
	{
		m_active = activate;
		m_timer = 0;
		renderer.enabled = activate;

		// A pulse would switch the renderer back on while hidden, so it runs only while shown.
		if (m_pulse)
		{
			m_pulse.enabled = activate;
		}
	}
}
