/*
 * Keeps one background track on this object's AudioSource, chosen by an integer mode (lobby, game
 * or none). SetMode loads the clip for a new mode and remembers the previous one, which Resume
 * replays. PlayBGM and SetBGM check the shared Setting flag and either play or stop. Init must run
 * first, because m_setting is only assigned there.
 */
using UnityEngine;

public class BGMMgr : MonoBehaviour 
{
	public const int BGM_NONE = -1;
	public const int BGM_LOBBY = 0;
	public const int BGM_GAME = 1;

	public const int MAX_BGM = 2;

	const float FADE_TIME = 0.1f;

	readonly float[] VOLUME = new float[]{1.0f, 1.0f};

	Setting m_setting; 

	int m_lastMode = BGM_NONE;
	int m_mode= BGM_NONE;

	enum BGM_FADE
	{
		BGM_ANI=0, BGM_NONE
	};
		
	float m_startVolume;
	float m_targetVolume;
	float m_startTime;
		
	AudioClip m_bgm;

	BGM_FADE m_fadeMode = BGM_FADE.BGM_NONE;

	public void Init()
	{		
		m_setting = Setting.instance;		

		DontDestroyOnLoad(gameObject);
	}

	public void Clear()
	{		
		audio.Stop();
		m_bgm = null;
		audio.clip = m_bgm;	
		
		// Switching to BGM_NONE stores the old mode in m_lastMode, so after BGM_LOBBY has played,
		// Clear followed by Resume calls PlayBGM(BGM_LOBBY) again.
		SetMode(BGM_NONE);

		Tools.ClearMemory();
	}

	public void Resume()
	{
		PlayBGM(m_lastMode);
	}

	public void SetAudioClip()
	{
		switch (m_mode)
		{	
		case BGM_LOBBY: m_bgm 	= Resources.Load("Sound/Common/bgm_lobby") as AudioClip; break;

		case BGM_GAME: m_bgm 	= Resources.Load("Sound/Game/bgm_play") as AudioClip; break;
		
		default: m_bgm = null; break;
		}
		audio.clip = m_bgm;
		Tools.ClearMemory();
	}

	public void SetMode(int mode)
	{
		if (mode == m_mode)
			return;
		
		m_lastMode = m_mode;
		m_mode = mode;
		
		SetAudioClip();
	}

	public void PlayBGM(int mode)
	{
		if (m_setting.m_BGM == 1)
		{
			SetMode(mode);
			
			if (!audio.isPlaying)
				audio.Play();
		}
		else
			StopBGM();
	}

	public void StopBGM()
	{
		if (audio.isPlaying)
			audio.Stop();
	}

	public void SetBGM()
	{
		if (m_setting.m_BGM == 1)
			PlayBGM(BGM_LOBBY);
		else
			StopBGM();
	}

	void DoFade()
	{
		float time = Time.time;

		// Linear fade over FADE_TIME: with start 0, target 1 and 0.05 s elapsed, ratio is 0.5 and
		// volume is 0.5. Once ratio passes 1 the fade ends at VOLUME[m_mode], so m_mode must be 0
		// or 1 at that point.
		float ratio = (time - m_startTime) / FADE_TIME;
		if (ratio > 1.0f)
		{
			m_fadeMode = BGM_FADE.BGM_NONE;

			audio.volume = VOLUME[m_mode];
			return;
		}
		
		float v = (m_targetVolume - m_startVolume)*ratio + m_startVolume;
		audio.volume = v;
	}
}
