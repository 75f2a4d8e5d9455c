/*
 * Base for shop panels, holding the PopupShop parent and mapping the shop-type constants onto
 * ShopType.ST values.
 */
using UnityEngine;

public class UIShop : MonoBehaviour
{
	/// <summary>
	/// Integer constants mirror the enum, so the names ST_ITEM and ST_GOLD map to CASH and COIN.
	/// </summary>
	public static class SHOP_TYPE { public const int ST_ITEM = (int)ShopType.ST.CASH, ST_GOLD = (int)ShopType.ST.COIN, ST_LIFE = (int)ShopType.ST.LIFE, ST_VIP = (int)ShopType.ST.VIP; }
	public PopupShop m_popupShop;
	
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetParent(PopupShop popup)
	{
		m_popupShop = popup;
	}

	/// <summary>
	/// Forwards to the parent popup, so SetParent or an inspector assignment must come first.
	/// </summary>
	public void SetShopMode(int mode)
	{
		m_popupShop.SetMode(mode);
	}

	/// <summary>
	/// Empty here, and subclasses override it to show or hide their panel.
	/// </summary>
	public virtual void Show(bool bShow)
	{
	}
}
