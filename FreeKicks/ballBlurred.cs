using UnityEngine;

public class ballBlurred : MonoBehaviour 
{	
	private int m_index;
	public GameObject[] m_balls;
	public Vector3[] m_positions;
	
	public float m_desactivationMagnitude = 250f;
	
	private void Start () 
	{
		m_index = 0;
		// One extra slot so the newest position, which the ball itself occupies, is never given to
		// a ghost.
		m_positions = new Vector3[m_balls.Length+1];
		for (int i = 0; i < m_positions.Length; i++)
		{
			m_positions[i] = transform.position;
		}
	}
	private void Update () 
	{
		m_positions[m_index] = transform.position;
		m_index = (m_index+1)%m_positions.Length;
		
		int auxIndex = (m_index + m_positions.Length - 1) % m_positions.Length;
		// Walks backwards from the slot before the newest, so m_balls[0] lands on the previous
		// position and later ghosts on older ones.
		for (int i = 0; i < m_balls.Length; i++)
		{
			auxIndex--;
			if (auxIndex < 0)
			{
				auxIndex = m_positions.Length-1;
			}
			
			GameObject go = m_balls[i];
			
			go.active = true;
			go.transform.position = m_positions[auxIndex];
		}
		
		// Compared against squared speed, so 250 means about 15.8 units per second.
		if (rigidbody.velocity.sqrMagnitude < m_desactivationMagnitude)
		{
			for (int i = 0; i < m_balls.Length; i++)
			{
				m_balls[i].active = false;
			}
		}
	}
}
