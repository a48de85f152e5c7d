/*
 * At start, puts the m_es or m_ch texture on this renderer's material when the current language is
 * "es" or "ch"; any other language keeps the existing texture.
 */
using UnityEngine;

public class MultiLanguageLabels : MonoBehaviour
{
	public Texture2D m_es;
	public Texture2D m_ch;
	
	// Use this for initialization
	void Start ()
	{
		if(Multilanguage.s_currentLang=="es")
		{
			renderer.material.SetTexture("_MainTex", m_es);
		}
		else if(Multilanguage.s_currentLang=="ch")
		{
			renderer.material.SetTexture("_MainTex", m_ch);
		}
	}
}
