/*
 * Keeps a trail of recent positions in a LineRenderer. Each physics step shifts the stored points
 * one slot toward index 0 and appends a new last point. With constraints on, the new point stays
 * put for moves shorter than m_minDistance. It takes the object's position when the turn is under
 * m_maxAngle and the move is under m_maxDistance. Otherwise it moves only 30% of the way toward
 * the object.
 */
using UnityEngine;

public class TimedTrailRenderer : MonoBehaviour
{	
	public int m_elements;
	private LineRenderer m_lineRenderer;
    public Vector3[] m_vertices;
	
	public bool m_activeConstraints = true;
	public float m_minDistance = .5f;
	public float m_maxDistance = 5f;
	public float m_maxAngle = 45f;
	
	private void Start()
	{
		m_vertices = new Vector3[m_elements];
		reset();
	}
	
	public void reset()
	{
		m_lineRenderer = GetComponent<LineRenderer>();
        m_lineRenderer.SetVertexCount(m_elements);
		for (int i = 0; i < m_elements; i++)
		{
			m_vertices[i] = transform.position;
			m_lineRenderer.SetPosition(i, m_vertices[i]);
		}
	}
	
	private void FixedUpdate()
	{
		// update points
		for (int i = 0; i < (m_elements-1); i++)
		{
			m_vertices[i] = m_vertices[i+1];
		}
		if (m_activeConstraints)
		{
			// Indexing back to m_elements-3 needs at least three elements; prevDir is the last
			// stored segment.
			Vector3 prevDir = m_vertices[m_elements-2] - m_vertices[m_elements-3];
			Vector3 currentDir = (transform.position - m_vertices[m_elements-2]);
			if (Vector3.SqrMagnitude(currentDir) < (m_minDistance*m_minDistance))
			{
				m_vertices[m_elements-1] = m_vertices[m_elements-2];
			}
			else if ((Mathf.Abs(Vector3.Angle(prevDir, currentDir)) < m_maxAngle) && (Vector3.SqrMagnitude(currentDir) < (m_maxDistance*m_maxDistance)) )
			{
				m_vertices[m_elements-1] = transform.position;
			}
			else
			{
				m_vertices[m_elements-1] = m_vertices[m_elements-2] + 0.3f*currentDir;
			}
		}
		else
		{
			m_vertices[m_elements-1] = transform.position;
		}
		for (int i = 0; i < m_elements; i++)
		{
			m_lineRenderer.SetPosition(i, m_vertices[i]);
		}
	}
}
