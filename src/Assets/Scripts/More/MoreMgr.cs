using UnityEngine;

public class MoreMgr : MonoBehaviour
{
	public UINoticeMgr m_uiNotice;
	public UIEventMgr m_uiEvent;
	public UIFaqMgr m_uiFaq;
	public UIAccountMgr m_uiAccount;
	public UIBlockedFriendMgr m_uiBlocked;
	public UIAccountPhone m_uiAccountPhone;	// phone re-certification panel of the account page

	public UIButton m_btnNotice;
	public UIButton m_btnEvent;
	public UIButton m_btnFaq;
	public UIButton m_btnAccount;
	public UIButton m_btnBlocked;

	MoreUIMgr m_curPage = null;

	void Start()
	{
		m_uiNotice.gameObject.SetActive(false);
		m_uiEvent.gameObject.SetActive(false);
		m_uiFaq.gameObject.SetActive(false);
		m_uiAccount.gameObject.SetActive(false);
		m_uiBlocked.gameObject.SetActive(false);
		m_uiAccountPhone.transform.parent = m_uiAccount.transform;

		Wire(m_btnNotice, "OnNotice");
		Wire(m_btnEvent, "OnEvent");
		Wire(m_btnFaq, "OnFaq");
		Wire(m_btnAccount, "OnAccount");
		Wire(m_btnBlocked, "OnBlockedFriend");
	}

	void Wire(UIButton btn, string method)
	{
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = method;
	}

	public void OnNotice() { ShowPage(m_uiNotice); }
	public void OnEvent() { ShowPage(m_uiEvent); }
	public void OnFaq() { ShowPage(m_uiFaq); }
	public void OnAccount() { ShowPage(m_uiAccount); }
	public void OnBlockedFriend() { ShowPage(m_uiBlocked); }

	void ShowPage(MoreUIMgr page)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		if (m_curPage != null)
			m_curPage.Show(false);

		m_curPage = page;
		m_curPage.Show(true);
	}

	public void OnBack()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		if (m_curPage == null)
			return;

		m_curPage.Show(false);
		m_curPage = null;
	}
}
