/*
 * Times how long the ball stays inside this trigger, using the shared gameState to score. After
 * more than half a second inside during a kicked shot it declares a goal; in the fail state it
 * makes the collider solid and cancels the ball's velocity instead.
 */
using UnityEngine;

public class goalTrigger : MonoBehaviour {

    float m_ballInsideTime;
    public GameObject m_gameState;
    gameState m_gameStateScript;

    public GameObject m_ball;

	// Use this for initialization
	void Start () {
        m_gameStateScript = m_gameState.GetComponent<gameState>();
        m_ballInsideTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (m_gameStateScript.getState() == gameState.GAME_STATES.GAME_STATE_FAIL)
        {
            collider.isTrigger = false;
        }
        else
        {
            collider.isTrigger = true; 
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject == m_ball)
        {
            m_ballInsideTime += Time.deltaTime;
            // The 0.5 s threshold counts from the last OnTriggerEnter reset, summed over
            // trigger-stay steps.
            if (m_ballInsideTime > 0.5f)
            {
                if (m_gameStateScript.getState() == gameState.GAME_STATES.GAME_STATE_KICKED)
                {
                    m_gameStateScript.setState(gameState.GAME_STATES.GAME_STATE_GOAL);
                }
                else if (m_gameStateScript.getState() == gameState.GAME_STATES.GAME_STATE_FAIL)
                {
                    m_ball.rigidbody.AddForce(-m_ball.rigidbody.velocity, ForceMode.VelocityChange);
                }
            }
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        // During a replay the timer is left as is, so replayed entries do not restart it.
        if (m_gameStateScript.replay()) return;
        if (other.gameObject == m_ball)
        {
            m_ballInsideTime = 0;
        }
    }

}
