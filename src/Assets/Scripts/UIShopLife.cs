using UnityEngine;

public class UIShopLife : UIShopByGem
{
	public ShopCellLife[] m_cell = new ShopCellLife[MAX_CELL];

	public override void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		if(bShow) ShowCells(m_cell, ItemShopInfo.SHOP_GROUP_LIFE, (cell, item, i) => cell.Set(item, this, i));
	}

	public void OnBuy(ItemInfo item)
	{
		Buy(item, GlobalMgr.instance.GetClientMgr().DoBuyHeart);
	}
}
