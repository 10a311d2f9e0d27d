/*
 * Shows a persistent on-screen frame-rate readout, with fixed steps per second on a second line
 * and reserved memory refreshed about once a second.
 */
using UnityEngine;

public class UIFPS : UIController
{
	public UILabel m_Label;

    public UILabel m_LabelMemery;

    public float m_UpdateInterval = 0.1f;

    private double m_LastInterval;
	private int m_Frames = 0;
	private float Fps;
    public float m_Fps
    {
        get { return Fps; }
    }

    private float m_MemeryRefreshTime;

    private int m_FiexdDelta;

    private int m_FixedFrame;

    private double m_FixedLastInterval;

	void Awake()
	{
		// Keeps the overlay alive across scene loads.
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start()
	{
		m_LastInterval = Time.realtimeSinceStartup;
		m_Frames = 0;
	}


	void Update()
    {
        m_Frames++;

        float timeNow = Time.realtimeSinceStartup;
        // Frames are averaged over each window longer than m_UpdateInterval. Example: 6 frames in
        // 0.12 seconds give an Fps of 50.
        if (timeNow > m_LastInterval + m_UpdateInterval)
        {
            Fps = (float)(m_Frames / (timeNow - m_LastInterval));
            m_Frames = 0;
            m_LastInterval = timeNow;
        }

		ShowFPS();

        // This uses scaled deltaTime, so the memory readout stops refreshing while the time scale
        // is zero.
        m_MemeryRefreshTime += Time.deltaTime;
        if (m_MemeryRefreshTime >= 1)
        {
            m_MemeryRefreshTime = 0;
            ShowMemery();
        }
		
	}

    void FixedUpdate()
    {
        m_FiexdDelta++;

        float timeNow = Time.realtimeSinceStartup;
        // m_FixedFrame holds the number of fixed steps counted in the last window of just over one
        // real second.
        if (timeNow > m_FixedLastInterval + 1)
        {
            m_FixedFrame = m_FiexdDelta;
            m_FiexdDelta = 0;
            m_FixedLastInterval = timeNow;
        }
    }
	
	void ShowFPS()
	{
		if (m_Label == null)
		{
			return;
		}
		
		string curFPS = Fps.ToString();
		
		// Colour tags are NGUI markup. Exactly 50 shows green, values from 25 up to below 50 show
		// yellow, and values below 25 show red.
		if (Fps >= 50)
		{
			curFPS = "[00FF00]" + curFPS + "[-]";
		}
		else if (Fps >= 25 && Fps <= 50)
		{
			curFPS = "[EEEE00]" + curFPS + "[-]";
		}
		else if (Fps <= 25)
		{
			curFPS = "[E63F00]" + curFPS + "[-]";
		}

        m_Label.text = curFPS + "\n" + m_FixedFrame.ToString();
    }

    void ShowMemery()
    {
        if (m_LabelMemery == null)
        {
            return;
        }

       // Divides bytes by 1,048,576 to show megabytes.
       m_LabelMemery.text = "Memery = " + (float)Profiler.GetTotalReservedMemory() / (float)(1024 * 1024) + " MB";
    }

}
