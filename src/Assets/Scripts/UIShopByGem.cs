using UnityEngine;

// The tabs whose goods are paid in gems (coin, life, VIP): list the group's items, buy, a gem shortage offers the gem tab.
public class UIShopByGem : UIShop
{
	protected const int MAX_CELL = 6;

	string m_strError;

	protected void ShowCells<T>(T[] cells, int group, System.Action<T, ItemInfo, int> set) where T : MonoBehaviour
	{
		ItemInfoTable table = GlobalMgr.instance.m_itemShopInfo.GetItemTable(group);
		for(int i=0; i<cells.Length; i++)
		{
			ItemInfo item = table.GetAt(i);
			cells[i].gameObject.SetActive(item != null);
			if(item != null) set(cells[i], item, i);
		}
	}

	protected void Buy(ItemInfo item, System.Action<ItemInfo, ClientMgr.delReturn> request)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLoading(transform, -10f);
		request(item, OnBuyResult);
	}

	public void OnBuyResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if(bSuccess)
		{
			Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_ITEM_BUY_SUCCESS);
			return;
		}

		m_strError = strError;
		UICommonPopupSmall.POPUP_TYPE type = strError == "-2012101" ? UICommonPopupSmall.POPUP_TYPE.PT_YES_NO : UICommonPopupSmall.POPUP_TYPE.PT_OK;
		Tools.ShowCommonPopupSmall(type, Tools.GetErrorMsg(strError), OnErrorReply, transform, -10f);
	}

	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if(answer == UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES && m_strError == "-2012101")
		{
			SetShopMode(ItemShopInfo.SHOP_GROUP_CASH);
		}
	}
}
