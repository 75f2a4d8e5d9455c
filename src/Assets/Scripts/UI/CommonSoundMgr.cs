/*
 * Plays short UI sound effects through a pool of five child AudioSources named sound_0 to sound_4,
 * rotating through them so up to five effects can overlap. Init loads the clips once into an array
 * indexed by the SOUND enum value and finds the children. Play gives the chosen clip to the next
 * pooled source, unless effects are turned off in Setting.
 */
using UnityEngine;

public class CommonSoundMgr : MonoBehaviour
{
	public enum SOUND
	{
		LS_INTRO,
		LS_TITLE,
		LS_BUTTON,
		LS_TAB,
		LS_POPUP_OPEN,
		LS_POPUP_CLOSE,
		LS_ITEM_BUY_SUCCESS,
		LS_START_GAME,
		LS_WITHDRAW,		LS_CANDY_GIFT_RECEIVED,
	};

	private const int MAX_LS_COUNT = 10;
	private const int MAX_AUDIO_GO = 5;

	private AudioClip[] m_soundClip = new AudioClip[MAX_LS_COUNT];
	private GameObject[] m_goSound = new GameObject[MAX_AUDIO_GO];

	private int m_curGoSeq;

	Setting m_setting; 
	
	bool m_bInit;

	public void Init()
	{
		// The guard stops repeated calls from reloading clips or looking up the children again;
		// Play needs Init to have run first for m_setting.
		if (m_bInit)
			return;
		
		m_bInit = true;
		
		// Clips fill indexes 1 to 9, in the same order as the enum from LS_TITLE to
		// LS_CANDY_GIFT_RECEIVED.
		m_soundClip[1] = new AudioClip();
		m_soundClip[1] = Resources.Load("Sound/Common/snd_title_01") as AudioClip;
		
		m_soundClip[2] = new AudioClip();
		m_soundClip[2] = Resources.Load("Sound/Common/snd_button_01") as AudioClip;
		
		m_soundClip[3] = new AudioClip();
		m_soundClip[3] = Resources.Load("Sound/Common/snd_button_tab") as AudioClip;
		
		m_soundClip[4] = new AudioClip();
		m_soundClip[4] = Resources.Load("Sound/Common/snd_popup") as AudioClip;
		
		m_soundClip[5] = new AudioClip();
		m_soundClip[5] = Resources.Load("Sound/Common/snd_popdown") as AudioClip;
		
		m_soundClip[6] = new AudioClip();
		m_soundClip[6] = Resources.Load("Sound/Common/item_buy_success") as AudioClip;
		
		m_soundClip[7] = new AudioClip();
		m_soundClip[7] = Resources.Load("Sound/Common/start_game") as AudioClip;
		
		m_soundClip[8] = new AudioClip();
		m_soundClip[8] = Resources.Load("Sound/Common/snd_withdraw") as AudioClip;
		
		m_soundClip[9] = new AudioClip();
		m_soundClip[9] = Resources.Load("Sound/Common/candy_gift") as AudioClip;

		{
			string path;
			
			for (int i=0;i<MAX_AUDIO_GO;i++)
			{
				path = "sound_" + i;
				m_goSound[i] = transform.FindChild(path).gameObject;
			}
		}
		
		m_setting = Setting.instance;
	}

	public void Play(SOUND sound)
	{
		if (m_setting.m_effect == 0)
			return;
		
		m_goSound[m_curGoSeq].audio.clip = m_soundClip[(int)sound];
		m_goSound[m_curGoSeq].audio.Play();
		// Round robin: after source 4 the index wraps to (4+1)%5 = 0, so the oldest effect is
		// replaced.
		m_curGoSeq = (m_curGoSeq + 1) % MAX_AUDIO_GO;
	}
}
