/*
 * Darkens one assigned sprite over a given duration. FadeOut records the start time and enters the
 * fading state. Each Update then calls AniFadeOut, which lowers red, green and blue together from
 * 1.0 toward DARK_RGB_VALUE and pushes the colour to m_sprite. Once the duration has elapsed the
 * colour is pinned at 0.5 and the state returns to idle, so Update stops changing it. Alpha stays
 * at 1 throughout.
 */
using UnityEngine;


public class AniFadeDarken : MonoBehaviour 
{
	private const float DARK_RGB_VALUE = 0.5f;
	//-----------------------------------------------------------//
	
	//-----------------------------------------------------------//
	public PackedSprite		m_sprite;

	//-----------------------------------------------------------//
	private Color			m_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	FADE_STATE				m_state = FADE_STATE.FDS_NONE;
	float					m_aniStartTime;
	float					m_aniTime;


	// Update is called once per frame
	void Update() 
	{
		float fCurTime = Time.time;

		switch(m_state) 
		{
			case FADE_STATE.FDS_OUT:
				AniFadeOut(fCurTime);
				break;
		}
	}


	//-------------------------------------------------------------//
	public void FadeOut(float aniTime)
	{
		m_aniStartTime = Time.time;
		m_aniTime = aniTime;
		SetState(FADE_STATE.FDS_OUT);
	}

	//-----------------------------------------------------------//
	private void SetState(FADE_STATE state) 
	{
		m_state = state;
	}


	//-----------------------------------------------------------//
	private void AniFadeOut(float curTime) 
	{
		// Progress as a fraction of aniTime, which is the divisor here, so a positive duration is
		// expected; it reaches 1 once the duration is over.
		float fDeltaTime = (curTime - m_aniStartTime) / m_aniTime;
		if(fDeltaTime >= 1.0f)
		{
			m_color.r = DARK_RGB_VALUE;
			m_color.g = DARK_RGB_VALUE;
			m_color.b = DARK_RGB_VALUE;
			
			SetColor();
			SetState(FADE_STATE.FDS_NONE);
			return;
		}
		
		// Linear from 1 down to 0.5: at half time, 0.5 gives 1 - 0.25 = 0.75.
		fDeltaTime = 1.0f - (fDeltaTime * DARK_RGB_VALUE);
		m_color.r = fDeltaTime;
		m_color.g = fDeltaTime;
		m_color.b = fDeltaTime;
		
		SetColor();
	}
	

	//-----------------------------------------------------------//
	private void SetColor() 
	{
		m_sprite.SetColor(m_color);
	}
	
	
	//-----------------------------------------------------------//
	private enum FADE_STATE 
	{
		FDS_NONE,
		FDS_OUT,
	}
}
