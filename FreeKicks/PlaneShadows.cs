using UnityEngine;

/// <summary>
/// Shows or hides a model's planar shadow, a flat object drawn on the ground under it.
/// gameState switches it along with the model, after the model itself is (de)activated.
/// </summary>
public class PlaneShadows : MonoBehaviour
{
	/// <summary>
	/// The shadow plane; a model without one has nothing to switch.
	/// </summary>
	public GameObject m_shadow;

	public void setActive(bool active)
	{
		if (m_shadow)
		{
			m_shadow.active = active;
		}
	}
}
