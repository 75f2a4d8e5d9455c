/*
 * Item picker over three UIItemSlot entries filled from item shop group 1. Start runs Init, which
 * binds the slots and selects slot 0. Update copies counts from the character's item assets every
 * frame. Slot clicks call OnSelect, which updates the slot states, stores the choice, and shows
 * the item's image, description and a price of up to four digits with a comma sprite.
 */
using UnityEngine;



public class UIItemSelector : MonoBehaviour
{
	private const int MAX_PRICE_CIPHER = 4;

	public UIItemSlot[]		m_slot = new UIItemSlot[3];

	public PackedSprite[] 	m_priceNum = new PackedSprite[MAX_PRICE_CIPHER];
	public PackedSprite 	m_priceCommna;
	
	/// <summary>
	/// Stays -1 until Init selects slot 0; ShowAddAni and ShowDesc index with it, so they need Init
	/// to have run first.
	/// </summary>
	private int 			m_selectedItemSeq = -1;
	private ItemInfo 		m_selectedItem;

	public SpriteText		m_txtItemDesc;
	public CharacterInfo	m_myCharInfo;
	public PackedSprite		m_itemImage;

	private GlobalMgr		m_global;

	// ---------------------------------------------------------------------------

	private void Start()
	{
		Init();
	}
	
	
	private void Update()
	{
		// Refreshes counts every frame so purchases show without an explicit call.
		UpdateItemCount();
	}
	
	
	private void Init()
	{
		m_global = GlobalMgr.instance;

		m_myCharInfo = m_global.m_myCharInfo;
		for (int i=0; i<3; ++i)
		{
			ItemInfo item = m_global.m_itemShopInfo.GetItem(1, i);
			
			m_slot[i].SetItem(item, this);
		}

		UpdateItemCount();

		OnSelect(0, m_global.m_itemShopInfo.GetItem(1, 0));
	}
	
	
	public void UpdateItemCount()
	{
		for (int i=0; i<3; ++i)
		{
			// Matches by position: slot i always shows the count of ITEM[i].
			m_slot[i].UpdateItemCount(m_myCharInfo.m_itemAsset.ITEM[i]);
		}
	}


	public void ShowAddAni()
	{
		m_slot[m_selectedItemSeq].ShowAddAni();
	}
	

	public void OnSelect(int selected, ItemInfo obj)
	{
		for (int i=0; i<3; ++i)
		{
			m_slot[i].OnSelected(i == selected);
		}
		
		m_selectedItemSeq = selected;
		m_selectedItem = obj;
		
		ShowDesc();
	}
	
	
	public int GetSelectedItemSeq()
	{
		return m_selectedItemSeq;
	}
	
	
	public ItemInfo GetSelectedItem()
	{
		return m_selectedItem;
	}


	public void ShowDesc()
	{
		m_itemImage.PlayAnim(m_selectedItemSeq);
		ItemInfo item = m_global.m_itemShopInfo.GetItem(1, m_selectedItemSeq);

		m_txtItemDesc.Text = item.m_desc;

		DrawPrice(item.m_price);
	}
	
	public void DrawPrice(int price)
	{
		bool bNumVisible = false;
		
		// Leading zeros are hidden. For a price of 0 every digit is hidden, then the units digit
		// is shown as 0 below.
		for (int i=MAX_PRICE_CIPHER-1; i>=0; --i)
		{
			int cipherVal = Tools.GetCipherNum(price, i);
			
			if (cipherVal != 0)
			{
				bNumVisible = true;
			}
			m_priceNum[i].Hide(!bNumVisible);
			
			m_priceNum[i].PlayAnim(0, cipherVal);
		}
		
		if (!bNumVisible)
		{
			m_priceNum[0].Hide(false);
			m_priceNum[0].PlayAnim(0, 0);
		}
		
		int max_cipher = Tools.GetMaxCipher(price);
		// The comma is visible only when GetMaxCipher reports 3 or more.
		m_priceCommna.Hide((max_cipher < 3));
	}
}
