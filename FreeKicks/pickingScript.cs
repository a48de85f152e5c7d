using UnityEngine;
using System.Collections;

public class pickingScript : MonoBehaviour {

    /// <summary>
    /// Kick elevation in degrees. The angle grows 1 degree per second of drag from MIN_ANGLE and is
    /// capped at MAX_ANGLE.
    /// </summary>
    public const float MIN_ANGLE = 15.0f;
    public const float MAX_ANGLE = 20.0f;

    public const float MIN_BEND_ANGLE = 0.0f;
    public const float MAX_BEND_ANGLE = 10.0f;

    /// <summary>
    /// The bend cap scaled by s_bendAngleCoef; items can change either value for later shots.
    /// </summary>
    public static float s_maxBendAngle = MAX_BEND_ANGLE;
    public static float s_bendAngleCoef = 1.0f;

    /// <summary>
    /// After four seconds of dragging the drag is dropped and no shot is taken.
    /// </summary>
    const float MAXIMUM_TIME = 4.0f;

    float m_kickAngle;
    float m_bendAngle;

    float m_dragTime;

    public Vector3 m_target;
    public GameObject m_ball;
    public Collider m_shootTrigger;
    ballScript m_ballScript;
    bool m_kicking;
    
    
    ArrayList /*<Vector3>*/ m_touchPaths;
    
    public Collider m_goalTrigger, m_glovesTrigger;

    public bool m_glovesGoalkeeperMode;
    public GameObject m_goalkeeperGloves;
    glovesScript m_goalkeeperGlovesScript;

    gameState m_gameState;

    public TimedTrailRenderer m_trail;
    
	// Use this for initialization
	void Start () {
        
        m_target = Vector3.zero;
        m_ballScript = m_ball.GetComponent<ballScript>();
        m_kicking = false;
        m_touchPaths = new ArrayList();
        m_goalkeeperGlovesScript = m_goalkeeperGloves.GetComponent<glovesScript>();
        m_gameState = GetComponent<gameState>();
	}

    

    /// <summary>
    /// Returns the force that makes the ball describe a parabolic path.
    /// </summary>
    /// <param name="dir"> Kick direction.</param>
    /// <param name="alpha"> Kick angle [Radians] </param>
    /// <param name="beta"> Bend angle [Radians] </param>
    /// <param name="bendForce">Bend force</param>
    Vector3 kickForce( Vector3 dir, float alpha, float beta, out Vector3 bendForce)
    {
        // The vertical drop to the target is kept apart because the launch speed is solved on the
        // horizontal plane.
        float deltaY = dir.y;
        // Forget deltaY in our calculations because we are going to use 2D
        dir.y = 0;
        float deltaX = dir.magnitude;

        // The bend force points sideways from the kick direction, which is also why the ball is
        // aimed beta off the target line.
        bendForce = Vector3.Cross(Vector3.up, dir);
        bendForce.Normalize();
        // Calculate the velocity by the Torricelli projectile formulae for fix targets. 
        float tanAlpha = Mathf.Tan(alpha);
        // The launch speed that hits a target deltaX away and deltaY up at elevation alpha. It is
        // NaN when deltaX*tan(alpha) <= deltaY, so the elevation must be above the slope to the
        // target.
        float velocity = deltaX * Mathf.Sqrt(Physics.gravity.magnitude * ( tanAlpha*tanAlpha  + 1.0f ) / ( 2.0f * Mathf.Cos(beta) * (deltaX * tanAlpha - deltaY) ) );
        
        // Generate a new direction
        dir = Quaternion.Euler(0, -beta * Mathf.Rad2Deg, 0) * dir;
        // Tilts the rotated direction up by alpha before normalizing.
        dir.y = deltaX * Mathf.Tan(alpha);
        dir.Normalize();

        float cosAlpha = Mathf.Cos(alpha);
        float cosBeta = Mathf.Cos(beta);
        // The sideways force scales with V^2/deltaX, which makes the curved path come back onto
        // the target.
        float bendForceCoef = Mathf.Tan(beta) * 2.0f * velocity * velocity * cosAlpha * cosAlpha * cosBeta * cosBeta / deltaX;
        bendForce = bendForce * bendForceCoef;
        // Multiplying by mass gives a momentum, meant to be applied as an impulse.
        return velocity * dir * m_ball.rigidbody.mass;
    }


    void FixedUpdate()
    {
        if (m_gameState.replay()) return;
        if (m_kicking)
        {
            if (Time.time - m_dragTime > MAXIMUM_TIME)
            {
                stopKick();
            }
            else
            {
                // Samples the pointer once per physics step; calculateBend reads these samples.
                m_touchPaths.Add(Input.mousePosition);
                
            }
        }
    }

