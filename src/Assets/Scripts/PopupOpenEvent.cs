/*
 * Event popup shown from the intro screen, built like the other hide-for-24-hours popups but with
 * its own hide slot and the OpenEvent_Reward PlayerPrefs flag. Set gates it through CheckShow.
 * Start animates it in, wires the OK, close and hide buttons by method name, and closes it at once
 * if the reward flag is set. After OK, the next app resume shows a loading popup, and
 * OnOpenEventResult takes it down, shows a success or error message and closes.
 */
using UnityEngine;
using System.Collections;

public class PopupOpenEvent : MonoBehaviour {

	/// <summary>
	/// Hours the popup stays hidden after its hide box is ticked.
	/// </summary>
	public const int DONT_SHOW_GAP = 24;
	
	public GameObject			m_goBG;
	
	public UIButton				m_btnOK;
	public UIButton				m_btnClose;
	public UIStateToggleBtn		m_btnHide24;
	
	IntroMgr.delPopupClose		m_del;
	public bool				m_bOpenEvent_Reward;

	GlobalMgr 					m_global;
	ClientMgr 					m_client;
	IntroMgr 					m_IntroMgr;
	
	bool						m_bClicked;

	public bool					m_bClickBoxed;

	public GameObject			m_goPopup;

	/// <summary>
	/// On a false return the object is already destroyed and the delegate has not been called.
	/// </summary>
	public bool Set(IntroMgr mgr, IntroMgr.delPopupClose del)
	{
		m_del = del;
		
		if (false == CheckShow())
		{
			DestroyImmediate(gameObject);
			return false;
		}
		
		m_IntroMgr = mgr;
		return true;
	}
	
	#region  public static
	public static bool	CheckShow()
	{
		Setting setting = Setting.instance;
		System.DateTime cur = System.DateTime.Now;
		
		// A stored hide time of MinValue always lets the popup show; a time 10 hours old gives 10
		// < 24 and returns false.
		if ((cur - setting.m_hideInfo[(int)Setting.eHIDE_INFO.HI_ZENVATEC_LIKE]).TotalHours < DONT_SHOW_GAP)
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
		
		m_btnOK.	scriptWithMethodToInvoke = this;
		m_btnClose.	scriptWithMethodToInvoke = this;
		m_btnHide24.scriptWithMethodToInvoke = this;
		
		m_btnClose.	methodToInvoke = "Close";
		m_btnOK.	methodToInvoke = "OnLike";
		m_btnHide24.methodToInvoke = "OnHide24";
		
		m_bClickBoxed = false;

		// Any value above 0 under this key counts as rewarded; the popup then calls the delegate
		// and removes itself.
		m_bOpenEvent_Reward = PlayerPrefs.GetInt("OpenEvent_Reward", 0) > 0 ? true : false;
		
		if(m_bOpenEvent_Reward)
		{
			if (null != m_del)
				m_del();
			DestroyImmediate(gameObject);
		}	

	}

	public void OnApplicationPause(bool bPause)
	{
		
		if(false == m_bClicked) return;
		
		// Only a resume that follows an OK click shows the loading popup, and the flag is cleared
		// so this happens once per click.
		if (false == bPause)
		{
			m_bClicked = false;
			
			Tools.ShowPopupLoading(transform, -10);

		}
	}
	
	/// <summary>
	/// Closes the loading popup first, then shows a fixed text on success or the Tools.GetErrorMsg
	/// text for strError on failure, and closes in both cases.
	/// </summary>
	public void OnOpenEventResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		if(bSuccess)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "Terimakasih。", null, transform, -10);
		}
		
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -10);
		}
		
		Close();
	}
	
	public void OnLike()
	{
		Debug.Log("############ OnLike");

		m_bClicked = true;
	}

	public void	OnHide24()
	{
		// Ticking saves the current time so CheckShow hides the popup for 24 hours; unticking
		// saves MinValue to undo it.
		m_bClickBoxed = !m_bClickBoxed;
		
		if (m_bClickBoxed)
		{
			Setting setting = Setting.instance;
			setting.m_hideInfo[(int)Setting.eHIDE_INFO.HI_ZENVATEC_LIKE] = System.DateTime.Now;
			setting.Save();
		}
		else
		{
			Setting.instance.m_hideInfo[(int)Setting.eHIDE_INFO.HI_ZENVATEC_LIKE] = System.DateTime.MinValue;
			Setting.instance.Save();
		}
	}
	
	public void 	Close()
	{
		// Runs the intro delegate before starting the close animation; the object is destroyed 0.5
		// seconds later.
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
