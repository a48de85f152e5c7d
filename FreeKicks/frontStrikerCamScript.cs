/*
 * reset places the camera in front of the striker's camera target and computes a final position.
 * Update then glides toward it while looking at the target. A HUD component on this object is
 * needed to reach gameState.
 */
using UnityEngine;

public class frontStrikerCamScript : MonoBehaviour
{
	private Vector3 m_finalPosition;
    private Transform m_lookAt;
    public float m_dist;
    public float m_height;
	public float m_finalDist;
	public float m_finalHeight;
	
	private void Start() 
	{
		reset();
	}
	
	public void reset()
	{
        GameObject strikerObject = this.gameObject.GetComponent<HUD>().m_gameState.getStriker();
        m_lookAt = strikerObject.GetComponent<striker>().getCameraTarget();

        transform.position = m_lookAt.position + m_lookAt.forward*m_dist + Vector3.up*m_height; 

        m_finalPosition = m_lookAt.position + m_lookAt.forward*m_finalDist + Vector3.up*m_finalHeight;

        transform.LookAt(m_lookAt.position);
	}
	
	private void Update() 
	{
		// Closes 85% of the gap per second, so the motion slows near the end.
		transform.position += (m_finalPosition - transform.position)*0.85f*Time.deltaTime;
        transform.LookAt(m_lookAt.position);
	}
}
