/*
 * Fades in the "ready" sprite. StartAni resets the alpha to 0 and arms the sound, and the caller
 * then polls Ani with its clock until it returns true. The object stays active after the animation
 * ends until Hide is called.
 */
using UnityEngine;

public class UIReady : MonoBehaviour
{
	public const float ANI_TIME = 0.45f;	// 애니 총 시간.
	private float m_startTime;
	private PackedSprite m_sprite;
	private Color m_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private bool m_bNeedSound = true;
	
	private void Start()
	{
		m_sprite = GetComponent<PackedSprite>();
		gameObject.SetActive(false);
	}
	
	public void StartAni(float fCurTime)
	{
		m_startTime = fCurTime;
		gameObject.SetActive(true);
		
		m_color.a = 0.0f;
		m_sprite.SetColor(m_color);

		m_bNeedSound = true;
	}

	public bool Ani(float curTime)
	{
		// A negative diff means the start time lies in the future, so nothing happens yet. The
		// sound plays once, on the first call at or after the start.
		float diff = (curTime - m_startTime)/ANI_TIME;
		if (diff < 0.0f) return false;	// 대기 구간
		
		if (m_bNeedSound)
		{
			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_READY);
			m_bNeedSound = false;
		}

		if (diff > 1.0f) return true;	// 종료
		
		// Alpha reaches 1 at a third of the 0.45 s, that is 0.15 s. It then holds at 1 until Ani
		// returns true.
		float col = (diff * 3.0f);
		if (col > 1.0f) col = 1.0f;
		m_color.a = col;
		m_sprite.SetColor(m_color);

		return false;
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
