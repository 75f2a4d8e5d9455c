/*
 * Runs a three-step sign-up popup: STEP_0 collects an ID and password, STEP_1 collects name,
 * gender, birthday and region, and STEP_2 verifies a phone number with an SMS code. Each step has
 * its own panel GameObject. The text boxes are drawn by Unity IMGUI in OnGUI over placeholder
 * sprites, whose screen rectangles are measured once the open animation ends. All answers collect
 * in m_joinInfo, and each submit validates locally, calls a ClientMgr request and continues in its
 * result callback. Successful STEP_1 or STEP_2 submits, and cancelling STEP_2, all end in DoLogin,
 * which gets a push key, logs in, saves credentials to Setting and hands control back to IntroMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIJoin : UIPopup
{
	/// <summary>
	/// Step indices double as indexes into m_uiStep and as the case labels in OnGUI, ShowPopup and
	/// MakeInputDefaultState.
	/// </summary>
	public	const	int	STEP_0	= 0;
	public	const	int	STEP_1	= 1;
	public	const	int	STEP_2	= 2;

	private	const	int	MAX_STEP_COUNT	= 3;

	/// <summary>
	/// One panel per step, assigned in the editor; ShowStep activates only the one whose index
	/// equals the step, so the array needs MAX_STEP_COUNT non-null entries.
	/// </summary>
	public	GameObject[]	m_uiStep	= new GameObject[MAX_STEP_COUNT];
	private	int				m_step	= 0;
	/// <summary>
	/// Gates every IMGUI field in OnGUI. It is cleared before each small popup, selector or loading
	/// overlay so the text boxes drawn over the sprite UI do not sit on top of them, and it is set
	/// again when those close.
	/// </summary>
	private	bool			m_bShowInput	= false;
	private	GUISkin			m_guiSkin;

	/// <summary>
	/// Holds everything typed or picked across all steps and is the object sent to DoJoin1, DoJoin2
	/// and DoSmsCertificate; InitData resets it on every ShowPopup.
	/// </summary>
	private	UserInfo		m_joinInfo	= new UserInfo();
	/// <summary>
	/// Read from Setting in Init and never edited here; OnRequestSms and OnJoin3 both reject it
	/// when it is shorter than 10 characters.
	/// </summary>
	private	string			m_phoneNo	= string.Empty;
	/// <summary>
	/// Filled only by OnMessage from a received SMS; OnJoin3 requires at least 4 characters.
	/// </summary>
	private	string			m_certificateNo	= string.Empty;

	////////////////////////////////////////////////////////////////////////////////////
	//	STEP_0
	//
	public	SimpleSprite	m_imgInputID;
	public	SimpleSprite	m_imgInputPwd;
	public	SimpleSprite	m_imgInputPwdConfirm;

	/// <summary>
	/// These stay empty zero-size rectangles until coOpen measures the placeholder sprites after
	/// the open animation.
	/// </summary>
	private	Rect			m_rcInputID			= new Rect();
	private	Rect			m_rcInputPwd		= new Rect();
	private	Rect			m_rcInputPwdConfirm	= new Rect();

	////////////////////////////////////////////////////////////////////////////////////
	//	STEP_1
	//
	public	UIButton[]	m_gender	= new UIButton[2];

	public	SimpleSprite	m_imgInputName;
	private	Rect			m_rcInputName	= new Rect();

	/// <summary>
	/// While its selector is open, a birthday or location button is put in DISABLED state to mark
	/// it as active; MakeInputDefaultState sets them all back to NORMAL.
	/// </summary>
	public	UIButton	m_btnBirthdayY;
	public	SpriteText	m_txtBirthdayY;
	public	UIButton	m_btnBirthdayM;
	public	SpriteText	m_txtBirthdayM;
	public	UIButton	m_btnBirthdayD;
	public	SpriteText	m_txtBirthdayD;

	public	UIButton	m_btnLocation1;
	public	SpriteText	m_txtLocation1;
	public	UIButton	m_btnLocation2;
	public	SpriteText	m_txtLocation2;

	public	UIButton	m_btnJoin2;
	
	////////////////////////////////////////////////////////////////////////////////////
	//	STEP_2
	//
	public	UIButton	m_btnJoin3;


	////////////////////////////////////////////////////////////////////////////////////
	//	INIT METHOD
	//
	private GlobalMgr m_global;
	private ClientMgr m_client;
	private UserInfo m_myInfo;

	private	INPUT_MODE		m_inputMode	= INPUT_MODE.IM_NONE;
	private enum INPUT_MODE
	{
		IM_NONE,
		IM_ID,
		IM_PWD,
		IM_PWD_CONFIRM,
		IM_NAME,
		IM_PHONE_NO,
		IM_CERTI_NO,
	};

	private	Setting 		m_setting;
	
	private IntroMgr m_intro = null;
	public GameObject m_goPopup = null;

	/// <summary>
	/// Called at the start of every ShowPopup, so the stored phone number is read again each time
	/// the popup opens.
	/// </summary>
	private void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_myInfo = m_global.m_myInfo;
		m_setting = Setting.instance;
		m_phoneNo = m_setting.m_PhoneNum;

		GUISkinManager skinMgr = GUISkinManager.GetMgr();
		m_guiSkin = skinMgr.m_skinIntroInput;
		m_bShowInput = true;
	}

	/// <summary>
	/// Unity may call OnGUI several times per frame; each TextField or PasswordField call both
	/// draws the box and returns the edited text, so assigning the result back is what records
	/// typing. STEP_2 draws no field here.
	/// </summary>
	void OnGUI()
	{
		if (m_bShowInput == false)
			return;

		GUI.skin = m_guiSkin;

		switch (m_step)
		{
			case STEP_0:	// ID,  PASSWORD
				m_joinInfo.m_ID = GUI.TextField(m_rcInputID, m_joinInfo.m_ID, 100);
				m_joinInfo.m_Pwd = GUI.PasswordField(m_rcInputPwd, m_joinInfo.m_Pwd, '*');
				m_joinInfo.m_PwdConfirm = GUI.PasswordField(m_rcInputPwdConfirm, m_joinInfo.m_PwdConfirm, '*');
				break;
			case STEP_1:	// name
				m_joinInfo.m_name = GUI.TextField(m_rcInputName, m_joinInfo.m_name, 100);
				break;
		}
	}

	/// <summary>
	/// Example: step 1 activates m_uiStep[1] and deactivates [0] and [2]. Inputs and button states
	/// are not touched.
	/// </summary>
	private void ShowStep(int step)
	{
		m_step = step;

		for (int i = 0; i < MAX_STEP_COUNT; i++)
			m_uiStep[i].SetActive(i == step);
	}

	/// <summary>
	/// Clears the DISABLED mark that a selector left on a STEP_1 birthday or location button; steps
	/// 0 and 2 have nothing to reset. Every selector open and close calls this first.
	/// </summary>
	private void MakeInputDefaultState()
	{
		switch (m_step)
		{
			case STEP_0:
				break;
			case STEP_1:
				m_btnBirthdayY.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				m_btnBirthdayM.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				m_btnBirthdayD.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				m_btnLocation1.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				m_btnLocation2.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case STEP_2:
				break;
		}
	}

	/// <summary>
	/// A DISABLED gender button means "selected", so leaving both NORMAL means no gender has been
	/// chosen yet.
	/// </summary>
	public void InitData()
	{
		m_joinInfo.Init();
		m_gender[0].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		m_gender[1].SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}

	/// <summary>
	/// For steps 1 and 2, user must carry the member number, ID and password of an account that
	/// already passed step 0. UILogin.OnJoin opens step 0 with a null user, which works because the
	/// STEP_0 case never reads it.
	/// </summary>
	public void ShowPopup(IntroMgr introMgr, int step, Transform transParent, float zDelta, UserInfo user)
	{
		Init();
		InitData();

		m_intro = introMgr;
		m_step = step;
		ShowStep(m_step);

		// coClose removes this entry again with PopPopup.
		m_global.AddPopup(this);

		switch (m_step)
		{
			case STEP_0:
				break;
			case STEP_1:
				m_joinInfo.m_no = user.m_no;
				m_joinInfo.m_ID = user.m_ID;
				m_joinInfo.m_Pwd = user.m_Pwd;
				break;
			case STEP_2:
				m_joinInfo.m_no = user.m_no;
				m_joinInfo.m_ID = user.m_ID;
				m_joinInfo.m_Pwd = user.m_Pwd;
				break;
		}

		MakeInputDefaultState();
		StartCoroutine(coOpen());
	}

	/// <summary>
	/// Waits 0.5 s for Appear4Way before measuring the placeholders, so the rectangles match their
	/// on-screen size and position; then it shows the fields and enables global input.
	/// </summary>
	private IEnumerator coOpen()
	{
		m_goPopup.animation.Play("Appear4Way");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		yield return new WaitForSeconds(0.5f);

		m_rcInputID = Tools.GetSpriteGUIRect(m_imgInputID);
		m_rcInputPwd = Tools.GetSpriteGUIRect(m_imgInputPwd);
		m_rcInputPwdConfirm = Tools.GetSpriteGUIRect(m_imgInputPwdConfirm);
		m_rcInputName = Tools.GetSpriteGUIRect(m_imgInputName);

		m_bShowInput = true;
		m_global.EnableInput(true);
	}

	/// <summary>
	/// Used both by the quit confirmation and after a successful login.
	/// </summary>
	public void CloseAll()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		StartCoroutine(coClose());
	}

	/// <summary>
	/// Restores the intro screen and unregisters at once, then hides the fields so they vanish
	/// before Disappear4Way plays. The whole popup object is destroyed 0.5 s later.
	/// </summary>
	private IEnumerator coClose()
	{
		m_intro.m_goIntro.SetActive(true);
		m_global.PopPopup();
		m_bShowInput = false;
		m_goPopup.animation.Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(this.gameObject);
	}

	/// <summary>
	/// Shared handler for every OK-only message: the answer is ignored and the fields come back 0.3
	/// s later, once the message popup has gone.
	/// </summary>
	public void OnSimpleReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		StartCoroutine(coShowGUI());
	}
	private IEnumerator coShowGUI()
	{
		yield return new WaitForSeconds(0.3f);
		m_bShowInput = true;
	}

	/// <summary>
	/// SMS listening starts before the request is sent, so a code that arrives quickly still
	/// reaches OnMessage. A number under 10 characters, the empty default included, only shows an
	/// error.
	/// </summary>
	public void OnRequestSms()
	{
		if (m_phoneNo.Length < 10)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_PHONE), OnSimpleReply, this.transform, -5f);
		}
		else
		{
			Tools.ShowPopupLoading(this.transform, -10f);
			Tools.StartSmsReceive(OnMessage);

			m_client.DoRequestSms(m_myInfo, m_phoneNo, OnRequestSmsResult);
		}
	}
	/// <summary>
	/// Both outcomes end in an OK message, so the fields return through OnSimpleReply.
	/// </summary>
	public void OnRequestSmsResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			string strMsg = Tools.GetErrorMsg(ErrorMsg.SEND_SMS_OK);
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -5f);

		}
		else
		{
			string strMsg = Tools.GetErrorMsg(strError);
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -5f);
		}
	}

	/// <summary>
	/// The whole message text is stored as the certificate number, and the listening started in
	/// OnRequestSms is ended.
	/// </summary>
	public void OnMessage(string strMsg)
	{
		m_certificateNo = strMsg;
		Tools.EndSmsReceive();
	}

	////////////////////////////////////////////////////////////////////////////////////
	//	BUTTON DELEGATE
	//
	public void OnBack()
	{
		// Back asks for confirmation first; the join is abandoned only if OnQuitResult gets YES.
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		m_bShowInput = false;
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, Tools.GetErrorMsg(ErrorMsg.JOIN_QUIT_CONFIRM), OnQuitResult, this.transform, -5f);
	}

	/// <summary>
	/// The fields come back for any answer; any answer other than YES leaves the current step as it
	/// was.
	/// </summary>
	public void OnQuitResult(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		m_bShowInput = true;

		switch (answer)
		{
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
				CloseAll();
				break;
		}
	}

	/// <summary>
	/// Checks run in this order: ID format, password format, then password match. The first failure
	/// shows its message and stops, so one submit shows at most one error.
	/// </summary>
	public void OnJoin1()
	{
		m_bShowInput = false;
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		// ID 체크
		if (ValidChecker.CheckID(m_joinInfo.m_ID) == false)
		{
			string strMsg = Tools.GetErrorMsg(ErrorMsg.ERROR_EMAIL_TYPE);
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -10f);
			return;
		}

		if (ValidChecker.CheckPwd(m_joinInfo.m_Pwd) == false)
		{
			string strMsg = Tools.GetErrorMsg(ErrorMsg.ERROR_PWD_TYPE);
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -10f);
			return;
		}

		if (m_joinInfo.m_Pwd != m_joinInfo.m_PwdConfirm)
		{
			string strMsg = Tools.GetErrorMsg(ErrorMsg.ERROR_CONFIRM_PWD_NOT_MATCH);
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -10f);
			return;
		}

		m_bShowInput = false;
		m_client.DoJoin1(m_joinInfo, OnJoin1Result);
		Tools.ShowPopupLoading(this.transform, -10f);
	}

	/// <summary>
	/// On success the member number is copied from the shared m_myInfo. The ID and password are
	/// saved to Setting with auto-login on, and the panel switches to STEP_1 behind the success
	/// message.
	/// </summary>
	public void OnJoin1Result(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		m_bShowInput = true;

		if (bSuccess)
		{
			m_joinInfo.m_no = m_myInfo.m_no;

			m_setting.m_ID = m_joinInfo.m_ID;
			m_setting.m_Pwd = m_joinInfo.m_Pwd;
			m_setting.m_autoLogin = 1;
			m_setting.Save();

			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_SUCCESS), OnSimpleReply, this.transform, -10f);
			ShowStep(STEP_1);
		}
		else
		{
			string strMsg = Tools.GetErrorMsg(strError);
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -10f);
		}
	}

	/// <summary>
	/// Order of checks: non-empty name, gender chosen, 8-character birthday code, age at least 14,
	/// both regions picked. Each failure returns before any request is sent.
	/// </summary>
	public void OnJoin2()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		if (m_joinInfo.m_name.Length <= 0)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_NAME), OnSimpleReply, this.transform, -5f);
			return;
		}

		// gender
		if (m_gender[0].controlState != UIButton.CONTROL_STATE.DISABLED
		 && m_gender[1].controlState != UIButton.CONTROL_STATE.DISABLED)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_GENDER), OnSimpleReply, this.transform, -5f);
			return;
		}
		// Neither button DISABLED means no choice. Gender is 0 when button 0, the one OnGenderM
		// selects, is DISABLED, and 1 otherwise.
		m_joinInfo.m_gender = m_gender[0].controlState == UIButton.CONTROL_STATE.DISABLED ? (short)0 : (short)1;

		// Month and day are stored zero-padded from the selector index (seq 2 becomes "03"), which
		// keeps each of them at two characters.
		if (m_joinInfo.GetBirthdayCode().Length != 8)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_BIRTHDAY), OnSimpleReply, this.transform, -5f);
			return;
		}

		// 나이 체크
		System.DateTime tmBirth = new System.DateTime(Tools.GetIntVal(m_joinInfo.m_birthdayY, 0), Tools.GetIntVal(m_joinInfo.m_birthdayM, 0), Tools.GetIntVal(m_joinInfo.m_birthdayD, 0));
		if (Tools.GetAge(tmBirth) < 14)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_AGE), OnSimpleReply, this.transform, -5f);
			return;
		}
		
		// -1 is the "not picked" value that OnInputAddr1 and OnInputAddr2 write before opening
		// their selectors, so cancelling a selector leaves it at -1.
		if (m_joinInfo.m_addr1 == -1
		 || m_joinInfo.m_addr2 == -1)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_LOCATION), OnSimpleReply, this.transform, -5f);
			return;
		}

		// OnJoin2Result closes the loading overlay shown below.
		m_client.DoJoin2(m_joinInfo, OnJoin2Result);
		
		m_bShowInput = false;		
		Tools.ShowPopupLoading(this.transform, -10f);
	}

	/// <summary>
	/// On success the member number is refreshed from m_myInfo and login starts at once.
	/// </summary>
	public void OnJoin2Result(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			m_joinInfo.m_no = m_myInfo.m_no;
			DoLogin();
		}
		else
		{
			Tools.ClosePopupLoading();

			string strMsg = Tools.GetErrorMsg(strError);
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -10f);
		}
	}

	/// <summary>
	/// Once both length checks pass, SMS listening is stopped right after the request is sent,
	/// whatever the outcome.
	/// </summary>
	public void OnJoin3()
	{
		if (m_phoneNo.Length < 10)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_PHONE), OnSimpleReply, this.transform, -5f);
			return;
		}

		if (m_certificateNo.Length < 4)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_CERTIFICATE_NO), OnSimpleReply, this.transform, -5f);
			return;
		}

		m_client.DoSmsCertificate(m_joinInfo, m_phoneNo, m_certificateNo, OnJoin3Result);
		Tools.ShowPopupLoading(this.transform, -10f);

		Tools.EndSmsReceive();
	}

	/// <summary>
	/// On success the loading overlay stays up through DoLogin and OnLoginResult closes it; on
	/// failure it is closed here.
	/// </summary>
	public void OnJoin3Result(bool bSuccess, string strError)
	{
		if (bSuccess)
		{
			DoLogin();
		}
		else
		{
			Tools.ClosePopupLoading();

			string strMsg = Tools.GetErrorMsg(strError);
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -10f);
		}
	}
	/// <summary>
	/// Skipping phone verification still logs in with the account that the earlier steps created.
	/// </summary>
	public void OnCancelJoin3()
	{
		Tools.EndSmsReceive();

		Tools.ShowPopupLoading(this.transform, -10f);
		DoLogin();
	}

	/// <summary>
	/// The login request itself is sent from OnGetGCMKey. That callback is set on the listener
	/// before register is called, so the registration answer reaches it.
	/// </summary>
	private void DoLogin()
	{
		CheckFirstJoin		check = new CheckFirstJoin();

		check.Check();

		GoogleCloudMessagingEventListener		listener = Tools.GetGCMEventListener();
		listener.SetDel(OnGetGCMKey);

		GoogleCloudMessaging.register(GameDefine.GCM_SENDER_ID);

		GlobalMgr.CallNativeFunc("CashTreeComplete", "Signup", "email");
	}

	/// <summary>
	/// The key is saved to Setting only on success; on failure login still goes ahead with the
	/// fixed string "NODATA".
	/// </summary>
	public void OnGetGCMKey(bool bSuccess, string strKey)
	{
		if (bSuccess)
		{
			m_setting.m_GCMRegKey = strKey;
			m_client.DoLogin(m_joinInfo.m_ID, m_joinInfo.m_Pwd, strKey, OnLoginResult);
		}
		else
		{
			// 실패했으니 키값은 설정안한걸로
			m_client.DoLogin(m_joinInfo.m_ID, m_joinInfo.m_Pwd, "NODATA", OnLoginResult);
		}
	}

	/// <summary>
	/// m_intro stays usable after CloseAll because coClose waits 0.5 s before destroying the
	/// object. On failure the error is shown and the user stays on the current step.
	/// </summary>
	public void OnLoginResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			CloseAll();
			GlobalMgr.CallNativeFunc("CashTreeComplete", "DailyLogin", "1");

			m_setting.m_ID = m_joinInfo.m_ID;
			m_setting.m_Pwd = m_joinInfo.m_Pwd;
			m_setting.m_autoLogin = 1;

			m_setting.Save();

			m_intro.ReadyGoLobby();
		}
		else
		{
			m_bShowInput = false;
			string strMsg = Tools.GetErrorMsg(strError);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnSimpleReply, this.transform, -10f);
		}
	}

	/// <summary>
	/// Changing the year clears the chosen day, because OnInputBirthdayD builds the day list from
	/// the year and month; the month is kept.
	/// </summary>
	public void OnInputBirthdayY()
	{
		MakeInputDefaultState();
		m_btnBirthdayY.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput = false;
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(CalenderDB.GetYearList(), OnSelectBirthdayY, this.transform, true, true);

		m_txtBirthdayD.Text = string.Empty;
		m_joinInfo.m_birthdayD = string.Empty;
	}

	/// <summary>
	/// bSelect false means cancel, which keeps the old value; in both cases the button mark is
	/// cleared and the fields return. The year is stored as the selector's displayed text.
	/// </summary>
	public void OnSelectBirthdayY(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();

		if (bSelect)
		{
			m_joinInfo.m_birthdayY = strDesc;
			m_txtBirthdayY.Text = m_joinInfo.m_birthdayY;
		}

		m_bShowInput = true;
	}

	public void OnInputBirthdayM()
	{
		MakeInputDefaultState();
		m_btnBirthdayM.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput = false;
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(CalenderDB.GetMonthList(), OnSelectBirthdayM, this.transform, false, false);

		m_txtBirthdayD.Text = string.Empty;
		m_joinInfo.m_birthdayD = string.Empty;
	}

	/// <summary>
	/// Stored from the index: seq 0 gives "01" and seq 11 gives "12".
	/// </summary>
	public void OnSelectBirthdayM(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();

		if (bSelect)
		{
			m_joinInfo.m_birthdayM = (seq + 1).ToString("00");
			m_txtBirthdayM.Text = m_joinInfo.m_birthdayM;
		}

		m_bShowInput = true;
	}

	/// <summary>
	/// A day can be chosen only after a month. The list is built from the chosen year and month,
	/// and the day is later stored as seq + 1, so seq 6 gives "07".
	/// </summary>
	public void OnInputBirthdayD()
	{
		if (m_joinInfo.m_birthdayM == null
		 || m_joinInfo.m_birthdayM.Length == 0)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_YMD_SEQ), OnSimpleReply, this.transform, -5f);
			return;
		}

		MakeInputDefaultState();
		m_btnBirthdayD.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput = false;
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(CalenderDB.GetDateList(Tools.GetIntVal(m_joinInfo.m_birthdayY, 0), Tools.GetIntVal(m_joinInfo.m_birthdayM, 0)), OnSelectBirthdayD, this.transform, false, true);
	}

	public void OnSelectBirthdayD(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();

		if (bSelect)
		{
			m_joinInfo.m_birthdayD = (seq + 1).ToString("00");
			m_txtBirthdayD.Text = m_joinInfo.m_birthdayD;
		}

		m_bShowInput = true;
	}

	/// <summary>
	/// A new first region always clears both regions and their labels, because the second-level
	/// list depends on the first.
	/// </summary>
	public void OnInputAddr1()
	{
		m_joinInfo.m_addr1 = -1;
		m_joinInfo.m_addr2 = -1;
		m_txtLocation1.Text = string.Empty;
		m_txtLocation2.Text = string.Empty;

		MakeInputDefaultState();
		m_btnLocation1.SetControlState(UIButton.CONTROL_STATE.DISABLED);

		m_bShowInput = false;
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_global.m_address.GetAddressList1(), OnSelectAddr1, this.transform, false, true);
	}

	/// <summary>
	/// The selector index itself becomes the region code and is also used to look up the label.
	/// </summary>
	public void OnSelectAddr1(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();

		if (bSelect)
		{
			m_joinInfo.m_addr1 = (short)seq;
			m_txtLocation1.Text = m_global.m_address.GetAddr1(seq);
		}
		m_bShowInput = true;
	}

	/// <summary>
	/// Needs a first region; the list and the label are both looked up under m_addr1.
	/// </summary>
	public void OnInputAddr2()
	{
		if (m_joinInfo.m_addr1 == -1)
		{
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.JOIN_ERR_LOCATION_SEQ), OnSimpleReply, this.transform, -5f);
			return;
		}

		m_joinInfo.m_addr2 = -1;
		m_txtLocation2.Text = string.Empty;

		MakeInputDefaultState();
		m_btnLocation2.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		
		m_bShowInput = false;
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_global.m_address.GetAddressList2(m_joinInfo.m_addr1), OnSelectAddr2, this.transform, false, true);
	}

	public void OnSelectAddr2(bool bSelect, int seq, string strDesc)
	{
		MakeInputDefaultState();

		if (bSelect)
		{
			m_joinInfo.m_addr2 = (short)seq;
			m_txtLocation2.Text = m_global.m_address.GetAddr2(m_joinInfo.m_addr1, seq);
		}
		m_bShowInput = true;
	}

	/// <summary>
	/// The chosen button goes DISABLED and the other goes NORMAL; OnJoin2 reads exactly this state.
	/// </summary>
	public void OnGenderM()
	{
		m_gender[0].SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_gender[1].SetControlState(UIButton.CONTROL_STATE.NORMAL);

		m_joinInfo.m_gender = 0;
	}

	public void OnGenderF()
	{
		m_gender[1].SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_gender[0].SetControlState(UIButton.CONTROL_STATE.NORMAL);

		m_joinInfo.m_gender = 1;
	}

	/// <summary>
	/// Escape acts only on step 0; on later steps, where the account already exists, it is ignored.
	/// </summary>
	public override void OnEscape()
	{
		if (m_step == STEP_0)
			OnBack();
	}
}
