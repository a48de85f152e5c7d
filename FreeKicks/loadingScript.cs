/*
 * Loading screen: it picks a random localized tip, calls Application.LoadLevel with nextLevel, and
 * shows a language-specific background with the tip. It also stops the music and frees unused
 * assets, and it draws in the same scaled 960x640 layout as the other screens.
 */
using UnityEngine;

public class loadingScript : MonoBehaviour {

	/// <summary>
	/// Set by other scenes before they fade here; the level selection screen sets "inGame".
	/// </summary>
	public static string nextLevel="inGame";
	private const float REFERENCE_WIDTH = 960;
	private const float REFERENCE_HEIGHT = 640;
	private const float TIP_X = 30;
	private const float TIP_Y = 315;
	private const float TIP_W = 890;
	private const float TIP_H = 190;
	public Font m_chineseFont;
	
	private float m_horizontalFactor, m_verticalFactor;
	
	public GUIStyle m_style;
	public GUIStyle m_style2;

	public string[] m_tips;
	private string m_tip;
	
	void Start () {
		
		// The integer Random.Range excludes its maximum, so the index runs 0 to Length-1.
		m_tip = Multilanguage.getLocalizedString(m_tips[Random.Range(0,m_tips.Length)]);
		
		Application.LoadLevel(nextLevel);
		
		//calculate scale factors of this screen
		m_horizontalFactor = Screen.width/REFERENCE_WIDTH;
		m_verticalFactor = Screen.height/REFERENCE_HEIGHT;
		
		string path = "Background_Tip";
		// For example, "es" loads "Background_Tip_Spanish"; other languages keep the plain
		// "Background_Tip".
		if(Multilanguage.s_currentLang=="es")
			path+="_Spanish";
		else if(Multilanguage.s_currentLang=="ch")
			path+="_Chinese";
		
		m_style.normal.background = (Texture2D) Resources.Load(path,typeof(Texture2D));
		
		MusicScript.m_musicAudio.Stop();
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		if(Multilanguage.s_currentLang=="ch")
		{
			m_style2.font=m_chineseFont;
		}
	}
	
	void OnGUI()
	{
		Matrix4x4 matrix = Matrix4x4.identity;
        matrix *= Matrix4x4.Scale( new Vector3(m_horizontalFactor, m_verticalFactor, 1));
        GUI.matrix = matrix;
		
		GUI.Label( new Rect(0, 0, REFERENCE_WIDTH, REFERENCE_HEIGHT), string.Empty, m_style );
		GUI.Label( new Rect(TIP_X, TIP_Y, TIP_W, TIP_H), m_tip, m_style2 );
	}
}
