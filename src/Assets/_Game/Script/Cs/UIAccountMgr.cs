/*
 * Account panel opened from the More menu. Show(true) activates it, registers it as a popup, wires
 * the close and Facebook-logout buttons and shows the player's ID. Show(false) pops the popup and
 * deactivates the panel after 0.2 seconds. The static UIAccountPwd.m_bShowInput flag is set true
 * by Init and set false whenever terms, a prompt, withdrawal, closing or a Facebook message takes
 * over. Logout asks yes/no, then logs out, waits 0.5 seconds behind a loading popup, clears the
 * scene history and goes to the Logo scene.
 */
using UnityEngine;
using System.Collections;

public class UIAccountMgr : MoreUIMgr {
	public UIButton		m_btnClose;
	public UIButton		m_btnFaceBook_Logout;
	
	public SpriteText	m_txtID;
	
	private ClientMgr	m_client;
	private GlobalMgr	m_global;
	
	public UIAccountPwd	m_accountPwd;

	public Transform	m_floatingLayer;
	
	public override void Show(bool bShow)
	{
		if(bShow)
		{
			m_accountPwd.Show(true);
			gameObject.SetActive(true);
			GlobalMgr.instance.AddPopup(this);
			Init();
		}
		else
		{
			m_accountPwd.Show(false);
			// Unity cannot start a coroutine on an inactive object, so an already hidden panel is
			// left as it is.
			if(gameObject.activeInHierarchy)
			{
				StartCoroutine(coClose());
			}
		}
	}
	
	IEnumerator coClose()
	{
		// The popup is popped before the 0.2-second wait, so it leaves the popup stack at once
		// while the object stays visible briefly.
		GlobalMgr.instance.PopPopup();
		yield return new WaitForSeconds(0.2f);
		gameObject.SetActive(false);
	}
	
	public void Init()
	{
		m_global			= GlobalMgr.instance;
		m_client			= m_global.GetClientMgr();
		m_btnClose.scriptWithMethodToInvoke	= this;
		m_btnClose.methodToInvoke			= "OnClose";
		
		m_btnFaceBook_Logout.scriptWithMethodToInvoke	= this;
		m_btnFaceBook_Logout.methodToInvoke				= "OnFaceBook_Logout";
		
		m_txtID.Text					= m_global.m_myInfo.m_ID;
		
		UIAccountPwd.m_bShowInput		= true;
	}
	
	public void OnShowTerms()
	{
		UIAccountPwd.m_bShowInput	= false;
		Tools.ShowTerms(null, 1, transform, -10f);
	}
	
	public void OnLogout()
	{
		UIAccountPwd.m_bShowInput		= false;
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(ErrorMsg.LOGOUT_ASK), OnLogoutResult, transform, -1f);
	}
	
	public void OnLogoutResult(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			StartCoroutine(DoLogout());
			break;

		// PAT_NO, and any other answer, does nothing.
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}
	
	IEnumerator DoLogout()
	{
		Tools.Logout();
		
		Tools.ShowPopupLoading(transform, -10f);
		yield return new WaitForSeconds(0.5f);
		// History is cleared so the Logo scene starts with no scenes behind it.
		m_global.ClearSceneHistory();
		m_global.GoScene("Logo");
	}
	
	public void OnWithdraw()
	{
		Tools.ShowPopupWithdraw(transform, -10f);
		UIAccountPwd.m_bShowInput	= false;
	}

	public override void OnEscape()
	{
		OnClose();
	}
	
	public void OnClose()
	{
		UIAccountPwd.m_bShowInput	= false;
		// Without a MoreMgr on the main camera the panel closes itself; otherwise MoreMgr.OnBack
		// handles closing.
		MoreMgr	moreMgr	= Camera.main.GetComponent<MoreMgr>();
		if(moreMgr == null)
		{
			Show(false);
			return;
		}
		moreMgr.OnBack();
	}
    
    public void OnFaceBook_Logout()
    {
        // Logs out only when already logged in. Both branches show an OK popup with a fixed
        // message and clear the input flag.
        if (CFaceBookManager.Instance.FBLogin_Check_Call())
        {
            UIAccountPwd.m_bShowInput	= false;
			CFaceBookManager.Instance.FBLogout_Call();
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "Kamu sudah keluar dari Facebook", null, transform, -10f);
        }
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "Kamu harus Login ke Facebook", null, transform, -10f);
			UIAccountPwd.m_bShowInput	= false;
			
		}
    }
}
