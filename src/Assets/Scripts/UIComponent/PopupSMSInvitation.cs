/*
 * Lists contacts in five groups, eight per page, and sends SMS invites to them. ShowPopup runs
 * Init, which finds or creates the ContactMgr and registers OnInitContact, so the list is filled
 * once the contacts are ready. Clicking a row asks for confirmation, and a yes calls
 * ClientMgr.DoSmsInvite with the stored contact. OnInviteResult then reports the outcome, adds the
 * contact to the sent list on success, redraws the page and refreshes the character info. Closing
 * destroys the contact manager together with the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupSMSInvitation : UIPopup
{
	const int MAX_CELL_COUNT = 8;
	
	const int PAGING_FIRST = 0;
	const int PAGING_PREV = 1;
	const int PAGING_NEXT = 2;
	const int PAGING_LAST = 3;
	const int MAX_PAGING_BUTTON = 4;
	
	public ContactMgr 			m_contactMgr;
	public GameObject 			m_goPopup;
	GlobalMgr 					m_global;
	ClientMgr 					m_client;
	
	public UIButton				m_btnClose;
	public UITabName			m_tab;
	int							m_group;

	/// <summary>
	/// Holds the contact that is waiting for confirmation or a server reply; SendClick sets it, and
	/// the confirm and result handlers read it.
	/// </summary>
	ContactInfo					m_sentInfo;
	
	public CellSMSInvitation[] 	m_cell = new CellSMSInvitation[MAX_CELL_COUNT];
	public SpriteText			m_txtPageIinfo;
	public UIButton[] 			m_btn = new UIButton[MAX_PAGING_BUTTON];
	
	public int					m_page;
	public int					m_maxPage;
	
	public SpriteText			m_txtCount;

	public void ShowPopup(Transform transParent, float zPos)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		
		// Cells are hidden before any contacts load, and m_tab.Init runs before Init so the tab
		// has its parent when the contact callback selects a group.
		ClearCell();
		m_tab.Init(this);
		Init();
		
		transform.position = new Vector3(0f, 0f, transParent.position.z + zPos);
		m_global.AddPopup(this);
		m_goPopup.animation.Play("PopupAppearVertical");
	}
	
	void Update()
	{
		// Refreshed every frame, so the count follows the character refresh requested after each
		// invite.
		m_txtCount.Text = m_global.m_myCharInfo.m_smsInviteCount.ToString();
	}
		
    void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		// Reuses a ContactMgr object already in the scene, and otherwise instantiates the prefab.
		GameObject objCM = GameObject.Find("ContactMgr");
		if(null == objCM)
		{
			GameObject prefab_CM = Resources.Load("Common/pref/prefContactMgr") as GameObject;
			objCM = Instantiate(prefab_CM) as GameObject;
		}
		m_contactMgr = objCM.GetComponent<ContactMgr>();
		// The callback is registered before Init so it is in place when the contacts finish
		// loading.
		m_contactMgr.SetInitDel(OnInitContact);
		m_contactMgr.Init();
		
		for(int i = 0; i < MAX_PAGING_BUTTON; i++)
		{
			m_btn[i].scriptWithMethodToInvoke = this;
		}
		m_btnClose.scriptWithMethodToInvoke = this;
		
		m_btn[PAGING_FIRST].methodToInvoke = "OnClickPageFirst";
		m_btn[PAGING_PREV].methodToInvoke = "OnClickPagePrev";
		m_btn[PAGING_NEXT].methodToInvoke = "OnClickPageNext";
		m_btn[PAGING_LAST].methodToInvoke = "OnClickPageLast";
		m_btnClose.methodToInvoke = "ClosePopup";
	}
	
	public void OnInitContact()
	{
		OnSelectGroup(m_group);		
	}
	
	public void SendClick(ContactInfo info)
	{
		m_sentInfo = info;
		string msg = m_sentInfo.m_strName + " " + Tools.GetErrorMsg(ErrorMsg.SMS_INVITE_CONFIRM);
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, msg, OnSendConfirm, transform, -5);
	}
	
	public void OnSendConfirm(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if(answer != UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES)	return;
		
		Tools.ShowPopupLoading(transform, -10f);
		
		m_client.DoSmsInvite(m_sentInfo, OnInviteResult);
	}
	
	public void OnInviteResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		if(bSuccess)
		{
			string msg = m_sentInfo.m_strName + Tools.GetErrorMsg(ErrorMsg.SMS_INVITE_SUCCESS);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, null, transform, -10);
			m_contactMgr.AddSentList(m_sentInfo);
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -10);
		}
		// Redrawn in both cases so that each cell's enabled state is checked again through CanSend
		// after AddSentList.
		SetPage();
		
		m_client.DoRefreshCharInfo(null);
	}
	
	public void OnSelectGroup(int group)
	{
		m_group = group;
		m_tab.SetGroup(m_group);
		m_page = 0;
		// There is always at least one page. For example, 17 contacts give ceil(17 / 8) = 3 pages,
		// and 0 contacts give 1 page.
		m_maxPage = Mathf.Max(1, Mathf.CeilToInt(m_contactMgr.m_contactList[m_group].GetCount() / (float)MAX_CELL_COUNT));
		SetPage();
	}
	
	public void OnClickPageFirst()
	{
		m_page = 0;
		OnClickPage();
	}
	
	public void OnClickPagePrev()
	{
		m_page --;
		// The page is clamped to the range 0 to m_maxPage - 1, here and in the next method.
		if(m_page < 0)	m_page = 0;
		OnClickPage();
	}
	public void OnClickPageNext()
	{
		m_page ++;
		if(m_page >= m_maxPage)	m_page = m_maxPage - 1;
		OnClickPage();
	}
	public void OnClickPageLast()
	{
		m_page = m_maxPage - 1;
		OnClickPage();
	}
	void OnClickPage()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		SetPage();
	}
	
	void ClearCell()
	{
		for(int i = 0; i < MAX_CELL_COUNT; i++)
		{
			m_cell[i].Clear();
		}
	}
	
	public void SetPage()
	{
		for(int i = 0; i < MAX_CELL_COUNT; i++)
		{
			// Page 1 shows items 8 to 15. A null result hides the cell, so the last page can be
			// partly empty.
			ContactInfo info = m_contactMgr.m_contactList[m_group].GetAt(i + m_page * MAX_CELL_COUNT);
			if(null == info)
			{
				m_cell[i].Clear();
			}
			else
			{
				m_cell[i].Set(info, this);
			}
		}
		
		SetPageInfo();
	}
	
	void SetPageInfo()
	{
		m_txtPageIinfo.Text = (m_page + 1) + " / " + m_maxPage;
		// First and prev are disabled on page 0, and next and last on the final page; with only
		// one page, all four are disabled.
		m_btn[PAGING_FIRST].SetControlState(m_page == 0 ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		m_btn[PAGING_PREV].SetControlState(m_page == 0 ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		m_btn[PAGING_NEXT].SetControlState(m_page == m_maxPage - 1 ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		m_btn[PAGING_LAST].SetControlState(m_page == m_maxPage - 1 ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
	}
	
	public void ClosePopup()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();
		StartCoroutine(coClosePopup());
	}
	
	IEnumerator coClosePopup()
	{
		m_goPopup.animation.Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.5f);
		// The contact manager is destroyed along with the popup, so the next ShowPopup cannot find
		// it and instantiates a fresh one.
		Object.DestroyImmediate(m_contactMgr.gameObject);
		Object.DestroyImmediate(gameObject);
	}
	
	public override void OnEscape()
	{
		ClosePopup();
	}
	
	public void OnClickBanner()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupSmsInvitationStatus(transform, -5f, false);
	}
}
