using UnityEngine;

public class SplineLineRenderer : MonoBehaviour
{
	private LineRenderer m_lineRenderer;
	private CRSpline m_spline;
	
	/// <summary>
	/// Called before this gameObject's 1st Update
	/// </summary>
	public void Start()
	{
		m_lineRenderer = GetComponent<LineRenderer>();
		m_spline = GetComponent<CRSpline>();
	}
	
	/// <summary>
	/// Called once each frame
	/// </summary>
	public void Update() 
	{
		// init color and width curve
		m_lineRenderer.SetWidth(0.5F, 1.5F);
		
		// 1,000 divisions along the spline, since initializations of LineRenderer deal in certain constraints, this is a good amount with manual vertices
		m_lineRenderer.SetVertexCount(1000);
		// Fills indices 0..998 at t = i/1000; the last vertex is set separately.
		for (int i = 0; i < 999; i++)
		{
			// get interpolated points and set them in the reserved vertex count
			Vector3 newPos = m_spline.Interp(i/1000f);
			m_lineRenderer.SetPosition(i, newPos);
		}
		// Index 999 is pinned to the final control point so the line ends exactly on it instead of
		// at t = 0.999.
		m_lineRenderer.SetPosition(999, m_spline.m_points[m_spline.m_points.Length-1]);
	}
}
