// shop tabs of PopupShop/ShopSelector, same order as ItemShopInfo.SHOP_GROUP_*
public class ShopType
{
	public enum ST { NONE, MULTI_SKILL, CASH, COIN, LIFE, VIP, MAX }
}
