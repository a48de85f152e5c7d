using UnityEngine;

/// <summary>
/// Fades the whole screen to a colour over some seconds, then loads a scene. Menus call
/// StartFade when they leave; a second call during a fade is ignored, so the first choice wins.
/// </summary>
public class CameraFade : MonoBehaviour
{
	private Color	m_color;
	private float	m_duration;
	private string	m_levelName;
	private float	m_alpha;
	private bool	m_fading;

	public void StartFade(Color color, float duration, string levelName)
	{
		if (m_fading)
		{
			return;
		}
		m_color = color;
		m_duration = duration;
		m_levelName = levelName;
		m_alpha = 0.0f;
		m_fading = true;
	}

	void Update()
	{
		if (!m_fading)
		{
			return;
		}

		if (m_duration > 0.0f)
		{
			m_alpha += Time.deltaTime / m_duration;
		}
		else
		{
			m_alpha = 1.0f;
		}

		if (m_alpha >= 1.0f)
		{
			m_alpha = 1.0f;
			m_fading = false;
			Application.LoadLevel(m_levelName);
		}
	}

	void OnGUI()
	{
		if (m_alpha > 0.0f)
		{
			// Drawn last, over the menu, in screen pixels whatever matrix the menu set.
			GUI.depth = -1000;
			GUI.matrix = Matrix4x4.identity;
			Color previous = GUI.color;
			GUI.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * m_alpha);
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), Texture2D.whiteTexture);
			GUI.color = previous;
		}
	}
}
