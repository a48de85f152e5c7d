/*
 * Start records the placed pose and builds the spline: with stadium nodes and 18 seconds on the
 * first turn, otherwise 6 seconds. Update flies along it, looking first at the zeppelin and then
 * at m_lookAtTarget; clicks skip to halfway and then to the end. Afterwards the camera snaps back
 * to the recorded pose. While the goalkeeper is being positioned or the kick is awaited, it backs
 * up and turns toward the ball until roughly facing it.
 */
using UnityEngine;

public class goalkeeperCameraScript : MonoBehaviour
{
	private const float TOTAL_TIME = 6f;
	private const float TOTAL_TIME_PRESENTATION = 18f;
	private Quaternion m_finalRotation;
	private Vector3 m_finalPosition;
	
	private CRSpline m_spline;
	public Transform m_lookAtTarget;
	public Transform m_zeppelin;

	private float m_t;
	private float m_totalTime;
	public Transform[] m_nodes;
	public Transform[] m_stadiumNodes;
	public bool m_traveling;
	
	public Transform m_ball;
    public gameState m_gameState;

	void Start()
	{		
		// Taken before any travel moves the camera, so resetPos restores the placed pose.
		m_finalRotation = transform.rotation;
		m_finalPosition = transform.position;
	
		m_spline = GetComponent<CRSpline>();
		reset();
		
		if ((gameState.m_turns == 0) && (gameState.m_moves == 0))
		{
			int index = 0;
			Vector3[] nodes = new Vector3[m_stadiumNodes.Length+m_nodes.Length];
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
			m_spline.SetPoints(nodes);
			m_totalTime = TOTAL_TIME_PRESENTATION;
		}
		else
		{
			Vector3[] nodes = new Vector3[m_nodes.Length];
			for (int i = 0; i < m_nodes.Length; i++)
			{
				nodes[i] = m_nodes[i].position;
			}
			m_spline.SetPoints(nodes);
			m_totalTime = TOTAL_TIME;
		}
	}
	
	public void reset()
	{
		m_t = 0.0f;
		m_traveling = true;
	}
	
	public void resetPos()
	{
		transform.rotation = m_finalRotation;
		transform.position = m_finalPosition;
	}
	
	private void Update() 
	{
		if (Input.GetMouseButtonUp(0))
		{
			if (m_t <= (m_totalTime*0.5f))
			{
				m_t = (m_totalTime*0.5f)+0.1f;	
			}
			else
			{
				m_t = m_totalTime+1;
			}
		}
		
		if (m_t > m_totalTime)
		{
			// m_traveling is set true on every flying frame, so the snap back happens once, on the
			// first frame after the flight.
			if (m_traveling)
			{
				resetPos();
				m_traveling = false;
			}
			
			if ((m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_POSITIONING_GOALKEEPER) ||
			    (m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_WAITING_FOR_KICK))
			{
				Vector3 goalToBall = m_ball.position - m_lookAtTarget.position;
				goalToBall.y = 0.0f;
				goalToBall.Normalize();
				
				Vector3 cameraForward = transform.forward;
				cameraForward.y = 0.0f;
				cameraForward.Normalize();
				
				float dot = Vector3.Dot(cameraForward, goalToBall);
				// The sign is flipped when the ball lies on the positive-x side of the target, so
				// the turn direction depends on that side.
				if (goalToBall.x > 0.0f)
				{
					dot = -dot;
				}
				
				// Below 0.85 the camera backs off 3 units per second and turns; once |dot| reaches
				// 0.85 it stops moving.
				if (Mathf.Abs(dot) < 0.85f)
				{
					transform.position -= transform.forward*Time.deltaTime*3.0f;
					transform.RotateAround(Vector3.up,dot*0.5f*Time.deltaTime);
				}
			}
		}
		else
		{
			m_t += Time.deltaTime;
			
			float t = Mathf.Min(1.0f,m_t/m_totalTime);
			Vector3 pos = m_spline.Interp(t);
			transform.position = pos;
			if ((m_totalTime == TOTAL_TIME) || m_t > (m_totalTime*0.5f))
			{
				transform.LookAt(m_lookAtTarget);
			}
			else
			{
				transform.LookAt(m_zeppelin);	
			}
			
			m_traveling = true;
		}
	}
}
