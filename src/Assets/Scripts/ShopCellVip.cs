/*
 * Shows one VIP package cell: it reads the package's elements to fill two count displays, draws
 * the price as digit sprites, and shows a discount percentage when the item is on sale. Anchors
 * and the sale badge are optional, and each is skipped when unassigned. The buy button forwards
 * the item to the parent UIShopVip.
 */
using UnityEngine;

public class ShopCellVip : MonoBehaviour
{
	/// <summary>
	/// Converts period lengths in seconds to whole days.
	/// </summary>
	const int SECONDS_PER_DAY = 86400;

	public UIButton m_btnBuy;

	public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];
	const int MAX_CIPHER = 4;

	public UICountVipContent m_txtCountVIP;
	public UICountVipContent m_txtCountAccept;
	public UISaleInfo m_saleInfo;
	public GameObject m_priceAnchor;
	public GameObject m_priceNumAnchor;

	ItemInfo m_item;
	UIShopVip m_parent;

	int m_vipPackID;

	/// <summary>
	/// vipPackID is stored but not read anywhere in this class.
	/// </summary>
	public void Set(ItemInfo item, UIShopVip parent, int vipPackID)
	{
		m_item = item;
		m_parent = parent;
		m_vipPackID = vipPackID;
		DrawElementCount ();
		DrawPrice();
		DrawSaleInfo();

		m_btnBuy.scriptWithMethodToInvoke = this;
		m_btnBuy.methodToInvoke = "OnBuy";
	}

	void DrawSaleInfo()
	{
		if(m_saleInfo == null) return;

		int rate = 0;
		if(m_item.m_inSale)
		{
			// Integer percentage off, truncated: an original price of 1000 and a price of 667 give
			// 333*100/1000 = 33.
			rate = (m_item.m_originPrice - m_item.m_price) *100 / m_item.m_originPrice;
		}
		m_saleInfo.Set(m_item.m_inSale, rate);
	}

	void DrawElementCount()
	{
		ItemInfo elementItem;
		SpriteText spText = null;
		
		int elementCount = 0;
		
		// Every element computes a count, but only VIP-group elements with item group 10 or 11
		// send it to a display, and a later match overwrites an earlier one on the same display.
		for(int i = 0; i < m_item.m_packageElements.GetCount(); i++)
		{
			elementItem = m_item.m_packageElements.m_data[i];
			switch(elementItem.m_shopType)
			{
				case(ItemShopInfo.SHOP_GROUP_ITEM):
					switch(elementItem.m_gameItemGroup)
					{
						case(0):
							elementCount = elementItem.m_count * elementItem.m_packageCount ;
							break;
						case(2):
							elementCount = elementItem.m_count * elementItem.m_packageCount ;
							break;
						case(1):
							elementCount = elementItem.m_count * elementItem.m_packageCount ;
							break;
					}
					
					break;
				case(ItemShopInfo.SHOP_GROUP_LIFE):
					elementCount = elementItem.m_count * elementItem.m_packageCount ;
					break;
				case(ItemShopInfo.SHOP_GROUP_VIP):
					switch(elementItem.m_gameItemGroup)
					{
					case(10):
						spText = null;
						if( elementItem.m_isPeriod )
						{
							// Whole days times package count, with partial days dropped: 2592000
							// seconds is 30 days, and with a package count of 2 the result is 60.
							elementCount = (elementItem.m_periodSecond / SECONDS_PER_DAY) * elementItem.m_packageCount ;
						}
						else
							elementCount = elementItem.m_count * elementItem.m_packageCount ;

						m_txtCountVIP.Set(elementCount);
						break;
					case(11):
						spText = null;
						if( elementItem.m_isPeriod )
						{
							elementCount = (elementItem.m_periodSecond / SECONDS_PER_DAY) * elementItem.m_packageCount ;
						}
						else
							elementCount = elementItem.m_count * elementItem.m_packageCount ;	
						
						m_txtCountAccept.Set(elementCount);				
						break;
					}
					break;
			}

			if(spText != null) spText.Text = elementCount.ToString("0");
		}
	}

	void DrawPrice()
	{
		bool bInit = false;
		
		for(int i=MAX_CIPHER-1; i>=0; --i)
		{
			int cipherNum = Tools.GetCipherNum(m_item.m_price, i);
			if(cipherNum != 0) bInit = true;

			m_num[i].Hide(!bInit);
			m_num[i].PlayAnim(0, cipherNum);
		}
		
		if(!bInit)
		{
			m_num[0].Hide(false);
			m_num[0].PlayAnim(0, 0);
		}

		if( m_priceNumAnchor != null )
		{
			int maxCipher = Tools.GetMaxCipher(m_item.m_price);

			// Shifts the digits left 0.1 per position left unused out of four: maxCipher 1 gives
			// -0.1*2 = -0.2, and maxCipher 3 gives 0.
			float gap = -0.1f * (4 - maxCipher - 1 );
			m_priceNumAnchor.transform.localPosition = new Vector3(gap, 0.0f, 0.0f);
		}

		if( m_priceAnchor != null )
		{
			// On sale, the price block moves right by 0.35, which leaves room for the sale badge.
			if(m_item.m_inSale)
				m_priceAnchor.transform.localPosition = new Vector3(0.35f, -0.45f, -0.05f);
			else m_priceAnchor.transform.localPosition = new Vector3(0.0f, -0.45f, -0.05f);
		}

	}
	
	public void OnBuy()
	{
		m_parent.OnBuy(m_item);
	}
}
