/*
 * Shows the tutorial images named in m_textures as full-screen pages, advancing one page per
 * mouse-button-0 press. After the last page, it fades to playMenu or mainMenu depending on
 * s_loadGame, which callers set before opening this scene.
 */
using System;
using UnityEngine;

public class TutorialScript : MonoBehaviour 
{
	private int m_index;
	public static bool s_loadGame = false;
	public string[] m_textures;
	
	public GUIStyle m_style;
	protected Texture2D m_texture;
	
	private Texture2D SetTexture(string textureName)
	{
		// Chinese loads a separate asset whose name has the suffix "_chinese" appended.
		if(Multilanguage.s_currentLang == "ch")
		{
			textureName = textureName + "_chinese";
		}
		
		Texture2D newTexture = (Texture2D) Resources.Load(textureName);
		
		// Unused assets are unloaded only when the page actually changes, so the previous page's
		// texture can be released.
		if(m_texture != newTexture)
		{
			m_texture = newTexture;
			Resources.UnloadUnusedAssets();
  			GC.Collect();
		}
		
		return m_texture;
	}
	
	// Use this for initialization
	void Start () 
	{
		// m_textures needs at least one entry.
		string textureName = m_textures[0];
			
		m_style.normal.background = SetTexture(textureName);
		m_index = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			m_index++;
			
			// Past the last page, the index keeps rising, and each further press starts the fade
			// again.
			if(m_index < m_textures.Length)
			{
				m_style.normal.background = SetTexture(m_textures[m_index]);
			}
			else
			{
				if (s_loadGame)
				{
					GetComponent<CameraFade>().StartFade (Color.black, 1.0f, "playMenu");
				}
				else
				{
					GetComponent<CameraFade>().StartFade (Color.black, 1.0f, "mainMenu");
				}
			}
		}
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect (0.0f, 0.0f, Screen.width, Screen.height), string.Empty, m_style);
	}
}
