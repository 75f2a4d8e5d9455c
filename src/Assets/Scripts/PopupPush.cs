/*
 * Slides a push message banner down from off screen, holds it, and slides it back up, driven by a
 * small state machine in Update. ShowMsg sets the text, places the banner at POS_OUT and starts
 * the in state. Each Ani method measures the time since SetState and moves to the next state when
 * its phase is over.
 */
using UnityEngine;

public class PopupPush : MonoBehaviour {
	public const string POPUP_NAME = "PUSH_MSG_POPUP";
	const float Z_POS = -99;
	const float ANI_TIME = 0.3f;
	/// <summary>
	/// Seconds the banner stays still between sliding in and sliding out.
	/// </summary>
	const float SHOW_TIME = 3;

	enum ANI_STATE
	{
		ANI_NONE = -1,
		ANI_IN,
		ANI_SHOW,
		ANI_OUT,
	}

	float m_aniStartTime;

	public SpriteText		m_txt;

	/// <summary>
	/// Both positions share the same z, so only y moves, between 8 and 4.1.
	/// </summary>
	Vector3 POS_OUT = new Vector3(0, 8, Z_POS);
	Vector3 POS_IN = new Vector3(0, 4.1f, Z_POS);

	Vector3 m_pos = new Vector3();

	ANI_STATE m_aniState = ANI_STATE.ANI_NONE;

	void SetState(ANI_STATE state, float curTime)
	{
		m_aniState = state;
		m_aniStartTime = curTime;
	}

	public void ShowMsg(string strMsg)
	{
		gameObject.name = POPUP_NAME;

		Tools.SetText(m_txt, strMsg, 2);
		transform.position = POS_OUT;
		SetState(ANI_STATE.ANI_IN, Time.time);
	}

	/// <summary>
	/// ANI_NONE does nothing, so after sliding out the banner stays at POS_OUT until ShowMsg runs
	/// again.
	/// </summary>
	void Update()
	{
		switch (m_aniState)
		{
		case ANI_STATE.ANI_IN:	AniIn();	break;
		case ANI_STATE.ANI_SHOW:AniShow();	break;
		case ANI_STATE.ANI_OUT:	AniOut();	break;
		}
	}

	void AniIn()
	{
		float curTime = Time.time;

		float s = (curTime - m_aniStartTime) / ANI_TIME;
		if (s > 1)
		{
			m_pos = POS_IN;
			transform.position = m_pos;
			SetState(ANI_STATE.ANI_SHOW, curTime);
			return;
		}
		// Scaling by 1.05 carries the banner slightly past POS_IN before the snap: at 0.15 s, s is
		// 0.5 and becomes 0.525, giving y of about 5.95.
		s *= 1.05f;
		m_pos = POS_OUT * (1 - s) + POS_IN * s;
		transform.position = m_pos;
	}

	void AniShow()
	{
		float curTime = Time.time;

		// Holds for SHOW_TIME seconds, then starts the slide out from the current time.
		float s = (curTime - m_aniStartTime) / SHOW_TIME;
		if (s > 1)
		{
			m_pos = POS_IN;
			transform.position = m_pos;
			SetState(ANI_STATE.ANI_OUT, curTime);
			return;
		}
	}

	void AniOut()
	{
		float curTime = Time.time;
		
		float s = (curTime - m_aniStartTime) / ANI_TIME;
		if (s > 1)
		{
			m_pos = POS_OUT;
			transform.position = m_pos;
			SetState(ANI_STATE.ANI_NONE, curTime);
			return;
		}
		s *= 1.05f;
		m_pos = POS_IN * (1 - s) + POS_OUT * s;
		transform.position = m_pos;
	}

}
