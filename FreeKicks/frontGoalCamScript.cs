/*
 * Swings the camera around its starting position, aimed at m_lookAt, with yaw sin(time*0.25)*40.
 * It sweeps ±40 degrees over a period of 8π, about 25 seconds.
 */
using UnityEngine;

public class frontGoalCamScript : MonoBehaviour
{
	private Vector3 m_resetPos;
    public Transform m_lookAt;
    public float m_dist;
    public float m_height;
    private float m_rotation;
	
	private void Start() 
	{
		m_resetPos = transform.position;
	}
	
	private void Update() 
	{
        m_rotation = Mathf.Sin(Time.time*0.25f)*40.0f;

        Vector3 dir = m_lookAt.position-m_resetPos;
        dir.Normalize();

        dir = Quaternion.Euler(0, m_rotation, 0)*dir;

        transform.position = m_resetPos - dir*m_dist + Vector3.up*m_height; 
        transform.LookAt(m_lookAt.position);
	}
}
