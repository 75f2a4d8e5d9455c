/*
 * Describes shop and inventory items. ItemInfo is built either from an index, count and price or
 * from a list of XML nodes, and ItemInfoList gathers the element items of a package. ItemAsset
 * holds fixed arrays of owned items and period items with their starting counts. XML parsing is
 * driven by node names, so unknown nodes are ignored and fields missing from the XML keep their
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class ItemInfo
{
	public enum USE_ITEM
	{
		UI_BOMB,
		UI_TIME,
		UI_SHUFFLE,
	}

	public int		m_index;			// server item index
	public int		m_shopType;			// ItemShopInfo.SHOP_GROUP_*
	public int		m_gameItemGroup;
	public int		m_count;
	public int		m_price;
	public int		m_originPrice;
	public int		m_unitPrice;		// coin price per unit
	public int		m_payType;
	public bool		m_inSale;
	public bool		m_inUse;
	public bool		m_isPeriod;
	public int		m_periodSecond;
	public DateTime	m_periodEndTime	= DateTime.MinValue;
	public string	m_desc			= string.Empty;
	public string	m_note			= string.Empty;		// store product id
	public int		m_packageCount;		// multiplier as an element of a package
	public ItemInfoList m_packageElements = new ItemInfoList();

	public ItemInfo(int index, int count, int price)
	{
		m_index = index;
		m_count = count;
		m_price = price;
	}

	/// <summary>
	/// Each node sets one field chosen by its name, and a repeated node overwrites the earlier
	/// value. Yes/no tags are true only for the exact string "Y", so any other value, including a
	/// lowercase y, reads as false.
	/// </summary>
	public ItemInfo(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "item_index":
					m_index = Tools.GetIntVal(node);
					break;
				case "shop_group":
					m_shopType = Tools.GetIntVal(node);
					break;
				case "item_group":
					m_gameItemGroup = Tools.GetIntVal(node);
					break;
				case "item_count":
					m_count = Tools.GetIntVal(node);
					break;
				case "item_price":
					m_price = Tools.GetIntVal(node);
					break;
				case "origin_price":
					m_originPrice = Tools.GetIntVal(node);
					break;
				case "unit_price":
					m_unitPrice = Tools.GetIntVal(node);
					break;
				case "pay_type":
					m_payType = Tools.GetIntVal(node);
					break;
				case "sale_tag":
					m_inSale = Tools.GetStringVal(node) == "Y";
					break;
				case "use_tag":
					m_inUse = Tools.GetStringVal(node) == "Y";
					break;
				case "period_tag":
					m_isPeriod = Tools.GetStringVal(node) == "Y";
					break;
				case "period_second":
					m_periodSecond = Tools.GetIntVal(node);
					break;
				case "item_memo":
					m_desc = Tools.GetStringVal(node);
					break;
				case "item_note":
					m_note = Tools.GetStringVal(node);
					break;
				case "package_count":
					m_packageCount = Tools.GetIntVal(node);
					break;
				// Every package_element_info child passes its own children to ItemInfoList.Set,
				// which appends one nested ItemInfo per PACKAGE_ELEMENT_INFO node. Several element
				// lists therefore accumulate in the same m_packageElements.
				case "package_element_list_info":
					foreach (XmlNode child in node.ChildNodes)
					{
						if (child.Name == "package_element_info")
							m_packageElements.Set(child.ChildNodes);
					}
					break;
			}
		}
	}
}

// contents of a package item
public class ItemInfoList
{
	public List<ItemInfo> m_data = new List<ItemInfo>();

	public int GetCount() { return m_data.Count; }

	/// <summary>
	/// Appends rather than replaces, so calling it twice keeps the earlier elements; nodes with any
	/// other name are skipped.
	/// </summary>
	public void Set(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			if (node.Name == "PACKAGE_ELEMENT_INFO")
				m_data.Add(new ItemInfo(node.ChildNodes));
		}
	}
}

public class ItemAsset
{
	public ItemInfo[]							ITEM = new ItemInfo[]		//영구적으로 가지고 있는 count
	{
		new ItemInfo(  (int)ITEM_CODE.HEART, 100, 0 ),
		new ItemInfo(  (int)ITEM_CODE.COIN, 500, 0 ),
		new ItemInfo( (int)ITEM_CODE.COSTUME_TICKET, 250, 0 ),
	};
	
	public ItemInfo[]							ITEM_PERIOD = new ItemInfo[]	//기간제
	{
		new ItemInfo ( (int)ITEM_CODE.SKILL_ITEM_HEAVY_TIME, 0, 0 ),					//기간내 영구적으로 가지고 있는 count
		new ItemInfo ( (int)ITEM_CODE.SKILL_ITEM_FULL_GAUGE, 0, 0 ),
		new ItemInfo ( (int)ITEM_CODE.SKILL_ITEM_X2_SCORE, 0, 0 ),
		new ItemInfo ( (int)ITEM_CODE.EVENT_PIECE, 0, 0 ),
		new ItemInfo ( (int)ITEM_CODE.REWARD_RANDOMBOX, 0, 0 ),
	};
	
	/// <summary>
	/// Zeroes the count and resets the end time to DateTime.MinValue for the first
	/// MAX_PERIOD_ITEM_COUNT entries of ITEM_PERIOD; the permanent ITEM array is left unchanged.
	/// </summary>
	public void			InitPeriodItem() {
		for (int i = 0; i < (int)ITEM_CODE.MAX_PERIOD_ITEM_COUNT; i++) {
			ITEM_PERIOD [i].m_count = 0;
			ITEM_PERIOD [i].m_periodEndTime = DateTime.MinValue;
		}
	}
}
