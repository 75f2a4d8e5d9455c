/*
 * Fills one row of the message box list from a MessageBoxInfo and handles that row's buttons. Set
 * picks the background and icon frames by message type and decides which buttons are visible.
 * Admin messages show Receive when an item is attached and Confirm otherwise. User messages show
 * only View. Receive and Confirm both send the same receive-gift request, and a success refetches
 * the parent list. View opens a detail popup for the same message.
 */
using UnityEngine;

public class PopupMsgBoxCell : MonoBehaviour 
{
	const int TYPE_ADMIN = 0;
	const int TYPE_USER = 1;

	public PackedSprite m_bg;
	public PackedSprite m_icon;
	public SpriteText m_txtMsg;
	public UIButton m_btnReceive;
	public UIButton m_btnConfirm;
	public UIButton m_btnView;

	PopupMsgBox m_parent;
	MessageBoxInfo m_msg;

	public void Set(PopupMsgBox parent, MessageBoxInfo msg)
	{
		m_parent = parent;
		m_msg = msg;
		
		switch(m_msg.m_type)
		{
		case MessageBoxInfo.MESSAGE_TYPE.MT_ADMIN:
			m_bg.PlayAnim(TYPE_ADMIN);
			m_icon.PlayAnim(TYPE_ADMIN);
			// Hide(true) hides, so Receive is visible only when an item is attached, and Confirm
			// is its exact opposite.
			m_btnReceive.Hide(!m_msg.m_bItemAttatched);
			m_btnConfirm.Hide(m_msg.m_bItemAttatched);
			m_btnView.Hide(true);
			break;
		case MessageBoxInfo.MESSAGE_TYPE.MT_USER:
			m_bg.PlayAnim(TYPE_USER);
			m_icon.PlayAnim(TYPE_USER);
			m_btnReceive.Hide(true);
			m_btnConfirm.Hide(true);
			m_btnView.Hide(false);
			break;
		}

		// Handlers are wired for every message type; a hidden button simply never fires.
		m_btnReceive.scriptWithMethodToInvoke = this;
		m_btnReceive.methodToInvoke = "OnReceiveClick";
		m_btnConfirm.scriptWithMethodToInvoke = this;
		m_btnConfirm.methodToInvoke = "OnReceiveClick";
		m_btnView.scriptWithMethodToInvoke = this;
		m_btnView.methodToInvoke = "OnViewClick";
		
		Tools.SetText(m_txtMsg, m_msg.m_strMsg, 4);
	}

	public void OnViewClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		GameObject prefPopupDetail = (GameObject)Resources.Load("Lobby/pref/prefPopupMsgBoxDetail");
		GameObject goDetailPopup = Instantiate(prefPopupDetail) as GameObject;
		PopupMsgBoxDetail detail = goDetailPopup.GetComponent<PopupMsgBoxDetail>();
		detail.Show(m_msg, m_parent, transform, -3f);
	}

	public void OnReceiveClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		Tools.ShowPopupLoading(transform, -10f);

		ClientMgr cm = GlobalMgr.instance.GetClientMgr();
		cm.DoReceiveGift(m_msg, OnReceiveResult);
	}

	public void OnReceiveResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		if ( bSuccess )
		{
			// The list is refreshed at once. The success popup follows only when an item was
			// attached, so a plain confirm gives no extra message.
			m_parent.UpdateList();
			
			if ( m_msg.m_bItemAttatched )
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, 
				                           ErrorMsg.instance.GetMsg((int)ErrorMsg.ERROR_CODE.EC_GIFT_SUCCESS),
				                           OnReply, 
				                           transform,
				                           -10f);
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, 
			                           ErrorMsg.instance.GetMsg(strError),
			                           OnReply, 
			                           transform,
			                           -10f);
		}
	}

	/// <summary>
	/// Runs when the popup is dismissed, whatever the answer, and refetches the list a second time.
	/// </summary>
	public void OnReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		m_parent.UpdateList();
	}
}
