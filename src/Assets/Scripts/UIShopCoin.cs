using UnityEngine;

public class UIShopCoin : UIShopByGem
{
	public ShopCellCoin[] m_cell = new ShopCellCoin[MAX_CELL];

	public override void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		if(bShow) ShowCells(m_cell, ItemShopInfo.SHOP_GROUP_COIN, (cell, item, i) => cell.Set(item, this, i));
	}

	public void OnBuy(ItemInfo item)
	{
		Buy(item, GlobalMgr.instance.GetClientMgr().DoBuyCoin);
	}
}
