/*
 * Holds a shop item's data and loads its two textures from Resources. getImage and getTexture
 * return null until loadImages has loaded them.
 */
using UnityEngine;

public class Item 
{
	private Texture2D m_img,m_texture;
	
	public string m_imgName;
	public string m_textureName;
	public string m_description;
	
	
	public ITEM_STATE m_state;
	public int m_instances;
	
	public ITEM_TYPE m_type;
	public int m_price;
	public ENCHANCEMENT_TYPE m_enchancementType;
	public int m_enchancementPercentage;
	public int m_id;
	
	/// <summary>
	/// Colour components default to 1, which is full intensity.
	/// </summary>
	public float m_r = 1.0f;
	public float m_g = 1.0f;
	public float m_b = 1.0f;
	
	public Texture2D getImage()
	{
		return m_img;	
	}
	
	public Texture2D getTexture()
	{
		return m_texture;	
	}
	
	public void loadImages()
	{
		if (m_imgName != string.Empty)
		{
			m_img = (Texture2D)Resources.Load(m_imgName,typeof(Texture2D));	
		}		

		if (m_textureName != string.Empty)
		{
			m_texture = (Texture2D)Resources.Load(m_textureName,typeof(Texture2D));	
		}		
	}
}
