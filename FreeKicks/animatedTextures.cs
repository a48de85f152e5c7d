/*
 * Loads numbered textures from Resources and cycles them as the renderer's main texture, one frame
 * every m_movieSpeed seconds, looping without end.
 */
using System.Collections;
using UnityEngine;

public class animatedTextures : MonoBehaviour
{
	public Texture[] m_movieFrames;
	
	public int m_size;
	public string m_textureNames;
	
	private int m_index;
	
	public float m_movieSpeed = .1f;

	private void Start()
	{
		m_movieFrames = new Texture[m_size];
		for (int i = 0; i < m_size; i++)
		{
			string frameName;
			// Indices below 10 get a leading zero: frame 3 loads m_textureNames + "03", frame 12
			// loads m_textureNames + "12".
			if (i < 10)
			{
				frameName = m_textureNames + "0" + i;
			}
			else
			{
				frameName = m_textureNames + i;
			}
			m_movieFrames[i] = (Texture2D)Resources.Load(frameName);
		}
		m_index = 0;
		
		StartCoroutine(PlayThisMovie());
	}
	
	private IEnumerator PlayThisMovie()
	{
		if (renderer)
		{
			while (true)
			{
				renderer.material.SetTexture("_MainTex",m_movieFrames[m_index]);
				m_index = (m_index+1)%m_movieFrames.Length;
				
				yield return new WaitForSeconds(m_movieSpeed);
			}
		}
	}
}
