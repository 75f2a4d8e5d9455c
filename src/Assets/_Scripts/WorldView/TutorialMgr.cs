/*
 * Runs a fixed six-page tutorial overlay. Start hides every page and calls OnNext once to show
 * page 0; each tap on the next button calls OnNext again, which advances m_curStep and runs
 * nextStep to fade the old page out and the new one in. Pages 1 and 4 also show and hide the game
 * mode panel passed in through SetSilverMode, which must be set before the second page. After the
 * last page the tutorial is marked as seen and saved, and close removes the overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialMgr : MonoBehaviour {
	
	private const int MAX_TUTORIAL_STEP = 6;
	private const float MIN_SHOW_TIME = 2f;
	private const float FADE_TIME = 0.2f;
	private const float BUTTON_FADE_TIME = 1.75f;

	private Setting m_setting;

	private GlobalMgr m_global;
	private ClientMgr m_client;

	private LobbyMgr m_lobbyMgr;
	private UIGameMode m_uiGameMode;

	public FadeInOutLoop m_aniButton;

	public FadeEffector[] m_step = new FadeEffector[MAX_TUTORIAL_STEP];

	public UIButton m_btnNext;

	/// <summary>
	/// Starts at -1 so the first OnNext lands on page 0, with no previous page to fade.
	/// </summary>
	private int m_curStep = -1;

	/// <summary>
	/// Next-button position for each page, applied by nextStep once that page is shown.
	/// </summary>
	private Vector3[] m_posButton = new Vector3[MAX_TUTORIAL_STEP];

	// Use this for initialization
	void Start () {
		Init();

		m_aniButton.Init();

		for (int i = 0; i < MAX_TUTORIAL_STEP; i++)
			m_step[i].gameObject.SetActive(false);
		
		m_btnNext.scriptWithMethodToInvoke = this;
		m_btnNext.methodToInvoke = "OnNext";

		OnNext();
	}

	public void SetSilverMode(UIGameMode uiGameMode, LobbyMgr lobby)	//	빌더에서로 가는 부분에 사용하기 위해서.
	{
		m_uiGameMode = uiGameMode;
		m_lobbyMgr = lobby;
	}
	
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_setting = Setting.instance;

		m_posButton[0] = new Vector3(2f, 2f, 0);	//first
		m_posButton[1] = new Vector3(0f, 0.6f, 0);	//second
		m_posButton[2] = new Vector3(0, -3.3f , 0);	//third
		m_posButton[3] = new Vector3(0, 0.2f , 0);	//mission
		m_posButton[4] = new Vector3(0, 0.2f , 0);	//end
		m_posButton[5] = new Vector3(0, 0f , 0);	//end

		transform.position = new Vector3(0, 0, -90);

		name = "Tutorial";
	}
	
	public void OnEmpty()
	{
	}

	public void OnNext()
	{
		m_curStep++;

		if (m_curStep == 1)
			m_uiGameMode.Show(true, m_lobbyMgr, true);

		if (m_curStep == 4)
			m_uiGameMode.Show(false, m_lobbyMgr, true);
		
		if (m_curStep >= MAX_TUTORIAL_STEP)
		{
			// Rebinds the button to an empty handler so taps during the closing fade can't advance
			// again.
			m_btnNext.methodToInvoke = "OnEmpty";

			m_setting.m_showTutorial = 1;
			m_setting.Save();

			StartCoroutine(close());
			return;
		}

		StartCoroutine(nextStep());
	}

	IEnumerator close()
	{
		m_global.m_myCharInfo.m_needShowTutorial = false;

		m_client.DoSetTutorialNoShow();

		// Here m_curStep is 6, so this fades out page 5, the last one shown.
		int prevStep = m_curStep - 1;
		if (prevStep >= 0)
		{
			m_step[prevStep].FadeOut(m_step[prevStep].transform, FADE_TIME);
			yield return new WaitForSeconds(FADE_TIME);
		}

		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(ErrorMsg.TUTORIAL_END), null, transform, -3f);

		DestroyImmediate(gameObject, false);
	}

	IEnumerator nextStep()
	{
		m_aniButton.StopAni();
		// The button stays hidden until the page has been visible for MIN_SHOW_TIME (2 s), so a
		// page can't be skipped straight away.
		m_btnNext.gameObject.SetActive(false);

		int prevStep = m_curStep - 1;
		if (prevStep >= 0)
		{
			m_step[prevStep].FadeOut(m_step[prevStep].transform, FADE_TIME);
			yield return new WaitForSeconds(FADE_TIME);
		}

		for (int i = 0; i < MAX_TUTORIAL_STEP; i ++)
		{
			// Only the current page stays active; the previous page, already faded, is deactivated
			// here.
			m_step[i].gameObject.SetActive(i == m_curStep);
		}

		m_step[m_curStep].FadeIn(m_step[m_curStep].transform, FADE_TIME);

		yield return new WaitForSeconds(MIN_SHOW_TIME);

		m_btnNext.gameObject.SetActive(true);
		m_aniButton.transform.localPosition = m_posButton[m_curStep];
		m_aniButton.StartAni(BUTTON_FADE_TIME);
	}
}
