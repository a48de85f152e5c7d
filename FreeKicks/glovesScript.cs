using UnityEngine;

public class glovesScript : MonoBehaviour {

    private Vector3 m_target;
	// Use this for initialization
	void Start () {
        
        m_target = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
        // Moves 30% of the remaining distance each frame, so the gloves ease toward the target
        // instead of snapping.
        transform.position += (m_target - transform.position) * 0.3f;
	}

    public void setTarget(Vector3 t)
    {
        // A zero target means no target yet, so the first target places the gloves at once with no
        // glide from the origin.
        if (m_target == Vector3.zero) transform.position = t;
        m_target = t;
    }
}
