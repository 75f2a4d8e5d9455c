/*
 * Pulses one SpriteRoot's alpha between 0 and 1 on a sine wave whose period is ANI_TIME, repeating
 * until StopAni sets alpha back to 0. The sprite is fetched by Init, so Init must run before
 * StartAni or StopAni unless m_bAutoStart has Start do both.
 */
using UnityEngine;

public class FadeInOutLoop : MonoBehaviour {

	private Transform			m_trans;
	public float				ANI_TIME = 1.0f;
	
	private float				m_startTime;
	private float				m_curTime;
	
	private SpriteRoot			m_sprite;
	private Color				m_color	= new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
	FADE_STATE					m_state		= FADE_STATE.FS_NONE;
	public bool					m_bAutoStart;

	// Use this for initialization
	void Start ()
	{
		if(m_bAutoStart)
		{
			Init();
			StartAni(ANI_TIME);
		}
	}
	
	///////////////
	public void Init()
	{
		m_sprite = transform.GetComponent<SpriteRoot>();
	}
	
	void Update()
	{
		m_curTime	= Time.time;
		
		switch(m_state)
		{
		case	FADE_STATE.FS_ANI:
			FadeAni();
			break;
		}
	}
	
	///////////////
	public void StartAni(float aniTime)
	{
		ANI_TIME		= aniTime;
		m_state			= FADE_STATE.FS_ANI;
		
		m_startTime		= Time.time;
	}
	
	public void StopAni()
	{
		m_state			= FADE_STATE.FS_NONE;
		
		m_color.a		= 0.0f;
		m_sprite.SetColor(m_color);
	}
	
	///////////////
	private void FadeAni()
	{

		// Shifted by -π/2 so that elapsed 0 gives sin = -1 and alpha 0. A quarter period gives sin
		// 0 and alpha 0.5, and half a period gives alpha 1.
		float tempCur	= 2 * Mathf.PI * (m_curTime - m_startTime) / ANI_TIME - Mathf.PI / 2;
		
		float fProgress = Mathf.Sin(tempCur)*0.5f + 0.5f;
		
		m_color.a		= fProgress;
		m_sprite.SetColor(m_color);
	}
	
	///////////////
	private enum FADE_STATE
	{
		FS_NONE,
		FS_ANI,
	}
}
