/*
 * VIP game mode screen. Show activates it, initializes the item shop panel, loads the two premium
 * condition cells from the global gold conditions and registers the popup. OnStart checks, in
 * order, life, VIP count, that at least one condition is checked, and that each checked one has a
 * selection. It then requests a game start with both codes; on success it plays the start effect
 * and loads the game scene after one second. Failures show popups whose yes answer opens a shop
 * chosen by the stored error code. m_canStart blocks repeated taps while a start is pending.
 */
using UnityEngine;
using System.Collections;

public class UIGameModeVIP : UIGameMode
{
	public PremiumListCell[] m_cell = new PremiumListCell[2];
	public UIButton m_btnStart;
	public UIButton m_btnClose;
	public SpriteText m_txtVipCount;
	public UIButton m_btnBuyVIP;

	private GlobalMgr m_global;
	private GameInfo m_gameInfo;
	private ClientMgr m_client;
	private Setting m_setting;

	private string m_strError;
	private UserInfo m_myInfo;
	private CharacterInfo m_myCharInfo;

	public UIGameItemShop m_gameItemShop;

	void Init()
	{
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;
		m_gameInfo = m_global.m_gameInfo;
		m_client = m_global.GetClientMgr();

		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;
		m_gameInfo = m_global.m_gameInfo;
		m_client = m_global.GetClientMgr();

		m_myInfo = m_global.m_myInfo;
		m_myCharInfo = m_global.m_myCharInfo;

		for (int i = 0; i < 2; i++)
		{
			// The cells get no parent, so their toggles only play a sound. The second argument is
			// passed as a raw 2.
			m_cell[i].Set(m_global.m_goldCondition.GetAt(i), 2);
		}

		m_btnStart.scriptWithMethodToInvoke = this;
		m_btnStart.methodToInvoke = "OnStart";

		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}

	void Update()
	{
		if (!gameObject.activeInHierarchy)
			return;

		// Refreshed every frame, so changes to the VIP count made elsewhere, such as by a shop
		// popup, appear without other calls.
		m_txtVipCount.Text = m_myCharInfo.m_assetInfo.m_vip.ToString();
	}

	public void OnVipShop()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		PopupShop shop = Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_VIP, transform, -100f, null);
	}

	public void OnStart()
	{
		if ( ! m_canStart )
			return;

		// Cleared before the checks. Each early return sets it back so the button works again.
		m_canStart = false;

		string strError;
		ErrorMsg err = ErrorMsg.instance;

		if ( m_myCharInfo.m_assetInfo.m_life <= 0 )
		{
			// Stored so that a yes answer in OnErrorReply opens the life shop.
			m_strError = "-2010901";
			strError = err.GetMsg(m_strError);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strError, OnErrorReply, transform, -110f);
			m_canStart = true;
			return;
		}

		if ( m_myCharInfo.m_assetInfo.m_vip <= 0 )
		{
			m_strError = ((int)ErrorMsg.ERROR_CODE.EC_SHORT_VIP).ToString();
			strError = err.GetMsg(m_strError);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strError, OnErrorReply, transform, -110f);
			m_canStart = true;
			return;
		}

		if ( ! m_cell[0].IsChecked() && ! m_cell[1].IsChecked() )
		{
			strError = err.GetMsg(((int)ErrorMsg.ERROR_CODE.EC_INVALID_CONDITION).ToString());
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strError, null, transform, -110f);
			m_canStart = true;
			return;
		}
		
		if ( m_cell[0].IsChecked() )
		{
			// A checked cell whose code is 0 has no value chosen yet, so the start is refused.
			if ( m_cell[0].GetCode() == 0 )
			{
				strError = err.GetMsg(((int)ErrorMsg.ERROR_CODE.EC_NOT_SELECT_LOCATION).ToString());
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strError, null, transform, -110f);
				m_canStart = true;
				return;
			}
		}
		
		if ( m_cell[1].IsChecked() )
		{
			if ( m_cell[1].GetCode() == 0 )
			{
				strError = err.GetMsg(((int)ErrorMsg.ERROR_CODE.EC_NOT_SELECT_AGE).ToString());
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strError, null, transform, -110f);
				m_canStart = true;
				return;
			}
		}

		m_gameInfo.m_gameMode = GameInfo.GAME_MODE.GM_VIP;
		
		m_global.m_itemTimeUseCount = 0;
		// The time item is requested only when at least one is owned, and then as a use count of
		// 1.
		if ( m_global.m_myCharInfo.m_itemAsset.ITEM[(int)ItemInfo.USE_ITEM.UI_TIME].m_count > 0 )
			m_global.m_itemTimeUseCount = 1;

		// Input stays disabled until the reply. A failure re-enables it, while a success leaves it
		// off through the scene change.
		m_global.EnableInput(false);
		Tools.ShowPopupLoading(transform, -100f);
		
		m_client.DoStartGame(	GameInfo.GAME_MODE.GM_VIP, 
		                     	0, 0, 
		                     	1, m_global.m_itemTimeUseCount, 
		                     	m_cell[0].GetCode(),		// location 
		                     	m_cell[1].GetCode(), 		// age
		                     	1,1,
		                     	OnStartGameResult);
	}

	public void OnStartGameResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		if ( bSuccess )
		{
			StartCoroutine(StartGame());
		}
		else
		{
			m_global.EnableInput(true);
			
			string strErrorMsg = Tools.GetErrorMsg(strError);
			
			m_strError = strError;
			
			switch(m_strError)
			{
			// The first code gets an OK popup with no callback. The next three get yes/no popups
			// that lead to a shop. All others get OK.
			case "-1030102":
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strErrorMsg, null, transform, -110f);
				break;
			case "-2010901":
			case "-2011501":
			case "-2012101":
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strErrorMsg, OnErrorReply, transform, -110f);
				break;
			default:
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strErrorMsg, OnErrorReply, transform, -110f);
				break;
			}
			
			m_canStart = true;
		}
	}
	
	IEnumerator StartGame()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_START_GAME);
		m_lobbyMgr.ShowStartFX();
		
		yield return new WaitForSeconds(1.0f);
		
		m_global.GoScene("Game_block");
	}
	
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch ( answer )
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			switch(m_strError)
			{
			case "-9100010":
				PopupShop vip = Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_VIP, transform, -110f, null);
				break;
			case "-2010901":
				PopupShop life = Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_LIFE, transform, -110f, null);
				break;
			case "-2011501":
				PopupShop gold = Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_GOLD, transform, -110f, null);
				break;
			case "-2012101":
				PopupShop item = Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_ITEM, transform, -110f, null);
				break;
			default:
				break;
			}
			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}

	
	public void OnClose()
	{
		// Closing from the button always plays the animation.
		Show(false, m_lobbyMgr, true);	
	}
	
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

			if ( bNeedAni )
				animation.Play("Appear4Way");
		}
		else
		{
			// Hiding an already inactive screen does nothing, so PopPopup is not called twice.
			if ( gameObject.activeInHierarchy )
			{
				if ( bNeedAni )
					StartCoroutine(coClose());
				else
					gameObject.SetActive(false);
			}
		}
	}
	
	private IEnumerator coClose()
	{
		m_global.PopPopup();
		// An animated close clears the remembered mode and saves it.
		m_setting.m_lastSelectedMode = GameInfo.GAME_MODE.GM_NULL;
		m_setting.Save();

		animation.Play("Disappear4Way");
		
		yield return new WaitForSeconds(0.5f);
		
		gameObject.SetActive(false);
	}
}
