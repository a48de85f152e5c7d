/*
 * Shows a floating score label that, once activated, rises and grows for m_duration seconds and
 * then hides itself; activation during a replay leaves it hidden. Start records the starting
 * position and scale so each activation restarts from them.
 */
using UnityEngine;

public class PointsLabelScript : MonoBehaviour
{
	public 	float 			m_duration			= 3f;
	public	float 			m_velocity			= 0.8f;
	private bool			m_active;
	private float 			m_timer;
	private float			m_initialScale;
	private Vector3			m_originalPosition;
	public	gameState 		m_gameState;
	private PulseGOScript	m_pulse;
	public 	GameObject		m_x2Label;

	// Use this for initialization
	void Start () 
	{
		m_originalPosition = transform.position;
		m_pulse = this.GetComponent<PulseGOScript>();
		m_initialScale = transform.localScale.x;
		activate(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_active)
		{
			m_timer += Time.deltaTime;
			if(m_timer < m_duration)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y + m_velocity*Time.deltaTime, transform.position.z);
				// Growth is applied per frame, so it depends on frame rate: at 60 fps over 3 s the
				// scale reaches about 1.005^180 ≈ 2.45 times its start.
				transform.localScale *= 1.005f;			
			}
			else
			{
				activate(false);
			}
		}
	}
	
	public void setText(string s)
	{
		TextMesh textMesh = this.GetComponent<TextMesh>();
		textMesh.text = s ;
	}

	public void activate(bool activate)
	{
		m_active = activate;
		renderer.enabled = activate;
		if (activate)
		{
			if (m_gameState.getState() != gameState.GAME_STATES.GAME_STATE_REPLAY)
			{
				m_timer = 0;
				transform.localScale = new Vector3(m_initialScale, m_initialScale, m_initialScale);
				transform.position = m_originalPosition;
				// The multiplier label is shown only when the score scale differs from 1, and any
				// deactivation hides it again.
				if (gameState.m_scoreScale != 1)
				{
					m_x2Label.SetActiveRecursively(true);
				}
			}
			else //Si estamos en replay no mostrar texto
			{
				m_active = false;
				renderer.enabled = false;
			}
		}
		else
		{
			m_x2Label.SetActiveRecursively(false);
		}
		
		if (m_pulse)
		{
			m_pulse.enabled = m_active;
		}
	}
}