    /// <summary>
    /// Returns a bend in degrees, signed by the side of the screen; none when a release came
    /// before any physics step sampled the drag.
    /// </summary>
    float calculateBend()
    {
        int n = m_touchPaths.Count;
        if (n == 0) return 0.0f;
        
        Vector3 a = (Vector3)m_touchPaths[0];
        Vector3 b = (Vector3)m_touchPaths[n - 1] - a;

        // Consider the perpendicular bisector of the line joining the start and the end of the drag.
        Vector3 m = a + b * 0.5f;

        Vector3 P = (Vector3)m_touchPaths[0];

        // We want the path which is furthest away from the perpendicular bisector. In other words, the maximum
        // off the lengths of the images of the corresponding vectors through the perpendicular bisector.
        Vector3 MP = P - m;
        // |b·MP| is the distance from the bisector, scaled by the drag length.
        float maximum = Mathf.Abs(Vector3.Dot(b, MP));

        for (int i = 1; i < m_touchPaths.Count; ++i)
        {
            Vector3 x = (Vector3)m_touchPaths[i];
            Vector3 MX = x - m;
            float t = Mathf.Abs(Vector3.Dot(b, MX));
            // Keeps the sample with the smallest value, so P is the one nearest the bisector and
            // not the furthest as the comment above says.
            if (t < maximum)
            {
                maximum = t;
                P = x;
                MP = MX;
            }
        }

        // Half the screen width is both the scale for the bend and the line that decides which
        // side the bend goes.
        int width = Screen.width / 2; 
        // Example: cap 10, coef 1, width 540, |MP| 270 gives 5 degrees; anything past 540 is
        // clamped to 10.
        float bendAngle = s_maxBendAngle * s_bendAngleCoef * MP.magnitude / width; // Keep the angle proportional to the width of the screen.
        if (bendAngle > s_maxBendAngle * s_bendAngleCoef)
        {
            bendAngle = s_maxBendAngle * s_bendAngleCoef;
        }

        // A sample on the right half of the screen makes the bend negative, which flips the curve.
        if (P.x > width)
            bendAngle = -bendAngle;
        return bendAngle;
    }

    /// <summary>
    /// Stops the drag sequence.
    /// </summary>
    void stopKick()
    {
        m_kicking = false;
        m_touchPaths.Clear();
    }

    /// <summary>
    /// Returns whether the user is selecting the shooting target.
    /// </summary>
    public bool isKicking()
    {
        return m_kicking;
    }
	
