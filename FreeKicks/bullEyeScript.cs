/*
 * Awards m_score through gameState.setCurrentCoins when the ball enters this trigger in the kicked
 * state, and shows m_pointTexture on the label only when that call returns true.
 */
using UnityEngine;

public class bullEyeScript : MonoBehaviour
{
	public GameObject m_ball;
	public gameState m_gameState;
	public int m_score;
	public GameObject m_pointsTextureLabel;
	public Texture2D m_pointTexture;
	
	void OnTriggerEnter(Collider other) 
	{
        GameObject go = other.gameObject;
		if ((go == m_ball) && (m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_KICKED))
		{
			if(gameState.setCurrentCoins(m_score))
			{
				m_pointsTextureLabel.renderer.material.SetTexture("_MainTex",m_pointTexture);
			}
		}
	}
}
