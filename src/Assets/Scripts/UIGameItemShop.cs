/*
 * In-game item purchase panel placed under a game mode screen. Init wires the buy button and
 * parents the panel just in front of its owner. OnBuy requests the item currently chosen in the
 * item selector. On success the selector animates and refreshes its count. On failure an error
 * popup appears: yes/no for one code and OK for the rest. A yes answer opens the shop type that
 * matches the stored error code.
 */
using UnityEngine;

public class UIGameItemShop : MonoBehaviour 
{
	public UIItemSelector m_uiItemSelector;
	public UIButton m_btnBuy;

	GlobalMgr m_global;
	ClientMgr m_client;

	string m_strError;

	UIGameMode m_parent;
	
	public void Init(UIGameMode parent)
	{
		m_btnBuy.scriptWithMethodToInvoke = this;
		m_btnBuy.methodToInvoke = "OnBuy";

		m_parent = parent;

		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		transform.parent = m_parent.transform;
		// Position and scale are reset after reparenting, putting the panel 0.1 units in front of
		// the owner at its scale.
		transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	public void OnBuy()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		ItemInfo buyItem = m_uiItemSelector.GetSelectedItem();

		m_client.DoBuyGameItem(buyItem, OnBuyItemResult);
	}

	public void OnBuyItemResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		if ( bSuccess )
		{
			m_uiItemSelector.ShowAddAni();
			m_uiItemSelector.UpdateItemCount();

			Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_ITEM_BUY_SUCCESS);
		}
		else
		{
			// Kept because OnErrorReply receives only the answer and needs the code to pick a
			// shop.
			m_strError = strError;
			string strErrorMsg = Tools.GetErrorMsg(strError);

			UICommonPopupSmall.POPUP_TYPE type = UICommonPopupSmall.POPUP_TYPE.PT_YES_NO;

			switch(strError)
			{
			case "-2011501":
				type = UICommonPopupSmall.POPUP_TYPE.PT_YES_NO;
				break;
			default:
				type = UICommonPopupSmall.POPUP_TYPE.PT_OK;
				break;
			}

			Tools.ShowCommonPopupSmall(type,
			                           strErrorMsg, 
			                           OnErrorReply, 
			                           transform,
			                           -10f);
		}
	}

	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch ( answer )
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			switch(m_strError)
			{
			case "-2010901":
				PopupShop life = Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_LIFE, transform, -111f, null);
				break;
			case "-2011501":
				PopupShop gold = Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_GOLD, transform, -111f, null);
				break;
			default:
				break;
			}
			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}
}
