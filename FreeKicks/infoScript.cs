using UnityEngine;

public class infoScript : MonoBehaviour {
	
	// Reference screen size (iPhone 4” display, 960x640 pixels).
	private const float REFERENCE_WIDTH = 960f;
	private const float REFERENCE_HEIGHT = 640f;
	
	// Coordinates are based on 960x640 images.
	
	// Top bar.
	private const float TOP_X = 0f;
	private const float TOP_Y = 0f;
	private const float TOP_W = REFERENCE_WIDTH;
	private const float TOP_H = 95f;
	
	// Bottom bar.
	private const float BOTTOM_X = 0f;
	private const float BOTTOM_W = REFERENCE_WIDTH;
	private const float BOTTOM_H = 100f;
	/// <summary>
	/// 640 - 100 = 540, which pins the bar to the bottom edge of the reference screen.
	/// </summary>
	private const float BOTTOM_Y = REFERENCE_HEIGHT - BOTTOM_H;
	
	// Background.
	private const float BKG_X = 0f;
	private const float BKG_Y = 95f;
	private const float BKG_W = REFERENCE_WIDTH;
	private const float BKG_H = 765f;
	
	// DORNETEC logo.
	private const float DORNETEC_X = 832f;
	private const float DORNETEC_Y = 16f;
	private const float DORNETEC_W = 100f;
	private const float DORNETEC_H = 78f;
	
	// Coin.
	private const float COIN_X = 790f;
	private const float COIN_Y = 28f;
	private const float COIN_SIZE = 40f;
	
	// Home.
	private const float HOME_X = 20f;
	private const float HOME_Y = 12f;
	private const float HOME_W = 115f;
	private const float HOME_H = 92f;
	
	private float m_horizontalFactor;
	private float m_verticalFactor;
	
	// Styles.
	public GUIStyle m_topStyle;
	public GUIStyle m_bottomStyle;
	public GUIStyle m_style;
	
	// Textures.
	public Texture2D m_topTexture;
	public Texture2D m_bottomTexture;
	public Texture2D m_dornetecLogo;
	public Texture2D m_home;
	
	// Use this for initialization
	void Start () {
		m_topStyle.normal.background = m_topTexture;
		
		// This replaces any style assigned in the Inspector, so only the background set on the
		// next line applies.
		m_bottomStyle = new GUIStyle();
		m_bottomStyle.normal.background = m_bottomTexture;

		// Factors are computed once here, so a resolution change after Start is not picked up.
		// Example: 1136x640 gives 1136/960 ≈ 1.183 across and 640/640 = 1.0 down, so a non-3:2
		// screen stretches the layout unevenly.
		m_horizontalFactor = Screen.width / REFERENCE_WIDTH;
		m_verticalFactor = Screen.height / REFERENCE_HEIGHT;
	}
	
	void OnGUI() {
		
		Matrix4x4 matrix = Matrix4x4.identity;
		matrix = matrix * Matrix4x4.Scale(new Vector3(m_horizontalFactor, m_verticalFactor, 1));	
		// The matrix is set before any drawing in each OnGUI call, so every Rect below is in
		// 960x640 reference units.
		GUI.matrix = matrix;
				
		// Top.
		GUI.Label(new Rect(TOP_X, TOP_Y, TOP_W, TOP_H), Multilanguage.getLocalizedString("INFO"), m_topStyle); 
		GUI.Label(new Rect(DORNETEC_X, DORNETEC_Y, DORNETEC_W, DORNETEC_H), m_dornetecLogo, m_style);
		
		// Bottom.
		GUI.Label(new Rect(BOTTOM_X, BOTTOM_Y, BOTTOM_W, BOTTOM_H), "", m_bottomStyle);
		
		// Home button.
		Rect homeRect = new Rect(HOME_X, HOME_Y, HOME_W, HOME_H);
		if (GUI.Button(homeRect, m_home, m_style)) {
			// This needs a CameraFade component on the same GameObject. It fades to black over 1
			// and then goes to the "mainMenu" scene.
			this.GetComponent<CameraFade>().StartFade(Color.black, 1, "mainMenu");
		}
		
		// Content.
		GUI.Label(new Rect(0, 0, REFERENCE_WIDTH, REFERENCE_HEIGHT), "Copyright 2012 Northwind Studio, S.L.\n\nAll Rights Reserved.", m_style);
	}
}
