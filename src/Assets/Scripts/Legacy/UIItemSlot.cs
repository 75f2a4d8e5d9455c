/*
 * One selectable item slot. SetItem binds the item and its owning selector, plays the idle
 * animation and shows the count. OnClick reports the item's m_gameItemGroup to the selector and
 * plays a highlight animation. OnSelected disables the chosen slot's button and puts the idle
 * animation back on the others.
 */
using UnityEngine;



public class UIItemSlot : MonoBehaviour
{
	private const int BTN_POSSESSED = 0;
	private const int BTN_NON_POSSESSED = 1;

	public PackedSprite 	m_spriteItem;
	public UIButton			m_btnSelect;
	
	public UIItemCount		m_itemCount;
	private UIItemSelector	m_selector;

	private ItemInfo		m_item;

	
	public void Init()
	{
		m_btnSelect.scriptWithMethodToInvoke = this;
		m_btnSelect.methodToInvoke = "OnClick";
	}


	private void Start()
	{
		Init();
	}
	
	
	public void SetItem(ItemInfo item, UIItemSelector objSelector)
	{
		m_item = item;
		m_selector = objSelector;
		
		m_spriteItem.defaultAnim = m_item.m_gameItemGroup;
		m_spriteItem.PlayAnim(m_item.m_gameItemGroup);
		
		m_itemCount.SetNum(item.m_count);
	}
	
	public void ShowAddAni()
	{
		Tools.ShowItemAddAni(m_spriteItem.transform, 0f, 0f, -0.5f);	
	}


	public void UpdateItemCount(ItemInfo item)
	{
		m_itemCount.SetNum(item.m_count);
	}		
	
	
	public void OnClick()
	{		
		// play sound
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		// The selector treats m_gameItemGroup as the slot index, so groups must match slot order 0
		// to 2.
		m_selector.OnSelect(m_item.m_gameItemGroup, m_item);
		
		// The highlight animation sits 3 after the idle one, so group 2 plays animation 5.
		int selectedAnimSeq = m_item.m_gameItemGroup + 3;
		
		// Runs after OnSelect, because OnSelected(true) does not change the animation and would
		// leave the idle frame otherwise.
		m_spriteItem.PlayAnim(selectedAnimSeq);
	}
	

	public void OnSelected(bool bSelected)
	{
		if (bSelected)
		{
			// Disabling the selected slot's button stops it from being clicked again.
			m_btnSelect.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
			m_btnSelect.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_spriteItem.PlayAnim(m_item.m_gameItemGroup);
		}
	}
}
