using System;
using UnityEngine;

public class barrier : MonoBehaviour
{

		//	sistemele de coordonate si divizarile lor sunt un galimatia total.
		//	strafiste uitandu-te de la portar,
	public GameObject m_ball;
	

	public enum BarrierStates
	{
		BARRIER_STATE_IDLE,
		BARRIER_STATE_JUMPING
	};
	
	

	
	BarrierStates m_state ;	

	const float MAX_DISPLACEMENT = 1.5f;
	


	Vector3 m_targetPosition;
	//	initial zidulul e in pozitie deoarece e barier-ul initial-
	Vector3 m_initialPos;
	
	
	
	float m_animTime;

	Vector3 m_initialLocalPos;
		
		//	initial local position este e relativ la parinte	
		//	in parallel world fiecare zid trebuie sa stie unde e pozitetul lui ,
		//	ca sa poata repozitiona zidul aici-
	
	//	-----------------------------
	
	
	
	public int m_id = 0;

	public replayScript m_replayScript = null;
	
	public gameState m_gameState = null;

	
	// Use this for initialization
	void  Start ()
	{
		
				//	initial, zidulul este Local pozitionat cu parintele sau-
		m_initialLocalPos = transform.localPosition;

		m_state = BarrierStates.BARRIER_STATE_IDLE;
		
		// Gives 0 to 4, so the first idle switch comes after 1 to 5 seconds.
		m_animTime = UnityEngine.Random.Range(0, 5);
		
	
	}

	void setAnimation(string name, bool blend)
	{
		if (blend) 
		{
			animation.CrossFade(name);
		}
		else
		{
			animation.Play(name, PlayMode.StopAll);
		}
		
		if(m_replayScript.isRecording())
		{
			// m_replayScript must be assigned, since it starts null.
			m_replayScript.recordAnimEvent(name, blend, m_id+1);
		}
	}	

	
		
		
		
		
		


	public void reset(Transform t)
	{
		transform.localPosition = m_initialLocalPos;

		
		// t should be the parent, so this world point matches the local position set above.
		m_initialPos = t.TransformPoint(m_initialLocalPos);


			
		m_state = BarrierStates.BARRIER_STATE_IDLE;
		

		transform.position = m_initialPos;
		
		m_targetPosition = m_initialPos;
	}

	void FixedUpdate ()
	{ 
		// During replay, recorded events drive the animation instead.
		if (m_gameState.replay())
						return;

				
		

		switch (m_state) {
		case BarrierStates.BARRIER_STATE_IDLE:
								
								//	getting the ball postition in the barrier space coordinates system
				Vector3 ballLocalPosition =  transform.InverseTransformPoint(m_ball.transform.position);
			// A squared speed of 0.2 means a speed of about 0.45.
			if(m_ball.rigidbody.velocity.sqrMagnitude > 0.2f)
			{
				// Random.Range with ints excludes the maximum, so this is a 5-in-20 (25%) chance
				// per fixed step.
				if(UnityEngine.Random.Range(0,20)<5)
				{
				
					// Only a ball within 0.3 of the barrier origin and above it triggers a
					// reaction.
					if (ballLocalPosition.sqrMagnitude < 0.3f * 0.3f && ballLocalPosition.y > 0.0f) 
					{
								
						if (ballLocalPosition.y < collider.bounds.extents.y * 2.0f) {
										// A low ball gets a cover move instead of a jump. Between
										// -0.01 and 0.01 on x, no animation is chosen.
										if (ballLocalPosition.y < 0.02f) {
												if (ballLocalPosition.x < -0.01f) {

														setAnimation ("coverright", true);

												} else if (ballLocalPosition.x > 0.01f) {

														setAnimation ("coverleft", true);
											
												}
					
										} else if (UnityEngine.Random.Range (0, 2) == 0) {

												setAnimation ("jumpup1", true);
					
										} else {

												setAnimation ("jumpup2", true);
					
										}

										// Neither update handles JUMPING, so the barrier stops
										// drifting and reacting until reset puts it back to IDLE.
										// This also happens when the ball sits in the dead zone
										// and no cover animation plays.
										m_state = BarrierStates.BARRIER_STATE_JUMPING;
								}
					}
				}
			}
				break;
		
	
		}
	}	

	// Update is called once per frame
	void  Update ()
	{ 
		//	exit while in replay-mod
		if (m_gameState.replay())
						return;





		switch (m_state) {
			

						
						//	from original position to target transition-
						//	barrier is in IDLE position	

		case BarrierStates.BARRIER_STATE_IDLE:	
				
				Vector3 displacement = m_targetPosition - transform.position;
				// Each frame covers deltaTime of the remaining gap. A 1.0 gap at 60 fps closes by
				// about 0.017, so the target is approached but never exactly met.
				transform.position = transform.position + displacement * Time.deltaTime;




				m_animTime += Time.deltaTime;
			
				if (m_animTime > 5.0f)
				{
								switch(UnityEngine.Random.Range(0,3)) {
									case 0 :
										setAnimation("idle1", true);
										break ;
									case 1 :
										setAnimation("idle2", true);
										break ;
									default :
										setAnimation("idle3", true);
										break ;
									
								}		
								// Gives 0 to 2, so later idles come every 3 to 5 seconds.
								m_animTime = UnityEngine.Random.Range(0,3);
								
							
							
							
						
				}				
				
				
				
				
				break;

				
				

		}
	}
	
				

		
	public void move(float f)
	{				
		Vector3 target = m_targetPosition + transform.right * f;
	 
		// A step that would reach MAX_DISPLACEMENT from the start spot is dropped whole, not
		// clamped, so one large step past the limit leaves the target unchanged.
		if(Vector3.Distance(m_initialPos,target)<MAX_DISPLACEMENT){
			m_targetPosition = target;
		}
	}
	

		


	public float getDisplacement()
	{
				//	displacement is how much as the barrier moved already, along Vector.right of the barrier
				Vector3 v = m_targetPosition - m_initialPos;
				float signFloat = Vector3.Dot (transform.right, v);
				// Signed fraction of MAX_DISPLACEMENT, positive toward transform.right. A target
				// 0.75 to the right gives 0.5. move keeps the distance under 1.5, so the result
				// stays inside -1..1.
				return Mathf.Sign (signFloat) * v.magnitude / MAX_DISPLACEMENT;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.gameObject == m_ball)
		{
		}
	}

}
