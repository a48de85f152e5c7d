using UnityEngine;

/// <summary>
/// The end scene: the cup won over the 18 levels and the side it was won with. A tap anywhere
/// goes back to the main menu.
/// </summary>
public class FinalSceneScript : MonoBehaviour
{
	public enum CUP_TYPES { CUP_TYPE_GOLD, CUP_TYPE_SILVER, CUP_TYPE_BRONZE };

	/// <summary>
	/// Set by ResultsMenu.updateFinalScene from the stars of every level.
	/// </summary>
	public static CUP_TYPES s_CupType;

	/// <summary>
	/// True when the cup was won on the goalkeeper (Obvetra) side.
	/// </summary>
	public static bool s_casillasTeamSelected;

	private const float REFERENCE_WIDTH		= 960.0f;
	private const float REFERENCE_HEIGHT	= 640.0f;

	private const float CUP_Y				= 220.0f;
	private const float SIDE_Y				= 320.0f;
	private const float LABELS_H			= 100.0f;

	private float m_horizontalFactor;
	private float m_verticalFactor;

	public GUIStyle m_style;

	void Start ()
	{
		m_horizontalFactor = Screen.width / REFERENCE_WIDTH;
		m_verticalFactor = Screen.height / REFERENCE_HEIGHT;
	}

	void OnGUI ()
	{
		Matrix4x4 matrix = Matrix4x4.identity;
		matrix *= Matrix4x4.Scale(new Vector3(m_horizontalFactor, m_verticalFactor, 1));
		GUI.matrix = matrix;

		string cup;
		switch (s_CupType)
		{
		case CUP_TYPES.CUP_TYPE_GOLD:
			cup = "GOLD CUP";
			break;
		case CUP_TYPES.CUP_TYPE_SILVER:
			cup = "SILVER CUP";
			break;
		default:
			cup = "BRONZE CUP";
			break;
		}

		string side = s_casillasTeamSelected ? "GOALKEEPER" : "STRIKER";

		GUI.Label(new Rect(0.0f, CUP_Y, REFERENCE_WIDTH, LABELS_H), Multilanguage.getLocalizedString(cup), m_style);
		GUI.Label(new Rect(0.0f, SIDE_Y, REFERENCE_WIDTH, LABELS_H), Multilanguage.getLocalizedString(side), m_style);

		// The whole screen is the button back.
		if (GUI.Button(new Rect(0.0f, 0.0f, REFERENCE_WIDTH, REFERENCE_HEIGHT), string.Empty, m_style))
		{
			GetComponent<CameraFade>().StartFade(Color.black, 1.0f, "mainMenu");
		}
	}
}
