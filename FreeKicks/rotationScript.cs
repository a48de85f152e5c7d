using UnityEngine;

public class rotationScript : MonoBehaviour
{
	public float m_angleIncrement = 3.0f;
	
	private float m_angle;
	
	// Update is called once per frame
	void Update ()
	{
		// The angle grows by m_angleIncrement degrees per second, so the speed does not depend on
		// the frame rate.
		m_angle += m_angleIncrement * Time.deltaTime;
		transform.localRotation = Quaternion.AngleAxis(m_angle, Vector3.up);
	}
}
