/*
 * Keeps shop items grouped by shop type in an array of tables indexed directly by the group
 * number. Set rebuilds the array from server XML and GetItem searches it. Candy items are kept
 * apart in CANDY_ITEM_INFO instead of going into the array.
 */
using System.Xml;

public class ItemShopInfo
{
    public const int SHOP_GROUP_ITEM = 1;
    public const int SHOP_GROUP_CASH = 2;
    public const int SHOP_GROUP_COIN = 3;
    public const int SHOP_GROUP_LIFE = 4;
    public const int SHOP_GROUP_VIP = 5;
    public const int SHOP_GROUP_CANDY = 6;
    public const int SHOP_GROUP_PAYLETTER = 7;
    public const int MAX_SHOP_GROUP = 7;

    public ItemInfo CANDY_ITEM_INFO;

    /// <summary>
    /// Sized MAX_SHOP_GROUP + 1 so that group numbers 1 to 7 index it directly; no constant uses
    /// slot 0.
    /// </summary>
    public ItemInfoTable[] ITEM_TABLE = new ItemInfoTable[MAX_SHOP_GROUP + 1];

    public ItemShopInfo()
    {
        for (int i = 0; i <= MAX_SHOP_GROUP; i++)
        {
            ITEM_TABLE[i] = new ItemInfoTable();
        }
    }

    public ItemInfoTable GetItemTable(int group)
    {
        return ITEM_TABLE[group];
    }

    public void Clear()
    {
        for (int i = 0; i <= MAX_SHOP_GROUP; i++)
        {
            ITEM_TABLE[i].Clear();
        }
    }

    public void Set(XmlNodeList nodes)
    {
        Clear();
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                // Both element names carry the same child layout and are parsed the same way; an
                // m_shopType outside 0 to 7 makes the table indexing throw
                // IndexOutOfRangeException.
                case "ITEM_TABLE_INFO":
                case "a:ItemResultList":
                    ItemInfo item = new ItemInfo(node.ChildNodes);
                    // A candy item replaces CANDY_ITEM_INFO whether it is in use or not, and Clear
                    // does not reset that field, so a response with no candy item keeps the
                    // earlier one.
                    if (item.m_shopType == SHOP_GROUP_CANDY)
                    {
                        CANDY_ITEM_INFO = item;
                    }
                    else if(item.m_inUse)
                        ITEM_TABLE[item.m_shopType].Add(item);
                    break;
            }
        }
        // Only the cash, coin and life tables are ordered by count; the other groups keep the
        // order of the XML.
        ITEM_TABLE[SHOP_GROUP_CASH].SortByCount();
        ITEM_TABLE[SHOP_GROUP_COIN].SortByCount();
        ITEM_TABLE[SHOP_GROUP_LIFE].SortByCount();
    }

    /// <summary>
    /// 게임인덱스로 검색
    /// </summary>
    public ItemInfo GetItem(int group, int itemIndex)
    {
        // Does a linear scan matching m_gameItemGroup and returns null when nothing matches.
        for (int i = 0; i < ITEM_TABLE[group].m_list.Count; i++)
        {
            if (ITEM_TABLE[group].m_list[i].m_gameItemGroup == itemIndex)
                return ITEM_TABLE[group].m_list[i];
        }
        return null;
    }

}
