/*
 * Shows one coin-shop cell: the item count and price are drawn as digit sprites, with leading
 * positions hidden, and a button press hands the item to the parent UIShopCoin for purchase.
 */
using UnityEngine;

public class ShopCellCoin : MonoBehaviour
{
	public UIButton m_btnBuy;

	public PackedSprite[] m_numCount = new PackedSprite[MAX_COUNT_CIPHER];
	public PackedSprite[] m_numPrice = new PackedSprite[MAX_PRICE_CIPHER];

	const int MAX_COUNT_CIPHER = 6;
	const int MAX_PRICE_CIPHER = 5;

	public PackedSprite m_desc;
	public Transform m_transCount;
	public Transform m_transPrice;
	public PackedSprite m_priceComma;
	UIShopCoin m_parent;

	ItemInfo m_item;
	
	/// <summary>
	/// Init runs before the null check, so a hidden cell still has its button wired; seq selects
	/// the description frame.
	/// </summary>
	public void Set(ItemInfo item, UIShopCoin parent, int seq)
	{
		Init();
		m_item = item;

		if(m_item == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		m_parent = parent;

		m_desc.PlayAnim(0, seq);

		DrawCount();
		DrawPrice();
	}

	void Init()
	{
		m_btnBuy.scriptWithMethodToInvoke = this;
		// UIButton invokes the method by name, so this string must match OnBuy.
		m_btnBuy.methodToInvoke = "OnBuy";
		m_transPrice = transform.FindChild("4_itemPrice");
	}

	void DrawCount()
	{
		bool bInit = false;
		
		// Scans from the highest index down and reveals a sprite once a non-zero value appears, so
		// leading zeros stay hidden; an all-zero count falls back to showing index 0 as frame 0.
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

		// The +1 is folded in here, so the offset equals the one in the cash cell: maxCipher 3
		// becomes 4, giving -(6-4)*0.12 = -0.24.
		int maxCipher = Tools.GetMaxCipher(m_item.m_count) + 1;
		m_transCount.localPosition = new Vector3(-(6-(maxCipher))*0.12f, -0.45f, -0.05f);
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
		// The comma appears only when Tools.GetMaxCipher returns 3 or more.
		if(maxCipher >= 3) m_priceComma.Hide(false);
		else m_priceComma.Hide(true);
	}

	public void OnBuy()
	{
		m_parent.OnBuy(m_item);
	}
}
