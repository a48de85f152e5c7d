/*
 * Records and replays a shot. While recording, each frame stores the time plus the ball's and
 * goalkeeper's transforms; animation events for the goalkeeper and barrier players are logged with
 * their times through recordAnimEvent. play() restores the scene to its first recorded state and
 * slows time; then Update steps through the stored frames and FixedUpdate fires the logged
 * animations in step. setBall, setStriker and setGoalKeeper must be called before startRecording
 * or play, since both read those objects.
 */
using UnityEngine;
using System.Collections;

public class replayScript : MonoBehaviour {

    /// <summary>
    /// Capacity per recording; once 1000 frames are stored, Update stops recording more without
    /// clearing m_recording.
    /// </summary>
    private const int N_FRAMES_STORED = 1000;
    int m_recordIndex;
    int m_playIndex;

    bool m_recording, m_playing;

    float[] m_times;
    Vector3[] m_ballPositions;
    Quaternion[] m_ballOrientations;

    Vector3 m_strikerPos;
    Quaternion m_strikerOrientation;

    ArrayList /*AnimRecord*/ m_goalKeeperAnimations;
    /// <summary>
    /// One event list per barrier player, four in all, so barrier playerIDs 1 to 4 map to indices 0
    /// to 3.
    /// </summary>
    ArrayList[] /*AnimRecord*/ m_barrierAnimations;

    Vector3[] m_goalKeeperPositions;
    Quaternion[] m_goalKeeperOrientations;

    public int nBarrierElems;
    GameObject m_ball, m_striker, m_goalKeeper;
    public GameObject[] m_barrier;
    Vector3[] m_barrierPos;
    Quaternion[] m_barrierOrientation;

    struct AnimRecord
    {
        public string m_name;
        public float m_time;
        public bool m_blended;
        
    }

    float m_elapsedTime;
    /// <summary>
    /// Index of the last goalkeeper event reached; -1 means none yet, and updateAnims then reads
    /// from entry 0.
    /// </summary>
    int m_animEventsIndex;
    int[] m_animEventsBarrierIndex;

    void Start()
    {
        m_times = new float[N_FRAMES_STORED];
        m_ballPositions = new Vector3[N_FRAMES_STORED];
        m_ballOrientations = new Quaternion[N_FRAMES_STORED];

        m_goalKeeperPositions = new Vector3[N_FRAMES_STORED];
        m_goalKeeperOrientations = new Quaternion[N_FRAMES_STORED];

        m_goalKeeperAnimations = new ArrayList();

        m_barrierAnimations = new ArrayList[4];
        m_animEventsBarrierIndex = new int[4];
        for (int i = 0; i < m_barrierAnimations.Length; ++i)
        {
            m_barrierAnimations[i] = new ArrayList();
            m_animEventsBarrierIndex[i] = -1;
        }

        m_barrierPos = new Vector3[N_FRAMES_STORED];
        m_barrierOrientation = new Quaternion[N_FRAMES_STORED];

        m_recordIndex = 0;
        m_recording = false;

        m_playIndex = 0;
        m_playing = false;

        m_animEventsIndex = -1;
    }

    /// <summary>
    /// playerID 0 is the goalkeeper; any other value goes to barrier list playerID - 1. Event times
    /// are absolute Time.time, the same clock as m_times.
    /// </summary>
    public void recordAnimEvent(string name, bool blended, int playerID)
    {
        AnimRecord a = new AnimRecord();
        a.m_name = name;
        a.m_time = Time.time;
        a.m_blended = blended;
        switch (playerID)
        {
            case 0:
                m_goalKeeperAnimations.Add(a);
                break;
            default:
                m_barrierAnimations[playerID - 1].Add(a);
                break;
        }
        
    }

    public void startRecording()
    {
        m_recordIndex = 0;
        m_recording = true;
        
        m_strikerPos = m_striker.transform.position;
        m_strikerOrientation = m_striker.transform.rotation;

        // Every later loop over the barrier uses this count, so it must not exceed m_barrier's
        // length or the four event lists.
        nBarrierElems = gameState.m_barrierComponents;
        for (int i = 0; i < nBarrierElems; ++i)
        {
            m_barrierPos[i] = m_barrier[i].transform.position;
            m_barrierOrientation[i] = m_barrier[i].transform.rotation;
        }
    }

    public void stopRecording()
    {
        m_recording = false;
    }

    public void play()
    {
        if (!m_playing && !gameState.s_showresultsMenu)
        {
            m_playIndex = 0;
            m_playing = true;

            m_animEventsIndex = -1;
            for (int i = 0; i < m_barrierAnimations.Length; ++i)
            {
                m_animEventsBarrierIndex[i] = -1;
            }

            // Kinematic so physics does not move the ball while Update writes recorded transforms
            // onto it.
            m_ball.rigidbody.isKinematic = true;
            m_ball.transform.position = m_ballPositions[0];
            m_ball.transform.rotation = m_ballOrientations[0];

            m_striker.transform.position = m_strikerPos;
            m_striker.transform.rotation = m_strikerOrientation;

            m_goalKeeper.transform.position = m_goalKeeperPositions[0];
            m_goalKeeper.transform.rotation = m_goalKeeperOrientations[0];

            // Shifts the clock so dt in Update and FixedUpdate runs on the recorded timeline: if
            // m_times[0] is 10 and play starts at 50, m_elapsedTime is 40, and at Time.time 51.2
            // dt is 11.2.
            m_elapsedTime = Time.time - m_times[0];

            m_striker.animation.Play("Take 001", PlayMode.StopAll);
            m_goalKeeper.animation.Play("ik_idle");

            for (int i = 0; i < nBarrierElems; ++i)
            {
                m_barrier[i].transform.position = m_barrierPos[i];
                m_barrier[i].transform.rotation = m_barrierOrientation[i];
                m_barrier[i].animation.Play("idle1");
            }
            
            // Time.time itself slows, so the replay runs at 0.6 speed.
            Time.timeScale = 0.6f;
        }
        
    }

