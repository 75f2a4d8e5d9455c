/*
 * Pops up a judgment sprite for a short moment. ShowJudge picks the animation for the judgment,
 * activates the object and starts a two-step animation that Update drives from Time.time. Step one
 * grows the sprite and lifts it over 0.15 s; step two waits 0.2 s and then deactivates the object.
 * Start deactivates the object, so nothing shows until ShowJudge runs.
 */
using UnityEngine;

public class UIJudge : MonoBehaviour
{
	private const float DEFAULT_SIZE = 0.4f;
	private const float MAG_RATIO = 0.63f;
	private const float MOVE_Y_GAP = 0.2f;
	private const float DEFAULT_Y_POS = 2.0f;
	private const float ANI_TIME = 0.5f;
	private const float ANI_TIME_SIZE_UP = 0.15f;
	private const float ANI_TIME_SIZE_NORMAL = 0.2f;
	
	private enum ANI_STATE
	{
		ANI_NONE = 0,
		ANI_STEP_1,
		ANI_STEP_2,
	};
	
	PackedSprite m_sprite;
	Transform m_trans;
	float m_aniStartTime;
	ANI_STATE m_aniState;

	/// <summary>
	/// Starts at -1 and afterwards holds the last judgment passed to ShowJudge.
	/// </summary>
	int m_showJudge = -1;
	
	Vector3 m_curSize = new Vector3();
	Vector3 m_curPos = new Vector3();
	
	// Use this for initialization
	void Start ()
	{
		m_sprite	= GetComponent<PackedSprite>();
		m_trans = transform;
		
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(m_aniState)
		{
		case ANI_STATE.ANI_STEP_1:
			AniStep1();
			break;
		case ANI_STATE.ANI_STEP_2:
			AniStep2();
			break;
		}
	}
	
	public void ShowJudge(int judge)
	{
		m_showJudge = judge;
		m_sprite.PlayAnim(m_showJudge);

		gameObject.SetActive(true);
		m_aniState = ANI_STATE.ANI_STEP_1;
		m_aniStartTime = Time.time;
	}

	void AniStep1()
	{
		float curtime = Time.time;
		float diffTime = (curtime - m_aniStartTime)/ANI_TIME_SIZE_UP;
		if (diffTime > 1.0f)
		{
			// When step one ends, the position drops back to the base height 2.0 but the scale
			// keeps the last value set.
			m_curPos.Set(0.0f, DEFAULT_Y_POS, 0.0f);
			m_trans.localPosition = m_curPos;

			m_aniStartTime = curtime;
			m_aniState = ANI_STATE.ANI_STEP_2;
			return;
		}
		else
		{
			// At diffTime 0 the scale is 0.4, and near the end of the step it is about 0.4 + 0.63
			// × 0.6 = 0.778.
			float sc = (diffTime) * MAG_RATIO*0.6f + DEFAULT_SIZE;
			m_curSize.Set(sc, sc, 1.0f);
			m_trans.localScale = m_curSize;
			
			// Over the step, the sprite rises from y 2.0 toward 2.2.
			float move = (diffTime) * MOVE_Y_GAP;
			m_curPos.Set(0.0f, DEFAULT_Y_POS+move, 0.0f);
			m_trans.localPosition = m_curPos;
		}
	}

	void AniStep2()
	{
		float curtime = Time.time;
		// Step two only waits its 0.2 s and then hides the object and stops the state machine.
		float diffTime = (curtime - m_aniStartTime)/ANI_TIME_SIZE_NORMAL;
		if (diffTime > 1.0f)
		{
			gameObject.SetActive(false);
			m_aniState = ANI_STATE.ANI_NONE;
			return;
		}
	}

}
