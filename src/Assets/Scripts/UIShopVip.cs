using UnityEngine;

public class UIShopVip : UIShopByGem
{
	public ShopCellVip[] m_cell = new ShopCellVip[MAX_CELL];

	public override void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		if(bShow) ShowCells(m_cell, ItemShopInfo.SHOP_GROUP_VIP, (cell, item, i) => cell.Set(item, this, i));
	}

	public void OnBuy(ItemInfo item)
	{
		Buy(item, GlobalMgr.instance.GetClientMgr().DoBuyVipPack);
	}
}
