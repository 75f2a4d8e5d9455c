/*
 * Plays the intro as one timed coroutine. The footer backgrounds appear 0.1 s apart, then three
 * characters rise, then the title plays with its sound. The fourth character then appears, the
 * bottom text fades in, and the characters bob one after another. All the waits add up to about
 * 3.55 s of scaled time. After that, control passes to IntroMgr.
 */
using UnityEngine;
using System.Collections;

public class IntroBGAnimation : MonoBehaviour
{
	public const int MAX_FOOTER_BG = 3;
	public PackedSprite[] m_footerBG = new PackedSprite[MAX_FOOTER_BG];
	public GameObject[] m_char = new GameObject[4];
	public GameObject m_char_4_0;
	public GameObject m_char_4_1;
	public PackedSprite m_txtForTinggame;
	public IntroMgr m_intro;
	public FadeEffector m_effectBottomText;
	private GlobalMgr m_global;
	
	private void Start()
	{
		// An almost instant fade-out hides the bottom text until the FadeIn later in the sequence.
		m_effectBottomText.FadeOut(m_effectBottomText.transform, 0.01f);
		
		m_global = GlobalMgr.instance;
		
		StartCoroutine(Ani());
	}
	
	private IEnumerator Ani()
	{
		// 배경 출현
		m_footerBG[0].animation.Play();
		yield return new WaitForSeconds(0.1f);
		m_footerBG[1].animation.Play();
		yield return new WaitForSeconds(0.1f);
		m_footerBG[2].animation.Play();
		yield return new WaitForSeconds(0.5f);
		
		// 캐릭터 얼굴부터 출현
		m_char[0].animation.Play("IntroCharAni_up");
		yield return new WaitForSeconds(0.1f);
		m_char[1].animation.Play("IntroCharAni_up");
		yield return new WaitForSeconds(0.1f);
		m_char[2].animation.Play("IntroCharAni_up");
		
		// 타이틀 이미지
		yield return new WaitForSeconds(0.3f);
		m_txtForTinggame.animation.Play();
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_TITLE);
		yield return new WaitForSeconds(0.2f);
		
		// 4번이 서서히 보이기
		m_char[3].animation.Play("Appear4Way");
		yield return new WaitForSeconds(0.25f);

		// Two extra objects for the fourth character, switched on once its appear animation has
		// had a quarter second.
		m_char_4_0.SetActive(true);
		m_char_4_1.SetActive(true);
		
		m_effectBottomText.FadeIn(m_effectBottomText.transform, 0.3f);

		yield return new WaitForSeconds(0.5f);
		
		// 4번부터 차례로 상하 애니
		m_char[3].animation.Play("aniIntroUpDown_0");
		yield return new WaitForSeconds(0.3f);
		m_char[0].animation.Play("aniIntroUpDown_0");
		yield return new WaitForSeconds(0.1f);
		m_char[2].animation.Play("aniIntroUpDown_0");
		yield return new WaitForSeconds(0.5f);
		m_char[1].animation.Play("aniIntroUpDown_0");
		yield return new WaitForSeconds(0.5f);
		
		// 직접실행 여부
		if (m_global.m_directJoin)
		{
			// Clearing the flag means only this one pass opens the join screen. StartIntro runs
			// before OnShowJoin in both branches.
			m_global.m_directJoin = false;
			m_intro.StartIntro();
			m_intro.OnShowJoin();
		}
		else
		{
			m_intro.StartIntro();
		}
	}
}
