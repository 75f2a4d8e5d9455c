/*
 * One row of the SMS invitation list: Set fills it from a contact and points its button back at
 * the parent popup, and Clear hides the row.
 */
using UnityEngine;

public class CellSMSInvitation : MonoBehaviour
{
	public SpriteText m_txtName;
	public UIButton m_btn;
	
	ContactInfo m_info;
	PopupSMSInvitation m_parent;
	
	public void Clear()
	{
		gameObject.SetActive(false);
	}
	
	public void Set(ContactInfo info, PopupSMSInvitation parent)
	{
		gameObject.SetActive(true);
		m_parent = parent;
		m_info = info;
		
		m_btn.scriptWithMethodToInvoke = this;
		m_btn.methodToInvoke = "OnClick";
		
		m_txtName.Text = m_info.m_strName;
		
		// The button stays disabled when the contact manager's CanSend rejects this contact.
		if(parent.m_contactMgr.CanSend(m_info))
		{
			m_btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			m_btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	public void OnClick()
	{
		m_parent.SendClick(m_info);
	}
}
