using UnityEngine;

/// <summary>
/// A one-shot effect (the blast after a goal or a miss, the power-up burst): play() starts its
/// particles, and it counts as finished m_duration seconds later. Until the first play it counts
/// as finished, so nothing waits on an effect that never started.
/// </summary>
public class BlastScript : MonoBehaviour
{
	public	float			m_duration			= 1.5f;
	private bool			m_playing;
	private float			m_startTime;

	public void play()
	{
		m_playing = true;
		m_startTime = Time.time;

		ParticleSystem particles = GetComponent<ParticleSystem>();
		if (particles)
		{
			particles.Play();
		}
	}

	public bool finished()
	{
		return !m_playing || Time.time - m_startTime >= m_duration;
	}

	void Update()
	{
		if (m_playing && finished())
		{
			m_playing = false;

			ParticleSystem particles = GetComponent<ParticleSystem>();
			if (particles)
			{
				particles.Stop();
			}
		}
	}
}
