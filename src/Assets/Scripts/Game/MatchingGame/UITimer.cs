/*
 * Countdown display. StartTimer sets the start and end times. Each DoUpdate trims the gauge to the
 * remaining fraction, draws whole seconds with three digit sprites and checks the warning state.
 * DoUpdate returns true once the time is up. With fewer than 10 s left, alarm sounds play once and
 * an enlarged clock and an outline appear. Stop halts the gauge and hides the alarm visuals.
 */
using UnityEngine;

public class UITimer : MonoBehaviour
{
	private const int MAX_CIPHER = 3;
	private const float WARNING_TIME = 10.0f;
	
	public enum TIMER_STATE
	{
		TS_NORMAL = 0,
		TS_ALRAM
	}
	
	TIMER_STATE m_state;
	public PackedSprite m_gauge;
	public PackedSprite m_clock;
	public PackedSprite m_outline;

	private float m_startTime;
	private float m_endTime;
	/// <summary>
	/// Last whole-second value drawn, so the digits are redrawn only when it changes.
	/// </summary>
	private int m_lastTime;

	public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];
	
	// Use this for initialization
	void Start () 
	{
		m_clock.Hide(true);
		m_outline.Hide(true);
	}
	
	public void StartTimer(float startTime, float elapseTime)
	{
		m_gauge.PlayAnim(0);
		m_startTime = startTime;
		m_endTime = startTime + elapseTime;
	}
	
	public bool DoUpdate(float curTime)
	{
		float remainTime = m_endTime - curTime;
		// The ratio runs from 1 at the start to 0 at the end and goes negative after that. For
		// example, a 60 s timer with 15 s left gives 0.25.
		float ratio = remainTime/(m_endTime-m_startTime);
		DrawGauge(ratio, remainTime);
		DrawTime(remainTime);
		CheckState(remainTime);
		return (remainTime <= 0.0f);
	}
	
	public void CheckState(float fRemainTime)
	{
		switch(m_state)
		{
		case TIMER_STATE.TS_NORMAL:
			if (fRemainTime < WARNING_TIME)
			{
				Tools.PlayGameSound(GameSoundMgr.SOUND.LS_TIME_WARNING_ALRAM);
				Tools.PlayGameSound(GameSoundMgr.SOUND.LS_TIME_WARNING_VOICE);

				m_clock.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
				m_clock.Hide(false);
				m_outline.Hide(false);
				m_clock.PlayAnim(1);
				m_outline.PlayAnim(0);
				
				m_state = TIMER_STATE.TS_ALRAM;
			}
			break;
		case TIMER_STATE.TS_ALRAM:
			// The alarm clears only if the remaining time climbs back above 10 s, for example when
			// StartTimer moves the end time later.
			if (fRemainTime > WARNING_TIME)
			{
				m_clock.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				m_clock.Hide(true);
				m_outline.Hide(true);
				
				m_state = TIMER_STATE.TS_NORMAL;
			}
			break;
		}
	}
	
	private void DrawGauge(float fRate, float fRemainTime)
	{
		m_gauge.TruncateRight(fRate);
	}
	
	private void DrawTime(float fRemainTime)
	{
		// The cast truncates toward zero, so 9.7 s shows 9. m_lastTime starts at 0, so a first
		// call with under a second left draws nothing.
		if (m_lastTime == (int)fRemainTime) return;
		m_lastTime = (int)fRemainTime;
		
		bool bNonZero = false;
		for (int i = (MAX_CIPHER-1); i >= 0; --i)
		{
			int num = Tools.GetCipherNum((int)fRemainTime, i);
			if (num != 0) bNonZero = true;
			// Leading zeros are hidden but the lowest place always shows. So 0 shows "0" and 45
			// shows "45".
			m_num[i].Hide(!bNonZero && i > 0);
			m_num[i].PlayAnim(0, num);
		}
	}
	
	public void Stop()
	{
		m_gauge.StopAnim();
		
		m_clock.Hide(true);
		m_outline.Hide(true);
	}
}
