/*
 * Silver-mode start panel with the same Show and coClose lifecycle as the gold panel but no
 * conditions. OnStart checks life only, then sends DoStartGame with mode 0 and zeros in every
 * condition slot. On failure, only -2010901 and -2011501 get a yes/no prompt that leads to the
 * energy or time shop; other codes get an OK popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class UIGameModeSilver : UIGameMode
{
	// --------------------------------------------------------------------------

	// UI properties.
	public UIButton			m_btnStart;
	public UIButton			m_btnClose;
	
	private GlobalMgr		m_global;
	private GameInfo 		m_gameInfo;
	private ClientMgr 		m_client;
	
	private Setting			m_setting;
	
	private string m_strError;
	
	private CharacterInfo m_myCharInfo;

	public UIGameItemShop	m_gameItemShop;

	// --------------------------------------------------------------------------
	
	private void Init()
	{
		// Called on every Show(true); it refetches shared references and rewires the start and
		// close buttons.
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;
		
		m_gameInfo = m_global.m_gameInfo;
		m_myCharInfo = m_global.m_myCharInfo;
		m_client = m_global.GetClientMgr();

		m_btnStart.scriptWithMethodToInvoke = this;
		m_btnStart.methodToInvoke = "OnStart";
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}
	
	/// <summary>
	/// The button sound plays and m_gameMode is set to 0 before the life check, so both happen even
	/// when the start is refused.
	/// </summary>
	public void OnStart()
	{
		// 무한 클릭 방지
		if (!m_canStart)
		{
			return;
		}
		m_canStart = false;
		
		// play sound
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		m_gameInfo.m_gameMode = 0;
		
		// 에러  메세지 처리
		ErrorMsg errMsg = ErrorMsg.instance;

		// 생명력 확인
		if (m_myCharInfo.m_assetInfo.m_life <= 0)
		{
			m_strError = "-2010901";	// 생명력 부족
			string strMessage = errMsg.GetMsg(m_strError);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strMessage, OnErrorReply, transform, -110f);
			// Lets the player try again after the prompt.
			m_canStart = true;
			return;
		}

		// disable buttons
		m_global.EnableInput(false);

		m_global.m_itemTimeUseCount = 0;
		if(m_global.m_myCharInfo.m_itemAsset.ITEM[1].m_count > 0)
			m_global.m_itemTimeUseCount = 1;	// 있을때만 아이템 country+ 선택돤 상태
		
		// 다음화면으로 이동
		Tools.ShowPopupLoading(transform, -100f);
		
		// 새로운 모드 들어왔을 때는 f파라미터 0로 보내주기로...
		m_client.DoStartGame(0, 0, 0, 0, m_global.m_itemTimeUseCount, 0, 0, 0, 0, this.OnStartGameResult);
	}
	
	
	// 게임씬을 시작한다.
	private IEnumerator StartGame()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_START_GAME);
		
		m_lobbyMgr.ShowStartFX();
		
		yield return new WaitForSeconds(1f);
		
		m_global.GoScene("Game_block");
	}
	
	
	/// <summary>
	/// Codes other than -2010901 and -2011501 get PT_OK, but OnErrorReply is still passed and
	/// ignores them.
	/// </summary>
	public void OnStartGameResult(bool bSuccess, string strError)
	{
		// close pop-up
		Tools.ClosePopupLoading();
		
		if (bSuccess)
		{
			// start game
			StartCoroutine(StartGame());
		}
		else
		{
			// enable scroll
			m_global.EnableInput(true);
			
			// show error message
			m_strError = strError;
			string strMessage = Tools.GetErrorMsg(strError);
			UICommonPopupSmall.POPUP_TYPE popupType = UICommonPopupSmall.POPUP_TYPE.PT_YES_NO;
			
			switch(m_strError)
			{
			case "-2010901":
			case "-2011501":
				popupType = UICommonPopupSmall.POPUP_TYPE.PT_YES_NO;
				break;
				
			default:
				popupType = UICommonPopupSmall.POPUP_TYPE.PT_OK;
				break;
			}
			
			Tools.ShowCommonPopupSmall(popupType, strMessage, OnErrorReply, transform, -110f);
			m_canStart = true;
		}
	}

	/// <summary>
	/// The shop opens at z -111; the gold panel uses -110.
	/// </summary>
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			switch(m_strError)
			{
				case "-2010901":
					Tools.ShowShopPopup(PopupShop.SHOP_MODE.SM_ENERGY, transform, -111f, null);
					break;
				
				case "-2011501":
					Tools.ShowShopPopup(PopupShop.SHOP_MODE.SM_TIME, transform, -111f, null);
					break;
			}
			break;
			
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}

	public void OnClose()
	{
		Show(false, m_lobbyMgr, true);
	}
	
	/// <summary>
	/// Same order as the gold panel: Init assigns m_global before AddPopup uses it, and a
	/// no-animation hide skips PopPopup and the settings reset.
	/// </summary>
	public override void Show(bool bShow, LobbyMgr lobbyMgr, bool bNeedAni)
	{
		m_lobbyMgr = lobbyMgr;
		
		if (bShow)
		{
			gameObject.SetActive(true);
			
			m_gameItemShop.Init(this);
			
			m_canStart = true;

			Init();
			
			m_global.AddPopup(this);
			
			if (bNeedAni)
			{
				animation.Play("Appear4Way");
			}
		}
		else if (gameObject.activeInHierarchy)
		{
			if (bNeedAni)
			{
				StartCoroutine(coClose());
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}


	/// <summary>
	/// Pops the popup and saves -1 as the last mode before the 0.5-second disappear animation.
	/// </summary>
	private IEnumerator coClose()
	{
		m_global.PopPopup();

		m_setting.m_lastSelectedMode = -1;
		m_setting.Save();
		
		animation.Play("Disappear4Way");
		
		yield return new WaitForSeconds(0.5f);
		
		gameObject.SetActive(false);
	}
}
