using UnityEngine;

public class UIShopGame : UIShop
{
	const int MAX_CELL = 6;

	public ShopCellGame[] m_cell = new ShopCellGame[MAX_CELL];

	string m_strError;
	int m_buySeq;

	public override void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		if(!bShow) return;

		ItemInfoTable table = GlobalMgr.instance.m_itemShopInfo.GetItemTable(ItemShopInfo.SHOP_GROUP_ITEM);
		for(int i=0; i<MAX_CELL; i++)
		{
			ItemInfo item = table.GetAt(i);
			m_cell[i].gameObject.SetActive(item != null);
			if(item != null) m_cell[i].Set(item, this, i);
		}
	}

	public void OnBuy(ItemInfo item, int seq)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_buySeq = seq;
		Tools.ShowPopupLoading(transform, -10f);
		GlobalMgr.instance.GetClientMgr().DoBuyGameItem(item, OnBuyResult);
	}

	public void OnBuyResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if(bSuccess)
		{
			m_cell[m_buySeq].ShowAddAni();
			Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_ITEM_BUY_SUCCESS);
			return;
		}

		m_strError = strError;
		UICommonPopupSmall.POPUP_TYPE type = (strError == "-2012101" || strError == "-2011501") ? UICommonPopupSmall.POPUP_TYPE.PT_YES_NO : UICommonPopupSmall.POPUP_TYPE.PT_OK;
		Tools.ShowCommonPopupSmall(type, Tools.GetErrorMsg(strError), OnErrorReply, transform, -10f);
	}

	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if(answer != UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES) return;

		switch(m_strError)
		{
		case "-2012101":
			SetShopMode(ItemShopInfo.SHOP_GROUP_CASH);
			break;
		case "-2011501":
			SetShopMode(ItemShopInfo.SHOP_GROUP_COIN);
			break;
		}
	}
}
