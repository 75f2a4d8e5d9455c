/*
 * Plays the "start" sound at once, then after gapTime shrinks the sprite from six times its size
 * down to normal. After 0.3 s the sprite hides itself, and Ani returns true.
 */
using UnityEngine;

public class UIStart : MonoBehaviour
{
	public const float ANI_TIME = 0.3f;	// 애니 총 시간.
	public const float MAX_MAG_SCALE = 5.0f;				// 축소시 최대 확대비율
	public const float SCALE_TIME_RATE = 0.4f;				// 애니 시간의 40%내까지 확대
	private float m_startTime;
	private PackedSprite m_sprite;
	Vector3 m_scale = new Vector3(1.0f, 1.0f, 1.0f);
	
	private void Start()
	{
		m_sprite = GetComponent<PackedSprite>();
		gameObject.SetActive(false);
	}
	
	public void StartAni(float fCurTime, float gapTime)
	{
		Tools.PlayGameSound(GameSoundMgr.SOUND.LS_START);
		
		m_startTime = fCurTime + gapTime;
		// A scale of zero keeps the sprite invisible during the gap before the animation starts.
		m_scale.Set(0.0f, 0.0f, 0.0f);
		transform.localScale = m_scale;
		gameObject.SetActive(true);
	}
	
	public bool Ani(float curTime)
	{
		if (m_startTime > curTime) return false;
		
		float diff = (curTime - m_startTime)/ANI_TIME;
		if (diff > 1.0f) 
		{
			gameObject.SetActive(false);
			return true;	// 종료
		}
		
		
		if (diff > SCALE_TIME_RATE)
		{
			m_scale.Set(1.0f, 1.0f, 1.0f);
			transform.localScale = m_scale;
		}
		else 
		{
			// diff is rescaled to 0..1 over the first 40% of the 0.3 s, which is 0.12 s. The ratio
			// falls from 6 to 1 over that time; at the midpoint it is 3.5. After that the scale
			// holds at 1.
			diff = diff/SCALE_TIME_RATE;
			float ratio = MAX_MAG_SCALE*(1.0f-diff) + 1.0f;
			m_scale.Set(ratio, ratio, 1.0f);
			transform.localScale = m_scale;
		}
		
		return false;
	}
}