    public void stop()
    {
        m_playIndex = 0;
        m_playing = false;
        m_ball.rigidbody.isKinematic = false;

        m_animEventsIndex = -1;
        // Events are cleared but frames and m_recordIndex stay, so a later play() without a new
        // recording moves objects without animations.
        m_goalKeeperAnimations.Clear();
        for (int i = 0; i < m_barrierAnimations.Length; ++i)
        {
            m_animEventsBarrierIndex[i] = -1;
            m_barrierAnimations[i].Clear();
        }

        Time.timeScale = 1.0f;
    }

    public bool isPlaying()
    {
        return m_playing;
    }

    public bool isRecording()
    {
        return m_recording;
    }

    void FixedUpdate()
    {
        if (m_playing)
        {
            float dt = Time.time - m_elapsedTime;
            updateAnims(dt);
        }
    }

    // Update is called once per frame
	void Update () {
        // Recording takes precedence; playback frames are only applied when not recording.
        if (m_recording && m_recordIndex < N_FRAMES_STORED)
        {
            m_times[m_recordIndex] = Time.time;
            m_ballPositions[m_recordIndex] = m_ball.transform.position;
            m_ballOrientations[m_recordIndex] = m_ball.transform.rotation;
            
            m_goalKeeperPositions[m_recordIndex] = m_goalKeeper.transform.position;
            m_goalKeeperOrientations[m_recordIndex] = m_goalKeeper.transform.rotation;

            m_recordIndex++;
        }
        else if (m_playing)
        {
            float dt = Time.time - m_elapsedTime;
            
            while (m_playIndex < m_recordIndex && m_times[m_playIndex] < dt)
            {
                m_playIndex++;
            }

            // Past the last frame, playback ends by clearing m_playing only; kinematic ball and
            // time scale stay until stop().
            if (m_playIndex >= m_recordIndex)
            {
                m_playing = false;
            }
            else
            {
                m_ball.transform.position = m_ballPositions[m_playIndex];
                m_ball.transform.rotation = m_ballOrientations[m_playIndex];

                m_goalKeeper.transform.position = m_goalKeeperPositions[m_playIndex];
                m_goalKeeper.transform.rotation = m_goalKeeperOrientations[m_playIndex];
            }

        }
	}

    void updateAnims(float t)
    {
        bool played = false;

        AnimRecord previous;
        // Plays the newest event whose time has passed. Example with events A at 10.2 and B at
        // 10.8, index -1: at t 10.5 the loop reads A twice, stops on B with index 1, and plays A;
        // at 10.9 the index runs past the end and B plays; afterwards the guard fails.
        if (m_animEventsIndex < m_goalKeeperAnimations.Count && m_goalKeeperAnimations.Count > 0)  // First goalkeeper animation
        {
            int index = m_animEventsIndex;
            if (index < 0) index = 0;
            previous = (AnimRecord)m_goalKeeperAnimations[index];
            
            AnimRecord next = previous;

            while (previous.m_time < t)
            {
                m_animEventsIndex++;
                if (m_animEventsIndex >= m_goalKeeperAnimations.Count)
                {
                    played = true;
                    break;
                }

                next = previous;
                previous = (AnimRecord)m_goalKeeperAnimations[m_animEventsIndex];
                played = true;
            }
            // Play animation.
            if (played)
            {
                if (next.m_blended)
                {
                    m_goalKeeper.animation.CrossFade(next.m_name);
                }
                else
                {
                    m_goalKeeper.animation.Play(next.m_name, PlayMode.StopAll);
                }
                
            }
             
        }


        // The same stepping is done per barrier player, each with its own index.
        for (int b = 0; b < nBarrierElems; ++b)
        {
            played = false;
            if (m_animEventsBarrierIndex[b] < m_barrierAnimations[b].Count && m_barrierAnimations[b].Count > 0)
            {
                
                int index = m_animEventsBarrierIndex[b];
                if (index < 0) index = 0;
                previous = (AnimRecord)m_barrierAnimations[b][index];
                
                AnimRecord next = previous;

                while (previous.m_time < t)
                {

                    m_animEventsBarrierIndex[b]++;
                    if (m_animEventsBarrierIndex[b] >= m_barrierAnimations[b].Count)
                    {
                        played = true;
                        break;
                    }

                    next = previous;
                    previous = (AnimRecord)m_barrierAnimations[b][m_animEventsBarrierIndex[b]];
                    played = true;
                }

                // Play animation.
                if (played)
                {
                    if (next.m_blended)
                    {
                        m_barrier[b].animation.CrossFade(next.m_name);
                    }
                    else
                    {
                        m_barrier[b].animation.Play(next.m_name, PlayMode.StopAll);
                    }
                    
                }
                

            }

        }
    }
    

    public void setBall(GameObject ball)
    {
        m_ball = ball;
    }

    public void setStriker(GameObject striker)
    {
        m_striker = striker;
    }

    public void setGoalKeeper(GameObject goalKeeper)
    {
        m_goalKeeper = goalKeeper;
    }
}
