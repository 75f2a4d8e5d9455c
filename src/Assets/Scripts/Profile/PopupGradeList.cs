/*
 * Lists the users returned by a profile grade request and lets the player invite one of them as a
 * friend. ShowPopup must run before Start, because it fetches the client manager that Start uses
 * to send the request, and it empties the shared m_rateUserList first. On a successful reply a
 * coroutine builds one friend-list cell for each user in that list. Clicking a cell sends an
 * invite, and one specific error code offers a shop popup instead of a plain message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PopupGradeList : UIPopup {
	public GameObject			m_goPopup;
	public UIButton				m_btnClose;	
	public UIScrollList			m_list;
	
	GlobalMgr					m_global;
	ClientMgr					m_client;
	
	public GameObject			m_goNoData;
	
	// Use this for initialization
	void Start () {
		m_goNoData.SetActive(false);
		m_goPopup.animation.Play("Appear4Way");
		
		m_client.DoProfileGradeUserList(OnResult);
	}

	public void ShowPopup(Transform transParent, float zGap)
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		m_global.AddPopup(this);
		transform.position = new Vector3(0f, 0f, transParent.position.z + zGap);
		m_goPopup.transform.localScale = new Vector3(0f, 0f, 1f);
		
		// Emptied before the request so coCreateList only sees users from this reply.
		m_global.m_rateUserList.Clear();
		
		Tools.ShowPopupLoading(transform, -5f);
		
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";
	}
	
	public void OnResult(bool bSuccess, string strError)
	{
		if (bSuccess)
			StartCoroutine( coCreateList() );
		else
		{
			Tools.ClosePopupLoading();
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -5f);
		}
	}
	
	IEnumerator coCreateList() 
	{	
		List<UserInfo> userList = m_global.m_rateUserList;
		GameObject	 	prefCell 		= Resources.Load("Friend/pref/prefUIFriendListCell")	as GameObject;
		
		// The no-data marker is shown only when the list is empty; the loop then creates nothing
		// and the loading popup still closes.
		m_goNoData.SetActive(userList.Count == 0);
		
		// user
		int seq = 0;
		while (seq < userList.Count)
		{
			UserInfo		user 	= userList[seq];
			UIListItem		item	= m_list.CreateItem(prefCell) as UIListItem;
			UIFriendListCell cell	= item.GetComponent<UIFriendListCell>();
			
			cell.Set(user, 5, OnClick, null);
			
			// Pauses for 0.01 s after every third cell, starting with the first. Seven users cause
			// pauses after cells 0, 3 and 6, which spreads cell creation over several frames.
			if (seq % 3 == 0) {
				yield return new WaitForSeconds(0.01f);
			}
			
			seq++;
		}
		
		yield return new WaitForSeconds(0.01f);
		
		// The loading popup opened in ShowPopup closes only after every cell exists, or at once on
		// a failed reply.
		Tools.ClosePopupLoading();
	}	
	
	public void OnClick(int type, UserInfo user)
	{
		Tools.ShowPopupLoading(transform, -10f);
		m_client.DoInviteFriend(user.m_no, "R", "I", OnInviteResult);
	}

	public void OnInviteResult(bool bSuccess, string strError)
	{
		if ( bSuccess )
		{
			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_GF);
			
			GameObject goPopup = Resources.Load("Game/pref/prefPopupInviteFriendfinished") as GameObject;
			GameObject goInstPopup = Instantiate(goPopup) as GameObject;
			PopupInviteFriendfinished popup = goInstPopup.GetComponent<PopupInviteFriendfinished>();
			popup.ShowPopup(transform, -5f);
		}
		else
		{
			switch (strError)
			{
				// This one error code gets a yes/no question whose yes answer opens the shop
				// through OnShowVipReply; every other error gets a plain OK message.
				case "-2015101":
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, Tools.GetErrorMsg(strError), OnShowVipReply, transform, -5f);
					break;
				default:
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -5f);
					break;
			}			
		}

		// Runs after both branches, clearing the loading popup that OnClick opened.
		Tools.ClosePopupLoading();
	}

	public void OnShowVipReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch (answer)
		{
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
				break;
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
				Tools.ShowShopPopup(5, transform, -5f, null);
				break;
		}
	}

	/// <summary>
	/// Pops the popup stack at once, then destroys the object after the half-second exit clip.
	/// </summary>
	public void OnClose()
	{
		m_global.PopPopup();
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		StartCoroutine(coClose());
	}
	
	IEnumerator coClose()
	{
		m_goPopup.animation.Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
	}
		
	public override void OnEscape()
	{
		OnClose();		
	}
}
