/*
 * Advances the attached ParticleSystem by real elapsed time each frame, so it keeps running when
 * Time.timeScale is slowed or zero.
 */
using UnityEngine;


public class ParticleIgnoreTimeScale : MonoBehaviourEx {
    float lastTime = 0;
    ParticleSystem particle;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }
	
    void OnEnable()
    {
        // Resetting here keeps the first step from including the time spent disabled.
        lastTime = Time.realtimeSinceStartup;
    }

	// Update is called once per frame
	void Update () 
    {
        float dt = Time.realtimeSinceStartup - lastTime;
        if (particle)
            particle.Simulate(dt, true, false);
        lastTime = Time.realtimeSinceStartup;
	}
}
