using UnityEngine;

public class UIShopCash : UIShop
{
	const int MAX_CELL = 6;

	public ShopCellCash[] m_cell = new ShopCellCash[MAX_CELL];

	public BillingInfoMgr m_billingInfo;

	void Awake()
	{
		m_billingInfo = new BillingInfoMgr();
	}

	public override void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		if(!bShow) return;

		GoogleIABEventListener listener = Tools.GetIAListener();
		ItemInfoTable table = GlobalMgr.instance.m_itemShopInfo.GetItemTable(ItemShopInfo.SHOP_GROUP_CASH);
		for(int i=0; i<MAX_CELL; i++)
		{
			ItemInfo item = table.GetAt(i);
			m_cell[i].gameObject.SetActive(item != null);
			if(item == null) continue;

			m_cell[i].SetListener(listener);
			m_cell[i].Set(item, this, i);
		}
	}

	public void InitSKU()
	{
		GoogleIAB.queryInventory(GameDefine.m_skus);
	}
}
