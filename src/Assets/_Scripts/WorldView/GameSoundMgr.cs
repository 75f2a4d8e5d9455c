/*
 * Plays game sound effects chosen by enum id. Init loads one clip per SOUND entry from Resources
 * and maps ten child objects whose audio sources are used in turn. Play gives the requested clip
 * to the next source in the rotation, so up to ten effects can overlap before the oldest one is
 * reused. Init has to run before Play, because Play reads the setting and the child objects that
 * Init fills in.
 */
using UnityEngine;

public class GameSoundMgr : MonoBehaviour {

	/// <summary>
	/// Each member's integer value is its slot in m_soundClip, so the members and MAX_LS_COUNT must
	/// stay in step; the 17 members here fill indices 0 to 16.
	/// </summary>
	public enum SOUND
	{
		LS_BLOCK_BREAK_0,
		LS_BLOCK_BREAK_1,
		LS_BLOCK_BREAK_2,
		LS_BLOCK_DROP_0,
		LS_BLOCK_DROP_1,

		LS_START_ARRANGE,
		LS_BOMB_0,
		LS_SHUFFLE,
		LS_SHUFFLE_VOICE,

		LS_PERFECT,
		LS_NOT_PERFECT,
		LS_READY,
		LS_START,
		
		LS_BOMB_USE,
		LS_GF,

		LS_TIME_WARNING_ALRAM,
		LS_TIME_WARNING_VOICE,
	}

	/// <summary>
	/// Pool of sound objects; m_curGoSeq is the index of the next one to be used.
	/// </summary>
	GameObject[] m_goSound = new GameObject[MAX_AUDIO_GO];
	AudioClip[] m_soundClip = new AudioClip[MAX_LS_COUNT];

	/// <summary>
	/// Has to equal the number of SOUND members, because clips are indexed by casting a member to
	/// int; a new member added without raising this would index past the end.
	/// </summary>
	private const int MAX_LS_COUNT = 17;
	private const int MAX_AUDIO_GO = 10;

	private Setting m_setting;
	
	private int 	m_curGoSeq;

	private bool	m_bInit = false;

	public void Init()
	{
		// Makes repeated calls no-ops, so clips are loaded and children looked up once.
		if (m_bInit) return;
		m_bInit = true;

		//------ 사운드 로드

		m_soundClip[(int)SOUND.LS_BLOCK_BREAK_0] = new AudioClip();
		m_soundClip[(int)SOUND.LS_BLOCK_BREAK_0] = Resources.Load("Sound/Game/snd_touch_01") as AudioClip;
		
		m_soundClip[(int)SOUND.LS_BLOCK_BREAK_1] = new AudioClip();
		m_soundClip[(int)SOUND.LS_BLOCK_BREAK_1] = Resources.Load("Sound/Game/snd_touch_02") as AudioClip;
		
		m_soundClip[(int)SOUND.LS_BLOCK_BREAK_2] = new AudioClip();
		m_soundClip[(int)SOUND.LS_BLOCK_BREAK_2] = Resources.Load("Sound/Game/snd_touch_03") as AudioClip;
		
		m_soundClip[(int)SOUND.LS_BLOCK_DROP_0] = new AudioClip();
		m_soundClip[(int)SOUND.LS_BLOCK_DROP_0] = Resources.Load("Sound/Game/snd_blockdrop_01") as AudioClip;
		
		m_soundClip[(int)SOUND.LS_BLOCK_DROP_1] = new AudioClip();
		m_soundClip[(int)SOUND.LS_BLOCK_DROP_1] = Resources.Load("Sound/Game/snd_blockdrop_02") as AudioClip;

		m_soundClip[(int)SOUND.LS_BOMB_0] = new AudioClip();
		m_soundClip[(int)SOUND.LS_BOMB_0] = Resources.Load("Sound/Game/snd_bomb") as AudioClip;

		
		m_soundClip[(int)SOUND.LS_START_ARRANGE] = new AudioClip();
		m_soundClip[(int)SOUND.LS_START_ARRANGE] = Resources.Load("Sound/Game/snd_start_blockdrop") as AudioClip;

		m_soundClip[(int)SOUND.LS_GF] = new AudioClip();
		m_soundClip[(int)SOUND.LS_GF] = Resources.Load("Sound/Game/snd_closing_narration") as AudioClip;

		m_soundClip[(int)SOUND.LS_SHUFFLE] = new AudioClip();
		m_soundClip[(int)SOUND.LS_SHUFFLE] = Resources.Load("Sound/Game/snd_shuffle") as AudioClip;

		m_soundClip[(int)SOUND.LS_SHUFFLE_VOICE] = new AudioClip();
		m_soundClip[(int)SOUND.LS_SHUFFLE_VOICE] = Resources.Load("Sound/Game/snd_shuffle_voice") as AudioClip;

		m_soundClip[(int)SOUND.LS_READY] = new AudioClip();
		m_soundClip[(int)SOUND.LS_READY] = Resources.Load("Sound/Game/snd_ready") as AudioClip;

		m_soundClip[(int)SOUND.LS_START] = new AudioClip();
		m_soundClip[(int)SOUND.LS_START] = Resources.Load("Sound/Game/snd_start") as AudioClip;
		
		m_soundClip[(int)SOUND.LS_PERFECT] = new AudioClip();
		m_soundClip[(int)SOUND.LS_PERFECT] = Resources.Load("Sound/Game/perfect") as AudioClip;
		
		m_soundClip[(int)SOUND.LS_NOT_PERFECT] = new AudioClip();
		m_soundClip[(int)SOUND.LS_NOT_PERFECT] = Resources.Load("Sound/Game/not_perfect") as AudioClip;

		m_soundClip[(int)SOUND.LS_BOMB_USE] = new AudioClip();
		m_soundClip[(int)SOUND.LS_BOMB_USE] = Resources.Load("Sound/Game/snd_use_bomb") as AudioClip;

		m_soundClip[(int)SOUND.LS_TIME_WARNING_ALRAM] = new AudioClip();
		m_soundClip[(int)SOUND.LS_TIME_WARNING_ALRAM] = Resources.Load("Sound/Game/snd_time_alarm") as AudioClip;
		
		m_soundClip[(int)SOUND.LS_TIME_WARNING_VOICE] = new AudioClip();
		m_soundClip[(int)SOUND.LS_TIME_WARNING_VOICE] = Resources.Load("Sound/Game/snd_time_warning") as AudioClip;
	

		//------ 사운드용 게임 오브젝트 매핑 

		for (int i = 0; i < MAX_AUDIO_GO; i++)
		{
			// Expects children named sound_0 through sound_9 under this object, each with the
			// audio source that Play uses.
			string goName = "sound_" + i;
			m_goSound[i] = transform.FindChild(goName).gameObject;
		}

		m_setting = Setting.instance;
	}
	
	public void Play(SOUND sound)
	{
		// A zero effect setting mutes every call, and the rotation index is not advanced.
		if (m_setting.m_effect == 0) return;

		/* the same voice could be playing again and again when
		   some conditions hold, e.g. bombs or
		   "not perfect"s are played again and again for each different crush
		*/
		{
			// The source being reused may still be playing; assigning the new clip replaces its
			// sound. Example: after the tenth call m_curGoSeq goes from 9 to (9 + 1) % 10 = 0, so
			// the eleventh call takes over the first object.
			m_goSound[m_curGoSeq].audio.clip = m_soundClip[(int)sound];
			m_goSound[m_curGoSeq].audio.Play();
			m_curGoSeq = (m_curGoSeq + 1) % MAX_AUDIO_GO;
		}
	}

}
