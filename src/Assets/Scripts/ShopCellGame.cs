/*
 * Shows one in-game item shop cell, where the item's group picks both its description and its icon
 * frame, and the count and price are drawn as digit sprites. Buying passes the item and this
 * cell's sequence number to the parent UIShopGame, and ShowAddAni plays an item-added animation at
 * the description.
 */
using UnityEngine;

public class ShopCellGame : MonoBehaviour
{
	public UIButton m_btnBuy;

	public PackedSprite[] m_numCount = new PackedSprite[MAX_COUNT_CIPHER];
	public PackedSprite[] m_numPrice = new PackedSprite[MAX_PRICE_CIPHER];

	/// <summary>
	/// Count uses three sprites and price four, so only those positions are ever examined.
	/// </summary>
	const int MAX_COUNT_CIPHER = 3;
	const int MAX_PRICE_CIPHER = 4;

	public PackedSprite m_desc;
	public PackedSprite m_iconItem;
	public PackedSprite m_priceComma;
	UIShopGame m_parent;

	ItemInfo m_item;
	int m_seq;

	void Init()
	{
		m_btnBuy.scriptWithMethodToInvoke = this;
		m_btnBuy.methodToInvoke = "OnBuy";
	}
	
	/// <summary>
	/// Unlike the other cells there is no null check, so a null item throws on the first PlayAnim.
	/// </summary>
	public void Set(ItemInfo item, UIShopGame parent, int seq)
	{
		Init();
		m_item = item;
		m_parent = parent;
		// Kept so the parent can tell which cell bought the item when OnBuy hands it back.
		m_seq = seq;

		m_desc.PlayAnim(0, m_item.m_gameItemGroup);
		m_iconItem.PlayAnim(0, m_item.m_gameItemGroup);

		DrawCount();
		DrawPrice();
	}

	void DrawCount()
	{
		bool bInit = false;
		
		// Leading positions stay hidden until a non-zero value is met; if all are zero, index 0
		// shows frame 0.
		for(int i=MAX_COUNT_CIPHER-1; i>=0; --i)
		{
			int cipherNum = Tools.GetCipherNum(m_item.m_count, i);
			if(cipherNum != 0) bInit = true;
			
			m_numCount[i].Hide(!bInit);
			m_numCount[i].PlayAnim(0, cipherNum);
		}
		
		if(!bInit)
		{
			m_numCount[0].Hide(false);
			m_numCount[0].PlayAnim(0, 0);
		}
	}

	void DrawPrice()
	{
		bool bInit = false;
		
		for(int i=MAX_PRICE_CIPHER-1; i>=0; --i)
		{
			int cipherNum = Tools.GetCipherNum(m_item.m_price, i);
			if(cipherNum != 0) bInit = true;
			
			m_numPrice[i].Hide(!bInit);
			m_numPrice[i].PlayAnim(0, cipherNum);
		}
		
		if(!bInit)
		{
			m_numPrice[0].Hide(false);
			m_numPrice[0].PlayAnim(0, 0);
		}

		int maxCipher = Tools.GetMaxCipher(m_item.m_price);
		// The comma shows only when Tools.GetMaxCipher returns at least 3.
		if(maxCipher >= 3) m_priceComma.Hide(false);
		else m_priceComma.Hide(true);
	}

	public void OnBuy()
	{
		m_parent.OnBuy(m_item, m_seq);
	}

	public void ShowAddAni()
	{
		// Offsets are relative to the description sprite's transform.
		Tools.ShowItemAddAni(m_desc.transform, -1.4f, 0.0f, -0.5f);
	}
}
