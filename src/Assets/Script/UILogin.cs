/*
 * Shows a login popup whose ID and password fields are drawn by IMGUI over placeholder sprites,
 * with buttons that hand off to the join or account-finding popups. Typed text is written straight
 * into the shared Setting object, which the login request then reads. Login first asks for a push
 * registration key and sends the login call from OnGetGCMKey. OnLoginResult then goes to the
 * lobby, resumes an unfinished join at a later step, or shows the error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILogin : UIPopup {
    
	public GameObject m_goPopup = null;

	public UIButton m_btnLogin;
	public UIButton m_btnJoin;
	public UIButton m_btnFindPwd;


	private IntroMgr			m_intro					= null;
	private	INPUT_MODE			m_inputMode = INPUT_MODE.IM_NONE;
	private enum INPUT_MODE
	{
		IM_NONE,
		IM_ID,
		IM_PWD,
	};

	////////////////////////////////////////////////////////////////////////////////////
	//	INIT METHOD
	//
	private GlobalMgr	m_global = null;
	private UserInfo	m_myInfo = null;

	private	Setting 	m_setting = null;
	private ClientMgr	m_client = null;

	/// <summary>
	/// Clears the ID and password held in Setting so the fields open empty.
	/// </summary>
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_myInfo = m_global.m_myInfo;
		m_setting = Setting.instance;
		m_client = m_global.GetClientMgr();

		m_setting.m_ID = string.Empty;
		m_setting.m_Pwd = string.Empty;

		GUISkinManager skinMgr = GUISkinManager.GetMgr();
		m_guiSkin = skinMgr.m_skinIntroInput;
	}

	////////////////////////////////////////////////////////////////////////////////////
	//	IMPLEMENT METHOD
	//

	public	SimpleSprite	m_textAreaID;
	public	SimpleSprite	m_textAreaPWD;

	private Rect	m_rcID = new Rect();
	private Rect	m_rcPwd = new Rect();
	private bool	m_bShowInput		= false;
	private GUISkin m_guiSkin = null;


	/// <summary>
	/// Scale (0,0,1) keeps the popup invisible until Appear4Way plays in coOpen; the popup sits
	/// zDelta along z from the parent.
	/// </summary>
	public void ShowPopup(IntroMgr introMgr, Transform transParent, float zDelta)
	{
		m_intro = introMgr;

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		Init();

		transform.position = new Vector3(0, 0, transParent.position.z + zDelta);
		m_goPopup.transform.localScale = new Vector3(0, 0, 1);
		gameObject.name = "PopupLogin";

		StartCoroutine(coOpen());
	}

	public void OnSimpleReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		StartCoroutine(coShowGUI());
	}
	private IEnumerator coShowGUI()
	{
		yield return new WaitForSeconds(0.2f);
		m_bShowInput = true;
	}

	/// <summary>
	/// Each GUI call draws the box and returns the edited text, so Setting always holds the current
	/// typing.
	/// </summary>
	void OnGUI()
	{
		if (m_bShowInput == false)
			return;

		GUI.skin = m_guiSkin;

		m_setting.m_ID = GUI.TextField(m_rcID, m_setting.m_ID, 100);
		m_setting.m_Pwd = GUI.PasswordField(m_rcPwd, m_setting.m_Pwd, '*');
	}

	/// <summary>
	/// The fields appear only after 0.5 s, when the rectangles are measured from the placeholders
	/// at their animated size.
	/// </summary>
	private IEnumerator coOpen()
	{
		m_global.AddPopup(this);

		m_goPopup.animation.Play("Appear4Way");
		yield return new WaitForSeconds(0.5f);

		m_bShowInput = true;
		m_rcID = Tools.GetSpriteGUIRect(m_textAreaID);
		m_rcPwd = Tools.GetSpriteGUIRect(m_textAreaPWD);

		m_global.EnableInput(true);
	}
	/// <summary>
	/// This popup closes first, then the join popup opens at step 0 with no user data.
	/// </summary>
	public void OnJoin()
	{
		OnClose();
		Tools.ShowPopupJoin(m_intro, 0, this.transform, 0, null);
	}
	public void OnFindAccount()
	{
		OnClose();
		Tools.ShowPopupAccount(this.transform, 0f);
	}

	private IEnumerator ShowAccount()
	{
		OnClose();
		yield return new WaitForSeconds(0.1f);

		Tools.ShowPopupAccount(this.transform, -10f);
	}

	/// <summary>
	/// Unregisters and hides the fields at once; coClose destroys the object 0.25 s later, after
	/// Disappear4Way.
	/// </summary>
	public void OnClose()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);

		m_global.PopPopup();
		m_bShowInput = false;
		StartCoroutine(coClose());
	}

	private IEnumerator coClose()
	{
		m_goPopup.animation.Play("Disappear4Way");
		yield return new WaitForSeconds(0.25f);

		DestroyImmediate(this.gameObject);
	}

	public void CheckKeyboard()
	{
	}

	private void Update()
	{
		CheckKeyboard();
	}

	/// <summary>
	/// An empty ID or password stops here with a message. Otherwise the login request is sent from
	/// OnGetGCMKey once registration answers, not from this method.
	/// </summary>
	public void OnLogin()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		m_bShowInput = false;
		if (m_setting.m_ID.Length <= 0)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.ERROR_EMAIL_TYPE), OnSimpleReply, this.transform, -5f);
			return;
		}

		if (m_setting.m_Pwd.Length <= 0)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.ERROR_PWD_TYPE), OnSimpleReply, this.transform, -5f);
			return;
		}

		Tools.ShowPopupLoading(this.transform, -10f);

		GoogleCloudMessagingEventListener		listener = Tools.GetGCMEventListener();
		listener.SetDel(OnGetGCMKey);

		GoogleCloudMessaging.register(GameDefine.GCM_SENDER_ID);
	}

	/// <summary>
	/// Without a key, the fixed string "NODATA" is sent in its place, so push registration does not
	/// block login.
	/// </summary>
	public void OnGetGCMKey(bool bSuccess, string strKey)
	{
		if (bSuccess)
		{
			m_setting.m_GCMRegKey = strKey;
			m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, strKey, OnLoginResult);
		}
		else
		{
			// 실패했으니 키값은 설정안한걸로
			m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, "NODATA", OnLoginResult);
		}
	}


	/// <summary>
	/// The two codes below resume the join. Each builds a UserInfo from the member number in
	/// m_myInfo and the typed ID and password, passes it to IntroMgr and closes this popup. Any
	/// other code shows its message and brings the fields back.
	/// </summary>
	public void OnLoginResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			m_setting.m_autoLogin = 1;
			m_setting.Save();

			m_intro.ReadyGoLobby();

			OnClose();

		}
		else
		{
			switch (strError)
			{
				case "-1010111":		// 가입 2차 이동 '닉네임 입력'.
					{
						UserInfo		info = new UserInfo();
						info.m_no = m_global.m_myInfo.m_no;
						info.m_ID = m_setting.m_ID;
						info.m_Pwd = m_setting.m_Pwd;
						m_intro.GoJoinSecondDepth(info);
						OnClose();
					}
					break;
				case "-1010112":		// 가입 3차 이동 '인증번호 입력'.
					{
						UserInfo		info = new UserInfo();
						info.m_no = m_global.m_myInfo.m_no;
						info.m_ID = m_setting.m_ID;
						info.m_Pwd = m_setting.m_Pwd;
						m_intro.GoJoinThirdDepth(info);
						OnClose();
					}
					break;
				default:
					{
						string strMsg = Tools.GetErrorMsg(strError);
						m_bShowInput = false;
						Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -10f);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Escape always just closes the popup.
	/// </summary>
	public override void OnEscape()
	{
		OnClose();
	}
}
