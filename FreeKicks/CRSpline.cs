using UnityEngine;

/// <summary>
/// A Catmull-Rom path through m_points: Interp(0) is the first point, Interp(1) the last, and t
/// is spread evenly over the segments between them. The first and last points stand in for the
/// missing outer control points, so the path starts and ends on them.
/// </summary>
public class CRSpline : MonoBehaviour
{
	public Vector3[] m_points;

	public void SetPoints(Vector3[] points)
	{
		m_points = points;
	}

	public Vector3 Interp(float t)
	{
		int last = m_points.Length - 1;
		if (last < 0)
		{
			// No points: the path is where the object stands.
			return transform.position;
		}
		if (last == 0)
		{
			return m_points[0];
		}

		// Example: 5 points give 4 segments, so t = 0.6 is 40% of the way along segment 2.
		float u = Mathf.Clamp01(t) * last;
		int i = Mathf.Min((int)u, last - 1);
		float s = u - i;

		Vector3 p0 = m_points[Mathf.Max(i - 1, 0)];
		Vector3 p1 = m_points[i];
		Vector3 p2 = m_points[i + 1];
		Vector3 p3 = m_points[Mathf.Min(i + 2, last)];

		return 0.5f * ((2.0f * p1)
			+ (p2 - p0) * s
			+ (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * (s * s)
			+ (3.0f * p1 - p0 - 3.0f * p2 + p3) * (s * s * s));
	}
}
