/*
 * Drives five tab buttons for the SMS invitation popup. Each button is bound by name to one of
 * OnClick_0 to OnClick_4, which pass the index on to OnSelectGroup.
 */
using UnityEngine;

public class UITabName : MonoBehaviour
{
	PopupSMSInvitation m_parent;
	public UIButton[] m_btn = new UIButton[5];
	
	public void Init(PopupSMSInvitation parent)
	{
		m_parent = parent;
		for(int iBtn = 0; iBtn < 5; iBtn++)
		{
			m_btn[iBtn].scriptWithMethodToInvoke = this;
			string method = "OnClick_" + iBtn;
			m_btn[iBtn].methodToInvoke = method;
		}
	}
	
	public void SetGroup(int group)
	{
		for(int iBtn = 0; iBtn < 5; iBtn++)
		{
			// The selected tab is disabled so it cannot be pressed again, and the other tabs stay
			// clickable.
			m_btn[iBtn].SetControlState(group == iBtn ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}
	}
	
	void OnClick(int group)
	{
		m_parent.OnSelectGroup(group);
	}
	
	public void OnClick_0()
	{
		OnClick(0);
	}
	public void OnClick_1()
	{
		OnClick(1);
	}
	public void OnClick_2()
	{
		OnClick(2);
	}
	public void OnClick_3()
	{
		OnClick(3);
	}
	public void OnClick_4()
	{
		OnClick(4);
	}
}
