/*
 * Measures level time by adding Time.deltaTime to ElapsedTime on each Update while running, so it
 * follows Unity's scaled game time. StartTimer resumes from the stored checkpoint time rather than
 * from the current value. ResetTimer clears both values and stops the timer.
 */
using System;
using UnityEngine;

public class LevelTimerManager : MonoBehaviour {

    private DateTime StartTime;
    private DateTime EndTime;
    private TimeSpan ElapsedTime;
    TimeSpan LastCheckPointTime;

    private bool isRunning = false;

    void Start () {

	}
	
	void Update () {
        if (isRunning)
        {
            UpdateTimer();
        }
    }

    public TimeSpan GetTime()
    {
        return ElapsedTime;
    }

    public void UpdateTimer()
    {
        // At 60 frames per second, each call adds about 16.7 ms.
        ElapsedTime += TimeSpan.FromSeconds(Time.deltaTime);
    }

    public void ResetTimer()
    {
        ElapsedTime = TimeSpan.Zero;
        LastCheckPointTime = TimeSpan.Zero;
        isRunning = false;
    }

    public void StartTimer()
    {
        StartTime = DateTime.UtcNow;
        ElapsedTime = LastCheckPointTime;
        isRunning = true;
    }

    public void PauseTimer()
    {
        isRunning = false;
    }

    public void StopTimer()
    {
        isRunning = false;
    }

    public void SetCheckpointTimeStart(TimeSpan CheckPointTime)
    {
        LastCheckPointTime = CheckPointTime;
    }


}//end class
