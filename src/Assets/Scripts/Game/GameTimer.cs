/*
 * Measures elapsed game time from Time.time with pause support. Pause freezes the reading, and
 * Resume adds the paused length to m_pausedGap and to the end time, so neither elapsed time nor a
 * countdown advances while paused.
 */
using UnityEngine;

public class GameTimer
{
	private float m_startTime;
	private float m_endTime;
	
	private bool m_isPaused;
	private float m_pauseStartTime;
	private float m_pausedGap;

	private bool m_isStarted;

	public GameTimer()
	{
		InitTimer();
	}

	public void InitTimer()
	{
		m_startTime = 0.0f;
		m_endTime = 0.0f;

		m_pauseStartTime = 0.0f;
		m_pausedGap = 0.0f;

		m_isPaused = false;
		m_isStarted = false;
	}

	public void Start()
	{
		float curTime = Time.time;

		m_startTime = curTime;
		m_endTime = 0.0f;
		m_pausedGap = 0.0f;

		m_isStarted = true;
		m_isPaused = false;
	}

	public void StartTimer(float elapseTime)
	{
		float curTime = Time.time;

		m_startTime = curTime;
		m_endTime = curTime + elapseTime;
		m_pausedGap = 0.0f;

		m_isStarted = true;
		m_isPaused = false;
	}

	/// <summary>
	/// Stays false while paused or before any start, even when the time is past the end.
	/// </summary>
	public bool IsFinished()
	{
		if(!m_isStarted) return false;
		if(m_isPaused) return false;

		float curTime = Time.time;

		if(curTime > m_endTime)
			return true;

		return false;
	}

	/// <summary>
	/// Example: started at 10, paused from 15 to 20 and read at 22, it gives 22 − 10 − 5 = 7.
	/// Returns 0 before any start.
	/// </summary>
	public float GetCurTime()
	{
		if(!m_isStarted) return 0.0f;

		float curTime = Time.time;

		if(m_isPaused)
		{
			return m_pauseStartTime - m_startTime - m_pausedGap;
		}

		return curTime - m_startTime - m_pausedGap;
	}
	

	public void Pause()
	{
		if(m_isPaused) return;

		float curTime = Time.time;
		
		m_pauseStartTime = curTime;
		m_isPaused = true;
	}
	
	public float Resume()
	{
		if(!m_isPaused) return 0.0f;
		m_isPaused = false;

		float curTime = Time.time;
		float gap = curTime - m_pauseStartTime;
		
		m_endTime += gap;
		m_pausedGap += gap;

		return gap;
	}
}
