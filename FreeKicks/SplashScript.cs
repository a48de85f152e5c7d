/*
 * Starts ads, picks the text language from the system language, and then cycles a full-screen
 * background through splash images, each shown for m_duration seconds. After the last one, it
 * loads the "loading" scene with mainMenu as the next level. Update advances the sequence, and
 * OnGUI draws the current image, adding a loading icon once the last one has expired.
 */
using System;
using UnityEngine;

public class SplashScript : MonoBehaviour 
{
	public float m_duration = 8.0f;
	private float m_time;
	public GUIStyle m_style;
	private GUIStyle m_style2;
	public Texture2D m_loadingTexture;
		
	private Texture2D m_secondSplash;
	public Texture2D m_secondSplashIphone;
	public Texture2D m_secondSplashIpad;
	
	private Texture2D m_thirdSplash;
	public Texture2D m_thirdSplashIphone;
	public Texture2D m_thirdSplashIpad;
	public Texture2D m_thirdSplashIpadCH;	
	public Texture2D m_thirdSplashIphoneCH;
	
	public Texture2D m_initialSplashIpad;
	
	
	// Use this for initialization
	void Start () 
	{
		AdManager.init();
		AdManager.positionAd();
		AdManager.hideAd();

		// Only Spanish and Chinese get their own codes; every other system language falls back to
		// "en".
		string lang = Application.systemLanguage.ToString ();
		if (lang.ToLower() == "spanish")
		{
			lang = "es";
		}
		else if (lang.ToLower() == "chinese")
		{
			lang = "ch";
		}
		else
		{
			lang = "en";
		}
		
		Multilanguage.loadTexts (lang);
		
		m_style2 = new GUIStyle();

		m_secondSplash = m_secondSplashIphone;			
		
		// This reads s_currentLang after loadTexts, so it reflects the language just loaded.
		if (Multilanguage.s_currentLang == "ch")
		{
			m_thirdSplash = m_thirdSplashIphoneCH;			
		}
		else
		{
			m_thirdSplash = m_thirdSplashIphone;
		}
		
		m_time = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The step is chosen by comparing the current background texture. The inspector's starting
		// image moves to the second image, the second moves to the third, and the third loads the
		// next scene. At 8 seconds each, this takes about 24 seconds. While the third image is
		// showing, LoadLevel is called every frame until the scene changes.
		if(Time.time - m_time > m_duration)
		{
			if(m_style.normal.background == m_thirdSplash)
			{
				loadingScript.nextLevel = "mainMenu";
				Application.LoadLevel("loading");
			}
			else if(m_style.normal.background == m_secondSplash)
			{
				m_time = Time.time;
				m_style.normal.background = m_thirdSplash;
			}
			else
			{
				m_time = Time.time;
				m_style.normal.background = m_secondSplash;
			}
		}
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect (0.0f, 0.0f, Screen.width, Screen.height), string.Empty, m_style);
			
		if(Time.time - m_time >= m_duration && m_style.normal.background == m_thirdSplash)
		{
			// No GUI matrix is set here, so the icon is placed in raw pixels at its native size,
			// against the top-right corner.
			GUI.Label(new Rect (Screen.width - m_loadingTexture.width, 0f, 
			                    m_loadingTexture.width, m_loadingTexture.height), m_loadingTexture, m_style2);
			
		}
	}
}
