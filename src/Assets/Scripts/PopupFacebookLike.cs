/*
 * Popup asking the player to like a page, shown from the lobby unless it was hidden within the
 * last 24 hours or the reward is already complete. Set checks the hide time through CheckShow and
 * destroys the object at once when it should not show. Start then plays the appear animation,
 * wires the buttons by method name and checks the reward flag in PlayerPrefs. OnLike opens the
 * page after a login check and sets a static flag that other code can read, and Close runs the
 * lobby delegate and destroys the popup after its closing animation.
 */
using UnityEngine;
using System.Collections;

public class PopupFacebookLike : MonoBehaviour {

	/// <summary>
	/// Hours the popup stays hidden after the hide box is ticked.
	/// </summary>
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

	UICommonPopupSmall			m_popup;

	UIStack						m_uiStack = new UIStack();

	public bool					m_bClickBoxed;
	public static bool m_bFaceBookLike;
	public bool m_bFaceBookLike_Reward_Complete;

	/// <summary>
	/// Returns false after destroying the object when CheckShow fails; the delegate is stored but
	/// not called on that path, and the caller must not use this popup afterwards.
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

		// A hide time of DateTime.MinValue makes the gap huge, so the popup shows; a time stored
		// 23 hours ago gives 23 < 24 and hides it, and one stored 25 hours ago shows it again.
		if ((cur - setting.m_hideInfo[(int)Setting.eHIDE_INFO.HI_FACEBOOK_LIKE]).TotalHours < DONT_SHOW_GAP)
			return false;

		return true;
	}
#endregion

	void	Start()
	{
		m_goBG.transform.position = new Vector3(0, 0, -90);
		// Y scale starts at 0 so the popup is flat before the appear animation plays.
		m_goBG.transform.localScale = new Vector3(1, 0, 1);

		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_goBG.animation.Play("PopupAppearVertical");

		m_btnClose.	scriptWithMethodToInvoke = this;
		m_btnHide24.scriptWithMethodToInvoke = this;

		// The buttons call these methods by name, so renaming Close or OnHide24 breaks the wiring.
		m_btnClose.	methodToInvoke = "Close";
		m_btnHide24.methodToInvoke = "OnHide24";

		m_bClickBoxed = false;
		m_bFaceBookLike = false;
		m_bFaceBookLike_Reward_Complete = PlayerPrefs.GetInt("FaceBookLike_Reward_Complete", 0) > 0 ? true : false;
		
		// Once the like reward is complete, the lobby is told the popup closed and the popup
		// removes itself without showing.
		if(m_bFaceBookLike_Reward_Complete)
		{
			if (null != m_del)
				m_del();
			DestroyImmediate(gameObject);
		}
	}

	public void OnApplicationPause(bool bPause)
	{
		if(false == m_bClicked) return;

		// m_bClicked is cleared only when the app resumes after OnLike.
		if (false == bPause)
		{
			m_bClicked = false;
		}
	}

	public void OnLike()
	{
		Debug.Log("############ OnLike");

		m_bFaceBookLike = true;

		// The page is opened, and the popup destroyed one second later, only when the login check
		// returns true; m_bClicked is set either way.
		if(CFaceBookManager.Instance.FBLogin_Check_Call())
		{
			Application.OpenURL("https://www.facebook.com/ExampleGamePage");
			StartCoroutine("Destroy_FaceBookOnLike");
		}

		m_bClicked = true;
	}

	IEnumerator Destroy_FaceBookOnLike()
	{
		yield return new WaitForSeconds(1.0f);
		DestroyImmediate(gameObject);
	}

	public void OnHide24()
	{
		// Ticking stores the current time, which hides the popup for DONT_SHOW_GAP hours;
		// unticking stores MinValue so CheckShow passes again. Both cases save at once.
		m_bClickBoxed = !m_bClickBoxed;

		if (m_bClickBoxed)
		{
			Setting setting = Setting.instance;
			setting.m_hideInfo[(int)Setting.eHIDE_INFO.HI_FACEBOOK_LIKE] = System.DateTime.Now;
			setting.Save();
		}
		else
		{
			Setting.instance.m_hideInfo[(int)Setting.eHIDE_INFO.HI_FACEBOOK_LIKE] = System.DateTime.MinValue;
			Setting.instance.Save();
		}
	}

	public void 	Close()
	{
		// The delegate runs before the closing animation, and the object is destroyed 0.5 seconds
		// later.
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
