/*
 * kickBall applies the stored impulse and spin, plays sound and particles, and turns on the
 * trajectory. Each later physics step outside replay adds the bend force and clamps the position
 * into a fixed box. Any collision stops the bend force and hides the trail and the trajectory.
 */
using UnityEngine;

public class ballScript : MonoBehaviour
{
	public AudioSource m_kickAudio;
	public bool m_particlesActives;
	
	public float m_originalBounciness;
	
    public bool m_kicked;
    public Vector3 m_bendForce;
    public Vector3 m_force;
	public bool m_applyBendForce;
	
    public gameState m_gameState;
	
	public Collider[] m_gloves;
	
    void Start()
    {
        m_applyBendForce = false;
        m_bendForce = new Vector3();
        m_kicked = false;
		m_originalBounciness = collider.material.bounciness;
    }

    void FixedUpdate()
    {
		// During replay the ball is left alone, neither bent nor clamped.
		if (m_gameState.replay())
		{
			return;
		}
	
        if (m_applyBendForce)
        {
            rigidbody.AddForce(m_bendForce);
        }
			
        // Each axis is clamped on its own: x to -19..33, y to -0.121..20, z to -18..34, so an x of
        // 40 becomes 33.
        Vector3 position = transform.position;
        if (position.x < -19.0f) 
		{
			position.x = -19.0f;
		}
        else if (position.x > 33.0f) 
		{
			position.x = 33.0f;
		}
		if (position.y < -0.121f) 
		{
			position.y = -0.121f;
		}
        else if (position.y > 20.0f) 
		{
			position.y = 20.0f;
		}
		if (position.z < -18.0f) 
		{
			position.z = -18.0f;
		}
        else if (position.z > 34.0f) 
		{
			position.z = 34.0f;
		}
        transform.position = position;
    }

    private void OnCollisionEnter(Collision collision)
    {
        m_applyBendForce = false;
		m_gameState.m_trailGO.SetActiveRecursively(false);
		m_gameState.m_trajectory.enabled = false;
    }

    public void kickBall()
    {
        rigidbody.AddForce(m_force, ForceMode.Impulse);
        // Spin amounts are the squared magnitudes of the forces: about x from the kick, about y
        // from the bend.
        rigidbody.AddTorque( m_force.sqrMagnitude, 0, 0, ForceMode.Impulse );
        rigidbody.AddTorque( 0, m_bendForce.sqrMagnitude, 0, ForceMode.Impulse );
		
        m_applyBendForce = true;
		m_kicked = true;
		
		if (gameState.isSoundActive())
		{
			m_kickAudio.Play();
		}
		
		if (m_particlesActives)
		{
			particleSystem.Play();
		}
		
		m_gameState.m_trajectory.enabled = true;
    }
}