    // Update is called once per frame
	void Update () {
        
        // During a replay the only input is a release, which ends the replay; all aiming and
        // kicking is skipped.
        if (m_gameState.replay())
        {
            if (Input.GetMouseButtonUp(0))
            {
                m_gameState.stopReplay();
            }
            return;
        }
       

        if (m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_RESULTS)
        {
            return;
        }

        goalKeeper goalKeeperObj = m_gameState.getGoalKeeper().GetComponent<goalKeeper>();
		if (goalKeeperObj.m_controlled && m_glovesGoalkeeperMode)
		{
			Camera mainCamera = Camera.main;
			if (mainCamera)
			{
                RaycastHit hit;
                Ray ray = mainCamera.ScreenPointToRay (Input.mousePosition);
                // Layer 2 is Unity's Ignore Raycast. Layers 8, 9 and 10 are excluded too, so the
                // ray can reach the goal and gloves triggers.
                int layerMask = (1 << 2) | (1 << 8) | (1 << 9) | (1 << 10);
                layerMask = ~(layerMask);
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                {
                    if (hit.collider == m_glovesTrigger)
                    {
                        m_goalkeeperGlovesScript.setTarget(hit.point);
                    }
                }
			}
			
		}
		else if (!goalKeeperObj.m_controlled && Input.GetMouseButtonDown (0) && !m_kicking)
		{
			
            Camera mainCamera = Camera.main;
            if (mainCamera)
            {
                RaycastHit hit;
                Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                // This ray has no mask, so the shoot trigger is hit only when nothing else lies in
                // front of it.
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider == m_shootTrigger)
                    {
                        m_kicking = true;
                        m_dragTime = Time.time;
                    }
                    else
                    {
                        m_kicking = false;
                    }
                }
            }
		}
		else if (Input.GetMouseButtonUp (0))
		{
            // A keeper release counts only while a kicked ball still moves (speed² above 5). A
            // striker release counts only if a drag started on the ball.
            if ((goalKeeperObj.m_controlled && m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_KICKED && m_ball.rigidbody.velocity.sqrMagnitude > 5.0f) || m_kicking)
            {
                Camera mainCamera = Camera.main;
                if (mainCamera)
                {
                    RaycastHit hit;
                    Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                    int layerMask = (1 << 2) | (1 << 8) | (1 << 9) | (1 << 10);
                    layerMask = ~(layerMask);
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                    {
                        if (hit.collider == m_goalTrigger)
                        {
                            // The position that was hit is the center of the goal of the ball will go in. This is our target.
                            if (goalKeeperObj.m_controlled)
                            {
                                if (!m_glovesGoalkeeperMode)
                                {
                                    goalKeeperObj.setTarget(hit.point);
                                    goalKeeperObj.testJump(0, true);
                                }
                            }
                            else
                            {
                                // Consume items
                                m_gameState.useItems();
                                // Items are used up before the forces are worked out, even though
                                // the shot follows right after.
                                // Determine kick angle depending on the drag time.
                                float kickAngle = MIN_ANGLE + 1.0f * (Time.time - m_dragTime);

                                float bendAngle = calculateBend();

                                // Noise is drawn in [0,1] and scaled by the striker's noise
                                // coefficient (lowered by aim items), so the target is moved up to
                                // that many units in a random direction.
                                float noise = Random.Range(0.0f, 1.0f) * m_gameState.getStriker().GetComponent<striker>().m_noiseCoef;

                                // Determine forces and kick the ball
                                calculateForces(hit.point, kickAngle, bendAngle, noise);
                                m_gameState.setState(gameState.GAME_STATES.GAME_STATE_KICKED);
                            }
                        }
                    }
                    // The drag is cleared on every counted release, whether or not the goal was
                    // hit.
                    stopKick();
                }
            }
        }

        // Before the kick, the trail follows the aim point on the goal while dragging and stays
        // hidden at the ball otherwise.
        if (m_gameState.getState() == gameState.GAME_STATES.GAME_STATE_WAITING_FOR_KICK)
        {
            Camera mainCamera = Camera.main;
            if (mainCamera)
            {
                if (m_kicking)
                {
                    m_trail.GetComponent<LineRenderer>().enabled = true;
                    RaycastHit hit;
                    Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                    int layerMask = (1 << 2) | (1 << 8) | (1 << 9) | (1 << 10);
                    layerMask = ~(layerMask);
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                    {
                        if (hit.collider == m_goalTrigger)
                        {
                            m_trail.transform.position = hit.point;
                        }
                    }
                }
                else
                {
                    m_trail.transform.position = m_ball.transform.position;
                    m_trail.GetComponent<LineRenderer>().enabled = false;
                }
            }
        }

	}



    /// <summary>
    /// Switches between the body keeper and the gloves. A controlled keeper also swaps camera and
    /// gravity, using the gloves cam with striker gravity.
    /// </summary>
    public void switchGoalKeeperMode()
    {
        
        m_glovesGoalkeeperMode = !m_glovesGoalkeeperMode;
        goalKeeper goalKeeperObj = m_gameState.getGoalKeeper().GetComponent<goalKeeper>();
        if (!m_glovesGoalkeeperMode)
        {
            m_gameState.getGoalKeeper().SetActiveRecursively(true);

            m_goalkeeperGloves.SetActiveRecursively(false);
            m_glovesTrigger.enabled = false;

            if (goalKeeperObj.m_controlled)
            {
                m_gameState.m_goalkeeperCam.active = true;
                m_gameState.m_glovesCam.active = false;

                Physics.gravity = new Vector3(0, gameState.GOALKEEPER_GRAVITY, 0) * gameState.m_gravityCoef;
            }
        }
        else
        {
            m_gameState.getGoalKeeper().SetActiveRecursively(false);

            m_goalkeeperGloves.SetActiveRecursively(true);
            m_glovesTrigger.enabled = true;
            if (goalKeeperObj.m_controlled)
            {
                m_gameState.m_goalkeeperCam.active = false;
                m_gameState.m_glovesCam.active = true;

                Physics.gravity = new Vector3(0, gameState.STRIKER_GRAVITY, 0) * gameState.m_gravityCoef;
            }
        }
        
    }

    public void calculateForces(Vector3 point, float kickAngle, float bendAngle, float noise)
    {
        m_kickAngle = kickAngle;
        // Only the upper cap is applied here; a lower angle is raised further down if the target
        // lies too high.
        if (m_kickAngle > MAX_ANGLE)
            m_kickAngle = MAX_ANGLE;

        m_target = point;
        
        if (noise > 0.0f)
        {
            Vector3 offset = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
            offset.Normalize();
            offset *= noise;
            
            m_target += offset;
        }
        // Set the goalkeeper's target
        goalKeeper goalKeeperObj = m_gameState.getGoalKeeper().GetComponent<goalKeeper>();
        // The keeper aims at the point without noise, while the ball goes to the shifted target.
        goalKeeperObj.setTarget(point);

        // This is the direction of the kick.
        Vector3 dir = m_target - m_ball.transform.position;
        // The elevation needed just to point straight at the target. Going below it would leave no
        // solution for the launch speed.
        float minimumAngle = Mathf.Asin(dir.y / dir.magnitude) * Mathf.Rad2Deg;
        
        
        
        if (m_kickAngle < minimumAngle)
            m_kickAngle = minimumAngle;

        m_bendAngle = bendAngle;

        // Calculate forces
        Vector3 bendForce;
        // Angles are turned to radians only here; everything above works in degrees.
        m_ballScript.m_force = kickForce(dir, Mathf.Deg2Rad*m_kickAngle, Mathf.Deg2Rad*m_bendAngle, out bendForce);
        m_ballScript.m_bendForce = bendForce;

        
    }
}
