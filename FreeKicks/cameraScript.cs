/*
 * reset builds a spline from node transforms. When turns and moves are both zero, stadium nodes go
 * first and the trip lasts 25 seconds; otherwise it lasts 6. Update moves the camera along the
 * spline over m_totalTime, looking at the zeppelin early in the long trip and then at the
 * striker's camera target. After the trip the camera holds the pose resetCamera computed. It eases
 * toward m_targetRotation while waiting for the kick and follows the ball afterwards.
 */
using UnityEngine;

public class cameraScript : MonoBehaviour
{	
	private const float MAXIMUM_ANGLE = 8f;
	private const float TOTAL_TIME_PRESENTATION = 25f;
	private const float TOTAL_TIME = 6f;
	
	public Transform m_zeppelin;
    public Transform m_resetPos;
    public Transform m_lookAtPos;
    public float m_dist;
    public float m_height;
    private float m_rotation;
    private float m_targetRotation; // for lerping purpose
    public GameObject m_ball;
    public gameState m_gameState;
	
	private CRSpline m_spline;
	private float m_t;
	private float m_totalTime;
	public Transform[] m_nodes;
	public bool m_traveling;
	private Quaternion m_finalRotation;
	private Vector3 m_finalPosition;
	
	public Transform[] m_stadiumNodes;

	void Start()
	{
		reset();
	}
	
	public void resetPos()
	{
        m_rotation = 0.0f;
        // The target starts 0.01 away from m_rotation, so the easing in Update runs and calls
        // resetCamera.
        m_targetRotation = 0.01f;
        resetCamera();	
	}
	
	public void reset()
	{
		resetPos();
		
		m_spline = GetComponent<CRSpline>();
		Vector3[] nodes;
		if ((gameState.m_turns == 0) && (gameState.m_moves == 0))
		{
			int index = 0;
			nodes = new Vector3[m_stadiumNodes.Length+m_nodes.Length];
			for (int i = 0; i < m_stadiumNodes.Length; i++)
			{
				nodes[index] = m_stadiumNodes[i].position;
				index += 1;
			}
			for (int i = 0; i < m_nodes.Length; i++)
			{
				nodes[index] = m_nodes[i].position;
				index += 1;
			}
			m_totalTime = TOTAL_TIME_PRESENTATION;
		}
		else
		{
			nodes = new Vector3[m_nodes.Length];
			for (int i = 0; i < m_nodes.Length; i++)
			{
				nodes[i] = m_nodes[i].position;
			}
			m_totalTime = TOTAL_TIME;
		}
		m_spline.SetPoints(nodes);
		
		m_t = 0.0f;
		m_traveling = true;
	}

    public void Update()
	{
		if (m_t > m_totalTime)
		{
	        if (m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_WAITING_FOR_KICK)
	        {
	            if (m_rotation != m_targetRotation)
	            {
	                // Moves 5% of the remaining gap each frame, so easing from 0 toward 8 gives
	                // 0.4, then 0.78. Exact equality is rarely reached, so resetCamera keeps being
	                // called.
	                m_rotation = m_rotation + (m_targetRotation - m_rotation) * 0.05f;
	                resetCamera();
	            }   
	        }
	        else
	        {
	            Vector3 delta = m_ball.transform.position - transform.position;
	            // Follows only while the ball is more than 10 units away and on the same side as
	            // the look-at point.
	            if (delta.sqrMagnitude > 100.0f)
	            {
	                Vector3 deltaLookAt = m_lookAtPos.position -transform.position;
	                if (Vector3.Dot(delta,deltaLookAt)>0)
	                {
	                    transform.position += 0.01f * delta - 0.001f*m_ball.rigidbody.velocity + Vector3.up*Time.deltaTime;
			            transform.LookAt(m_lookAtPos.position);
	                }
	            }
	        }
		}
		else
		{
			m_t += Time.deltaTime;
			
			if (Input.GetMouseButtonUp(0))
			{
				// A first click before 35% jumps just past 35%, where the view switches from the
				// zeppelin to the striker; a later click ends the trip.
				if (m_t <= (m_totalTime*0.35f))
				{
					m_t = (m_totalTime*0.35f)+0.1f;	
				}
				else
				{
					m_t = m_totalTime+1;
				}
					
			}
			
			if (m_t > m_totalTime)
			{
				transform.rotation = m_finalRotation;
				transform.position = m_finalPosition;
				m_traveling = false;
			}
			else
			{
				float t = Mathf.Min(1.0f,m_t/m_totalTime);
			
				Vector3 pos = m_spline.Interp(t);
				transform.position = pos;
				
				if ((m_totalTime == TOTAL_TIME) || (m_t > (m_totalTime*0.35f)))
				{
					striker strikerComp = m_gameState.getStriker().GetComponent<striker>();
					transform.LookAt(strikerComp.getCameraTarget());
				}
				else
				{
					transform.LookAt(m_zeppelin);
				}
	        }
		}
	}
	
	private void resetCamera()
	{
		Vector3 dir = m_lookAtPos.position-m_resetPos.position;
		dir.Normalize();

		dir = Quaternion.Euler(0, m_rotation, 0)*dir;

		transform.position = m_resetPos.position - dir*m_dist + Vector3.up*m_height; 
		transform.LookAt(m_lookAtPos.position);
		
		
		// This pose is where the trip snaps to when it ends.
		m_finalRotation = transform.rotation;
		m_finalPosition = transform.position;
	}
	
	public void rotate(float angle)
	{
		// lerping purposes
		float angleCamera = m_targetRotation-m_rotation;
		// A turn with the same sign as the pending one adds to it. An opposite sign restarts from
		// the current rotation, so reversing responds at once. The result is clamped to ±8
		// degrees.
		if (angle*angleCamera > 0.0f)
		{
			m_targetRotation += angle;
		}
		else
		{
			m_targetRotation = m_rotation + angle;
		}
		
		if (m_targetRotation > MAXIMUM_ANGLE)
		{
			m_targetRotation = MAXIMUM_ANGLE;
		}
		else if (m_targetRotation < -MAXIMUM_ANGLE)
		{
			m_targetRotation = -MAXIMUM_ANGLE;
		}
		
		resetCamera();
		
		// Rebuilds the spline from m_nodes only, leaving out the stadium nodes.
		Vector3[] nodes = new Vector3[m_nodes.Length];
		for (int i = 0; i < m_nodes.Length; i++)
		{
			nodes[i] = m_nodes[i].position;
		}
		m_spline.SetPoints(nodes);
	}
}
