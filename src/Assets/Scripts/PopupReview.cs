/*
 * Lobby popup asking for a store review, with the same 24-hour hide logic and a
 * Review_Reward_Complete flag in PlayerPrefs. OK opens the Android review prompt and marks the
 * click. When the app resumes after that, DoGoogleReview is sent and OnReviewResult handles the
 * reply. On success the reward flag and the lobby popup index are saved so later Start calls drop
 * the popup, and in both outcomes the popup closes through the lobby delegate.
 */
using UnityEngine;
using System.Collections;

public class PopupReview : MonoBehaviour {

	public const int DONT_SHOW_GAP = 24;
	
	public GameObject			m_goBG;
	
	public UIButton				m_btnOK;
	public UIButton				m_btnClose;
	public UIStateToggleBtn		m_btnHide24;
	
	LobbyMgr.delPopupClose		m_del;

	GlobalMgr 					m_global;
	ClientMgr 					m_client;
	LobbyMgr 					m_lobby;
	
	bool						m_bClicked;
	
	public bool					m_bClickBoxed;
	public bool					m_bReview_Reward_Complete;
	
	/// <summary>
	/// If CheckShow fails, the object is destroyed at once and false is returned; the delegate is
	/// not called on that path.
	/// </summary>
	public bool Set(LobbyMgr mgr, LobbyMgr.delPopupClose del)
	{
		m_del = del;
		
		if (false == CheckShow())
		{
			DestroyImmediate(gameObject);
			return false;
		}
		
		m_lobby = mgr;
		return true;
	}
	
	#region  public static
	public static bool	CheckShow()
	{
		Setting setting = Setting.instance;
		System.DateTime cur = System.DateTime.Now;
		
		// A hide time of MinValue always lets the popup show; a time 5 hours old gives 5 < 24 and
		// hides it.
		if ((cur - setting.m_hideInfo[(int)Setting.eHIDE_INFO.HI_REVIEW]).TotalHours < DONT_SHOW_GAP)
			return false;
		
		return true;
	}
	#endregion
	
	void	Start()
	{
		m_goBG.transform.position = new Vector3(0, 0, -90);
		m_goBG.transform.localScale = new Vector3(1, 0, 1);
		
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		m_goBG.animation.Play("PopupAppearVertical");
		
		m_btnClose.	scriptWithMethodToInvoke = this;
		m_btnHide24.scriptWithMethodToInvoke = this;
		m_btnOK.	scriptWithMethodToInvoke = this;
		
		m_btnClose.	methodToInvoke = "Close";
		m_btnHide24.methodToInvoke = "OnHide24";
		m_btnOK.	methodToInvoke = "OnReview";
		
		m_bClickBoxed = false;
		
		// Any stored value above 0 counts as rewarded, so the popup calls the delegate and removes
		// itself before showing.
		m_bReview_Reward_Complete = PlayerPrefs.GetInt("Review_Reward_Complete", 0) > 0 ? true : false;
		
		if(m_bReview_Reward_Complete)
		{
			if (null != m_del)
				m_del();
			DestroyImmediate(gameObject);	
		}		
	}
	
	public void OnApplicationPause(bool bPause)
	{
		if(false == m_bClicked) return;
		
		// Runs once per OK click: the flag is cleared before the request, so later resumes send
		// nothing.
		if (false == bPause)
		{
			m_bClicked = false;
			
			Tools.ShowPopupLoading(transform, -10);
			m_client.DoGoogleReview(0, 0, 0, OnReviewResult);
		}
	}

	/// <summary>
	/// m_lobby must have been set by Set, since success calls into it.
	/// </summary>
	public void OnReviewResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		if(bSuccess)
		{
			m_global.m_myCharInfo.m_needReview = false;
			
			m_lobby.OnReviewSuccess();
			
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "Terimakasih", null, transform, -1);	

			// Saving 1 makes later Start calls drop the popup at once; the lobby index of -1 is
			// saved alongside it.
			m_bReview_Reward_Complete = true;
			PlayerPrefs.SetInt("Review_Reward_Complete", m_bReview_Reward_Complete == true? 1 : 0);

			m_lobby.m_checkPopupIndex = -1;
			PlayerPrefs.SetInt("Lobby_CheckPopup_Index", m_lobby.m_checkPopupIndex);
		}
		
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -1);	
		}
		// Close runs on success and failure alike.
		Close();
	}
	
	public void OnReview()
	{
		Debug.Log("############ OnReview");

		EtceteraAndroid.resetAskForReview();
		// Both prompt texts are read from the ETC code table.
		EtceteraAndroid.askForReviewNow(m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 200), m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 201), false);
		
		m_bClicked = true;
	}
	
	public void	OnHide24()
	{
		// Ticking saves the current time to hide the popup for 24 hours; unticking saves MinValue
		// to undo it, and both save immediately.
		m_bClickBoxed = !m_bClickBoxed;
		
		if (m_bClickBoxed)
		{
			Setting setting = Setting.instance;
			setting.m_hideInfo[(int)Setting.eHIDE_INFO.HI_REVIEW] = System.DateTime.Now;
			setting.Save();
		}
		else
		{
			Setting.instance.m_hideInfo[(int)Setting.eHIDE_INFO.HI_REVIEW] = System.DateTime.MinValue;
			Setting.instance.Save();
		}
	}
	
	public void 	Close()
	{
		// The delegate runs before the close animation; the object is destroyed 0.5 seconds later.
		if (null != m_del)
			m_del();
		
		StartCoroutine(coClose());
	}
	IEnumerator		coClose()
	{
		m_goBG.animation.Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
	}
}
