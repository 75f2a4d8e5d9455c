/*
 * Shows the message box popup and its gift list. Show registers the popup, plays the open sound
 * and animation, then asks the client manager for the gift list behind a loading indicator. When
 * the reply arrives, OnGiftListResult rebuilds the scroll list from the global message list, one
 * PopupMsgBoxCell per entry, or shows an error popup. In both cases it refreshes the gift counter
 * and button. Cells call UpdateList again after a receive, so the list and the counter are fetched
 * anew.
 */
using UnityEngine;

public class PopupMsgBox : UIPopup 
{
	const int BTN_STATE_0 = 0;
	const int BTN_STATE_1 = 1;
	const int MAX_BTN_STATE = 2;
	
	GlobalMgr m_global;
	ClientMgr m_client;
	
	public UIScrollList m_list;

	public UIButton[] m_btnShowGiftPopup = new UIButton[MAX_BTN_STATE];

	public UIItemCount m_uiGiftCount;

	public GameObject m_goNoData;

	GameObject m_pref;
	
	void Start()
	{
		// Starts collapsed to zero width; the appear animation started in Show runs afterwards.
		transform.localScale = new Vector3(0.0f, 1.0f, 0.0f);
	}
	
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		// Cleared on every Show; MakeList turns it on when the fetched list has no entries.
		m_goNoData.SetActive(false);
	}
	
	public void Show()
	{
		Init();
		m_global.AddPopup(this);
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		
		animation.Play("PopupAppearVertical");

		UpdateList();
	}

	public void UpdateList()
	{
		Tools.ShowPopupLoading(transform, -50f);
		m_client.DoGetGiftList(OnGiftListResult);
	}
	
	public void OnGiftListResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if ( bSuccess )
		{
			MakeList();
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -50f);
		}

		// Runs on failure too, so the counter shows whatever m_showCount the global list currently
		// holds.
		SetGiftCount(m_global.m_msgBoxList.m_showCount);
	}
	
	void MakeList()
	{
		if ( m_pref == null )
		{
			// Loaded once and kept in m_pref for later rebuilds.
			m_pref = (GameObject)Resources.Load("Lobby/pref/prefMsgBoxCell");
		}
		
		// Cleared first so that repeated UpdateList calls do not stack duplicate cells.
		m_list.ClearList(true);
		
		for ( int i = 0 ; i < m_global.m_msgBoxList.GetCount() ; ++i )
		{
			MessageBoxInfo msg = m_global.m_msgBoxList.GetAt(i);
			
			UIListItem item = m_list.CreateItem(m_pref) as UIListItem;
			PopupMsgBoxCell cell = item.GetComponent<PopupMsgBoxCell>();
			cell.Set(this, msg);
		}

		if ( m_global.m_msgBoxList.GetCount() == 0 )
		{
			m_goNoData.SetActive(true);
		}
	}
	
	public void Close()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);

		animation.Play("PopupDisappearVertical");
		m_global.PopPopup();
	}
	
	public override void OnEscape()
	{
		Close();
	}

	public void SetGiftCount(int count)
	{
		m_global = GlobalMgr.instance;
		
		m_uiGiftCount.SetNum(m_global.m_msgBoxList.m_showCount);
		
		// A count of zero or less shows the first button state; any positive count shows the
		// second.
		if ( m_global.m_msgBoxList.m_showCount <= 0 )
		{
			m_btnShowGiftPopup[BTN_STATE_0].gameObject.SetActive(true);
			m_btnShowGiftPopup[BTN_STATE_1].gameObject.SetActive(false);
		}
		else
		{
			m_btnShowGiftPopup[BTN_STATE_0].gameObject.SetActive(false);
			m_btnShowGiftPopup[BTN_STATE_1].gameObject.SetActive(true);
		}
	}
}
