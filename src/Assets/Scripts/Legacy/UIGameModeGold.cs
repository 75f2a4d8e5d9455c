/*
 * Gold-mode start panel with two PremiumListCell conditions whose prices add up to a two-digit
 * sprite total; the error texts show that cell 0 carries an area code and cell 1 an age code.
 * OnStart uses m_canStart to block repeat clicks and checks life, that at least one condition is
 * checked, and that each checked cell has a code. It then sends DoStartGame with mode 1 and the
 * cell prices and codes. OnStartGameResult either plays the start effect and loads Game_block, or
 * shows an error popup; a yes answer there opens a shop chosen by m_strError. An animated close
 * pops the popup, resets the saved mode to -1 and deactivates the panel after 0.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class UIGameModeGold : UIGameMode
{
	// --------------------------------------------------------------------------

	// UI properties.
	public UIButton 			m_btnStart;
	public UIButton 			m_btnClose;
	
	private GlobalMgr 			m_global;
	private GameInfo 			m_gameInfo;
	private CharacterInfo		m_myCharInfo;
	private ClientMgr 			m_client;
	
	private Setting				m_setting;
	
	private string 				m_strError;
	
	public UIGameItemShop		m_gameItemShop;

	/// <summary>
	/// Index 0 is the area condition and index 1 the age condition, as the OnStart checks use them.
	/// </summary>
	public PremiumListCell[]	m_cell = new PremiumListCell[2];



	private const int MAX_CIPHER = 2;
	public PackedSprite[] 		m_totalPrice = new PackedSprite[MAX_CIPHER];
	
	// --------------------------------------------------------------------------
	
	private void Init()
	{
		// Runs on every Show(true), so it fetches the shared references again, reloads each cell
		// from m_goldCondition entry i and rewires both buttons each time.
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;
		
		m_gameInfo = m_global.m_gameInfo;
		m_client = m_global.GetClientMgr();
		
		m_myCharInfo = m_global.m_myCharInfo;

		for (int i=0; i<2; ++i)
		{
			m_cell[i].Set(this, m_global.m_goldCondition.GetAt(i), 1);
		}
		
		UpdateCondition();
		
		m_btnStart.scriptWithMethodToInvoke = this;
		m_btnStart.methodToInvoke = "OnStart";
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}
	
	/// <summary>
	/// Adds up the price of both cells and redraws the total. Example: cell prices 3 and 5 draw and
	/// return 8.
	/// </summary>
	public int UpdateCondition()
	{
		int price=0;
		for (int i=0; i<2; ++i)
		{
			price += m_cell[i].GetPrice();
		}
		
		DrawPrice(price);
		
		return price;
	}
	
	public void DrawPrice(int price)
	{
		Tools.DrawSpriteNum(price, MAX_CIPHER, m_totalPrice, false);
	}
	
	public void OnClose()
	{
		Show(false, m_lobbyMgr, true);
	}
	
	/// <summary>
	/// Init must run before AddPopup because Init assigns m_global. Hiding does nothing if the
	/// panel is already inactive. Only the animated close pops the popup and resets the saved mode.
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
	/// PopPopup and the settings reset happen at once; the panel is deactivated only after the
	/// 0.5-second disappear animation.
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


	/// <summary>
	/// m_canStart is cleared here and set back on every failed check and on server failure. On
	/// success it stays false while the scene changes.
	/// </summary>
	public void OnStart()
	{
		// 무한 클릭 방지
		if (!m_canStart)
		{
			return;
		}
		m_canStart = false;
		
		// Refreshes the shown total from the cells before validation.
		int price = UpdateCondition();
		
		// 에러  메세지 처리
		ErrorMsg errMsg = ErrorMsg.instance;
		
		string strMessage;
		
		// 생명력 확인
		if (m_myCharInfo.m_assetInfo.m_life <= 0)
		{
			// The fixed code makes OnErrorReply open the energy shop if the player answers yes.
			m_strError = "-2010901";	// 생명력 부족
			strMessage = errMsg.GetMsg(m_strError);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strMessage, OnErrorReply, transform, -110f);
			m_canStart = true;
			return;
		}

		// 연산자 확인
		if (!(m_cell[0].IsChecked() || m_cell[1].IsChecked()))
		{
			strMessage = errMsg.GetMsg(ErrorMsg.ERROR_GOLD_NO_CONDITION);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMessage, null, transform, -110f);
			m_canStart = true;
			return;
		}

		// A checked cell with code 0 means no value was picked for that condition.
		if (m_cell[0].IsChecked() && m_cell[0].GetCode() == 0)
		{
			strMessage = errMsg.GetMsg(ErrorMsg.ERROR_PREMIUM_NO_AREA_CODE);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMessage, null, transform, -110f);
			m_canStart = true;
			return;
		}

		if (m_cell[1].IsChecked() && m_cell[1].GetCode() == 0)
		{
			strMessage = errMsg.GetMsg(ErrorMsg.ERROR_PREMIUM_NO_AGE_CODE);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMessage, null, transform, -110f);
			m_canStart = true;
			return;
		}

		// Mode 1 marks a gold game in the shared GameInfo.
		m_gameInfo.m_gameMode = 1;
		
		m_global.m_itemTimeUseCount = 0;
		// The time item is sent as used only when ITEM[1] has stock.
		if(m_global.m_myCharInfo.m_itemAsset.ITEM[1].m_count > 0)
			m_global.m_itemTimeUseCount = 1;	// 있을때만 아이템 country+ 선택된 상태	
			
		// disable buttons
		m_global.EnableInput(false);
		
		Tools.ShowPopupLoading(transform, -100f);
		
		// Arguments in order: mode 1, area price, age price, 0, time item count, area code, age
		// code, 0, 0, then the callback. Input stays disabled until the reply arrives.
		m_client.DoStartGame(1, m_cell[0].GetPrice(), m_cell[1].GetPrice(), 0, m_global.m_itemTimeUseCount, m_cell[0].GetCode(), m_cell[1].GetCode(), 0, 0, this.OnStartGameResult);
	}


	// 게임씬을 시작한다.
	private IEnumerator StartGame()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_START_GAME);
		
		m_lobbyMgr.ShowStartFX();
		
		yield return new WaitForSeconds(1f);
		
		m_global.GoScene("Game_block");
	}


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
			string strMessage = Tools.GetErrorMsg(strError);
			m_strError = strError;
			// The four yes/no codes offer a shop through OnErrorReply. -1030102 shows OK with no
			// callback. Other codes get OK with OnErrorReply, which ignores codes it does not
			// list.
			switch(m_strError)
			{
			case "-1030102":
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMessage, null, transform, -110f);
				break;
				
			case "-2014701":
			case "-2010901":
			case "-2011501":
			case "-2012101":
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strMessage, OnErrorReply, transform, -110f);
				break;
				
			default:
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMessage, OnErrorReply, transform, -110f);
				break;
			}
			
			m_canStart = true;
		}
	}

	/// <summary>
	/// On yes, -2010901 opens the energy shop, -2011501 the time shop, and -2014701 or -2012101 the
	/// gem shop; no does nothing.
	/// </summary>
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			switch(m_strError)
			{
				case "-2010901":
					Tools.ShowShopPopup(PopupShop.SHOP_MODE.SM_ENERGY, transform, -110f, null);
					break;
				
				case "-2011501":
					Tools.ShowShopPopup(PopupShop.SHOP_MODE.SM_TIME, transform, -110f, null);
					break;
				
				case "-2014701":
				case "-2012101":
					Tools.ShowShopPopup(PopupShop.SHOP_MODE.SM_GEM, transform, -110f, null);
					break;
			}
			break;
			
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}
}
