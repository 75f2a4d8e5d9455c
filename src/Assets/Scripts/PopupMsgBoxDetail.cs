/*
 * Detail popup for a single message, opened from a list cell. Show wires the buttons, requests the
 * sender's profile to fill the thumbnail, and places the popup in front of the caller. Start then
 * runs coOpen, which plays the appear animation and registers the popup, then lays out the message
 * text after half a second. OK and Cancel each ask for confirmation and then send an invite update
 * with action 1 or 2. Success, and most failures, go on to a gift receive request, whose result
 * closes the popup. Two listed error codes instead offer the VIP shop.
 */
using UnityEngine;
using System.Collections;

public class PopupMsgBoxDetail : UIPopup 
{
	const float CELL_WIDTH = 3.1f;
	const float CELL_MIN_HEIGHT = 1.9f;

	public GameObject m_goPopup;
	public UIThumbNail m_thumbNail;
	public UIScrollList m_ctrlList;
	public UIListItem m_listItem;
	public SpriteText m_txtItem;
	public UIButton m_btnProfile_0;
	public UIButton m_btnProfile_1;
	public UIButton m_btnOK;
	public UIButton m_btnCancel;
	public UIButton m_btnClose;

	MessageBoxInfo m_msg;
	PopupMsgBox m_parent;

	GlobalMgr m_global;
	ClientMgr m_client;

	int m_actionType;

	void Start()
	{
		// Scaled to zero in x and y so nothing shows before the Appear4Way animation in coOpen.
		m_goPopup.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		StartCoroutine(coOpen());
	}
	
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_btnProfile_0.scriptWithMethodToInvoke = this;
		m_btnProfile_1.scriptWithMethodToInvoke = this;
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnClose.scriptWithMethodToInvoke = this;

		m_btnProfile_0.methodToInvoke = "ShowProfie";
		m_btnProfile_1.methodToInvoke = "ShowProfie";
		m_btnOK.methodToInvoke = "OnOK";
		m_btnCancel.methodToInvoke = "OnCancel";
		m_btnClose.methodToInvoke = "OnClose";
	}

	public void Show(MessageBoxInfo msg, PopupMsgBox parent, Transform transParent, float zDelta)
	{
		Init();

		// The request is sent before m_parent and m_msg are assigned; OnProfileResult reads only
		// m_global.m_showProfile.
		m_client.DoGetProfile(m_global.m_myInfo.m_no, msg.m_no, OnProfileResult);

		m_parent = parent;
		m_msg = msg;
		
		// Centred at x and y 0 and offset in z from the caller. For example, a caller at z -10
		// with zDelta -3 gives z -13.
		transform.position = new Vector3(0.0f, 0.0f, transParent.position.z + zDelta);
	}

	public void OnProfileResult(bool bSuccess, string strError)
	{
		if ( bSuccess )
		{
			m_thumbNail.Set(m_global.m_showProfile.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_SMALL, -1));
		}
	}

	public void Set()
	{
		SetText();
	}

	public void ShowProfie()
	{
		m_global.m_showProfile.m_no = m_msg.m_no;
		Tools.ShowPopupProfile(transform, -1f);
	}
	public void OnOK()
	{
		// Stored because the confirmation callback receives only the answer; OnUpdateFriendReply
		// forwards this value to DoUpdateInvite.
		m_actionType = 1;
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, 
		                           ErrorMsg.instance.GetMsg((int)ErrorMsg.ERROR_CODE.EC_INVITE_ALLOW), 
		                           OnUpdateFriendReply, 
		                           transform,
		                           -3f);
	}

	public void OnCancel()
	{
		m_actionType = 2;
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, 
		                           ErrorMsg.instance.GetMsg((int)ErrorMsg.ERROR_CODE.EC_INVITE_REJECT), 
		                           OnUpdateFriendReply, 
		                           transform,
		                           -3f);
	}
	
	public void OnUpdateFriendReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:

			// This loading indicator is closed either in OnReceiveResult or in the special error
			// branch of OnUpdateFriendResult.
			Tools.ShowPopupLoading(transform, -10f);
			
			m_client.DoUpdateInvite(m_msg.m_no, m_actionType, OnUpdateFriendResult);
			
			break;
			
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}

	public void OnUpdateFriendResult(bool bSuccess, string strError)
	{
		if( bSuccess )
		{
			m_client.DoReceiveGift(m_msg, OnReceiveResult);
		}
		else
		{
			string strMsg = ErrorMsg.instance.GetMsg(strError);
			
			// The two listed codes stop the chain and offer the VIP shop through
			// OnServerResultReply. Any other error still goes on to receive the gift.
			switch(strError)
			{
			case "-2015101":
			case "-2015301":
				
				Tools.ClosePopupLoading();
				
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, 
				                           strMsg, 
				                           OnServerResultReply, 
				                           transform,
				                           -3f);
				
				break;
				
			default:
				m_client.DoReceiveGift(m_msg, OnReceiveResult);
				
				break;
			}
		}
	}
	
	public void OnReceiveResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		if ( bSuccess )
		{
			m_parent.UpdateList();
		}

		// Closes on failure as well. OnClose calls UpdateList too, so a success requests the list
		// twice.
		OnClose();
	}
	
	public void OnServerResultReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			OnShop();
			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}
	
	public void OnShop()
	{
		Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_VIP, transform, -10f, null);
	}
	
	public void OnClose()
	{
		m_parent.UpdateList();
		StartCoroutine(coClose());
	}
	
	IEnumerator coOpen()
	{
		m_goPopup.animation.Play("Appear4Way");

		m_global.AddPopup(this);

		yield return new WaitForSeconds(0.5f);

		Set();
	}
	
	IEnumerator coClose()
	{
		m_goPopup.animation.Play("Disappear4Way");

		// The popup stack is popped while the animation still plays. Destruction waits 0.5 s, the
		// same delay coOpen uses.
		m_global.PopPopup();

		yield return new WaitForSeconds(0.5f);

		DestroyImmediate(gameObject);
	}

	void SetText()
	{
		m_txtItem.Text = m_msg.m_strMsg;
		
		Vector3 topLeft = m_txtItem.TopLeft;
		Vector3 bottomRight = m_txtItem.BottomRight;
		
		// The top edge lies above the bottom, so the negated difference is positive. For example,
		// top 1.2 and bottom -0.5 give 1.7, which is raised to the 1.9 minimum.
		float height = -(bottomRight.y - topLeft.y);
		if ( height < CELL_MIN_HEIGHT ) height = CELL_MIN_HEIGHT;

		m_listItem.SetSize(CELL_WIDTH, height);
		// Puts the text at the cell's left edge and top. With height 1.9 that is x -1.55 and y
		// 0.95.
		m_txtItem.transform.localPosition = new Vector3(-CELL_WIDTH * 0.5f, height * 0.5f, 0.0f);
		
		m_ctrlList.AddItem(m_listItem);
	}
}
