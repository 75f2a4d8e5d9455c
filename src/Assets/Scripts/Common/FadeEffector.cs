/*
 * Drives alpha fades across every SpriteRoot under a given transform. Each public call re-collects
 * the sprites, stamps the start time and duration, and selects a state. Update then dispatches to
 * the matching Ani method each frame until progress reaches 1, when the final alpha is applied and
 * the state returns to idle. One shared colour is written to all collected sprites, and only its
 * alpha ever changes, so RGB stays white. Starting a new fade replaces the sprite list, so sprites
 * from an earlier call stop being updated.
 */
using UnityEngine;
using System.Collections.Generic;


//-----------------------------------------------------------//
public class FadeEffector: MonoBehaviour 
{
	List<SpriteRoot>	m_listSprite = new List<SpriteRoot>();
	private Color		m_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	private FADE_STATE	m_state = FADE_STATE.FDS_NONE;
	private float		m_aniStartTime;
	private float		m_aniTime;


	//-------------------------------------------------------------//
	private void SetState(FADE_STATE state) 
	{
		m_state = state;
	}

	//-------------------------------------------------------------//	
	private void Set(Transform trans)
	{
		// Clearing first limits the list to the newest transform; passing true to
		// GetComponentsInChildren also picks up sprites on inactive objects.
		m_listSprite.Clear();
		Component[] comps = trans.GetComponentsInChildren(typeof(SpriteRoot), true);

		for(int i = 0; i < comps.Length; ++i)
		{
			m_listSprite.Add((SpriteRoot)comps[i]);
		}
	}


	//-------------------------------------------------------------//	
	public void FadeIn(Transform trans, float aniTime)
	{
		Set(trans);
		
		m_aniStartTime = Time.time;
		m_aniTime = aniTime;
		
		// Sprites are made fully transparent at once, so the fade-in starts from nothing rather
		// than from their current alpha.
		m_color.a = 0.0f;
		SetColor();
		
		SetState(FADE_STATE.FDS_IN);
	}


	//-------------------------------------------------------------//	
	public void FadeOut(Transform trans, float aniTime)
	{
		Set(trans);

		m_aniStartTime = Time.time;
		m_aniTime = aniTime;
		SetState(FADE_STATE.FDS_OUT);
	}


	//-------------------------------------------------------------//	
	public void FadeOutToQuarter(Transform trans, float aniTime)
	{
		Set(trans);
		
		m_aniStartTime = Time.time;
		m_aniTime = aniTime;
		SetState(FADE_STATE.FDS_OUT_QUARTER);
	}	

	void Update() 
	{
		float fCurTime = Time.time;
		
		switch(m_state) 
		{
		case FADE_STATE.FDS_IN:
			AniFadeIn(fCurTime);
			break;
			
		case FADE_STATE.FDS_OUT:
			AniFadeOut(fCurTime);
			break;
			
		case FADE_STATE.FDS_OUT_QUARTER:
			AniFadeOutToQuarter(fCurTime);
			break;
		}
	}
	
	//-------------------------------------------------------------//
	private void AniFadeIn(float curTime) 
	{
		float	fDeltaTime = (curTime - m_aniStartTime) / m_aniTime;
		if(fDeltaTime >= 1.0f)
		{
			m_color.a = 1.0f;

			SetColor();			
			SetState(FADE_STATE.FDS_NONE);
			return;
		}

		// Fourth power gives an ease-in curve: at half time alpha is only 0.0625.
		fDeltaTime = fDeltaTime * fDeltaTime * fDeltaTime * fDeltaTime;
		
		m_color.a = fDeltaTime;
		SetColor();
	}

	//-------------------------------------------------------------//
	private void AniFadeOut(float curTime) 
	{
		float	fDeltaTime = (curTime - m_aniStartTime) / m_aniTime;

		if(fDeltaTime >= 1.0f)
		{
			m_color.a = 0.0f;			
			SetColor();			
			SetState(FADE_STATE.FDS_NONE);
			return;
		}

		fDeltaTime = fDeltaTime * fDeltaTime * fDeltaTime * fDeltaTime;
		// Starts at 0.5 rather than the sprites' current alpha and falls to 0; at half time this
		// gives 0.5 - 0.03125 = 0.46875.
		fDeltaTime = 0.5f - (fDeltaTime * 0.5f);
		
		m_color.a = fDeltaTime;
		
		SetColor();
	}
	
	//-------------------------------------------------------------//
	private void AniFadeOutToQuarter(float curTime) 
	{
		float	fDeltaTime = (curTime - m_aniStartTime) / m_aniTime;
		
		if(fDeltaTime >= 1.0f)
		{
			m_color.a = 0.75f;
			SetColor();			
			SetState(FADE_STATE.FDS_NONE);
			return;
		}
				
		// Linear from 1 down to 0.75, e.g. 0.875 at half time.
		fDeltaTime = 1.0f - (fDeltaTime * 0.25f);
		
		m_color.a = fDeltaTime;
		
		SetColor();
	}

	//-------------------------------------------------------------//	
	private void SetColor()
	{
		int count = m_listSprite.Count;
	
		for(int i = 0; i < count; ++i)
		{
			m_listSprite[i].SetColor(m_color);
		}
	}

	//-------------------------------------------------------------//
	private enum FADE_STATE
	{
		FDS_NONE,
		FDS_IN,
		FDS_OUT,
		FDS_OUT_QUARTER,
	}
}
