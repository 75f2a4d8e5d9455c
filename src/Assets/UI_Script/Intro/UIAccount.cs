/*
 * Account recovery popup: name and mobile find an ID, while ID and mobile find a password. Each
 * field button opens the on-screen keyboard and sets m_inputMode. Update polls it through
 * CheckKeyboard, mirroring the text into the matching label, committing it to m_user on done and
 * clearing it on cancel. The find buttons send m_user to the client, and OnSearchResult reports
 * the outcome.
 */
using UnityEngine;
using System.Collections;

public class UIAccount : UIPopup {
	/// <summary>
	/// IM_NONE means no keyboard session is active, so CheckKeyboard does nothing.
	/// </summary>
	private enum INPUT_MODE {
		IM_NONE,
		IM_ID_NAME,
		IM_ID_MOBILE,
		IM_PWD_ID,
		IM_PWD_MOBILE
	}
	private enum SEARCH_MODE {
		SM_NONE,
		SM_ID,
		SM_PWD
	}

	public GameObject	m_goPopup;
	
	public UIButton		m_btnIDName;
	public SpriteText	m_txtIDName;
	public UIButton		m_btnIDMobile;
	public SpriteText	m_txtIDMobile;
	public UIButton		m_btnPWDID;
	public SpriteText	m_txtPWDID;
	public UIButton		m_btnPWDMobile;
	public SpriteText	m_txtPWDMobile;

	private GlobalMgr		m_global;
	private UserInfo		m_myInfo;
	private Setting			m_setting;
	private ClientMgr		m_client;
	
	private TouchScreenKeyboard m_keyBoard;
	private INPUT_MODE		m_inputMode;
	private SEARCH_MODE		m_searchMode;
	/// <summary>
	/// Holds the committed values. Both mobile fields write the same m_phoneNo, so the last one
	/// committed is used by either search.
	/// </summary>
	private UserInfo		m_user = new UserInfo();
	
	private void Init() {
		m_global			= GlobalMgr.instance;
		m_myInfo			= m_global.m_myInfo;
		m_setting			= Setting.instance;
		m_client			= m_global.GetClientMgr();
	}

	/// <summary>
	/// Returns all four field buttons to normal; the active field is marked by disabling its
	/// button.
	/// </summary>
	private void MakeInputDefaultState() {
		m_btnIDName.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		m_btnIDMobile.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		m_btnPWDID.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		m_btnPWDMobile.SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}

	public void OnInputID_Name() {
		MakeInputDefaultState();
		m_btnIDName.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		// Email-style keyboard with autocorrection on, single line, not secure; the mobile fields
		// use a phone pad with autocorrection off.
		m_keyBoard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.EmailAddress, true, false, false, false, "");
		m_inputMode = INPUT_MODE.IM_ID_NAME;
	}
	public void OnInputID_Mobile() {
		MakeInputDefaultState();
		m_btnIDMobile.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_keyBoard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.PhonePad, false, false, false);
		m_inputMode = INPUT_MODE.IM_ID_MOBILE;
	}
	public void OnInputPWD_ID() {
		MakeInputDefaultState();
		m_btnPWDID.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_keyBoard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.EmailAddress, true, false, false, false, "");
		m_inputMode = INPUT_MODE.IM_PWD_ID;
	}
	public void OnInputPWD_Mobile() {
		MakeInputDefaultState();
		m_btnPWDMobile.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_keyBoard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.PhonePad, false, false, false);
		m_inputMode = INPUT_MODE.IM_PWD_MOBILE;
	}

	public void CheckKeyboard() {
		if(null == m_keyBoard) {
			return;
		}
		if(INPUT_MODE.IM_NONE == m_inputMode) {
			return;
		}

		SpriteText sptVictim = null;
		switch(m_inputMode) {
		case INPUT_MODE.IM_ID_NAME:
			sptVictim = m_txtIDName;
			break;
		case INPUT_MODE.IM_ID_MOBILE:
			sptVictim = m_txtIDMobile;
			break;
		case INPUT_MODE.IM_PWD_ID:
			sptVictim = m_txtPWDID;
			break;
		case INPUT_MODE.IM_PWD_MOBILE:
			sptVictim = m_txtPWDMobile;
			break;
		}

		// Escape키로 빠져나옴
		if(m_keyBoard.wasCanceled) {
			switch(m_inputMode) {
			case INPUT_MODE.IM_ID_NAME:
				m_user.m_name = "";
				break;
			case INPUT_MODE.IM_ID_MOBILE:
				m_user.m_phoneNo = "";
				break;
			case INPUT_MODE.IM_PWD_ID:
				m_user.m_ID = "";
				break;
			case INPUT_MODE.IM_PWD_MOBILE:
				m_user.m_phoneNo = "";
				break;
			}

			sptVictim.Text = "";
			m_inputMode = INPUT_MODE.IM_NONE;
			m_keyBoard = null;

			MakeInputDefaultState();
			return;
		}

		// 계속해서 결과 반영
		string strText = m_keyBoard.text;
		sptVictim.Text = strText;

		// 입력마치기
		if(m_keyBoard.done) {
			switch(m_inputMode) {
			case INPUT_MODE.IM_ID_NAME:
				m_user.m_name = strText;
				break;
			case INPUT_MODE.IM_PWD_ID:
				m_user.m_ID = strText;
				break;
			case INPUT_MODE.IM_ID_MOBILE:
			case INPUT_MODE.IM_PWD_MOBILE:
				m_user.m_phoneNo = strText;
				break;
			}

			m_inputMode = INPUT_MODE.IM_NONE;
			m_keyBoard = null;

			MakeInputDefaultState();
		}
	}

	void Update() {
		CheckKeyboard();
	}

	public void ShowPopup(Transform transParent, float zDelta) {
		Init();

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		StartCoroutine( coOpen() );

		transform.position = new Vector3(0.0f, 0.0f, transParent.position.z + zDelta);

		m_goPopup.transform.localScale = new Vector3(0.0f, 0.0f, 1f);

		name = "PopupAccount";
	}
	/// <summary>
	/// Coroutines run synchronously until their first yield, so AddPopup happens during ShowPopup.
	/// The zero scale set there keeps the popup invisible for the 0.02-second wait before the
	/// appear animation.
	/// </summary>
	private IEnumerator coOpen() {
		m_global.AddPopup(this);

		yield return new WaitForSeconds(0.02f);
		m_goPopup.animation.Play("Appear4Way");
	}

	public void OnBack() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);

		m_global.PopPopup();

		StartCoroutine(coClose());
	}

	private IEnumerator coClose() {
		m_goPopup.animation.Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);

		DestroyImmediate(gameObject);
	}

	public void OnClickFindID() {
		// Both values must be committed; otherwise the tap does nothing and shows no message.
		if(0 >= m_user.m_name.Length) {
			return;
		}
		if(0 >= m_user.m_phoneNo.Length) {
			return;
		}

		// Remembered so that the shared OnSearchResult knows which message to show.
		m_searchMode = SEARCH_MODE.SM_ID;
		Tools.ShowPopupLoading(transform, -10.0f);
		m_client.DoSearchID(m_user, OnSearchResult);
	}
	
	public void OnClickFindPWD() {
		if(0 >= m_user.m_ID.Length) {
			return;
		}
		if(0 >= m_user.m_phoneNo.Length) {
			return;
		}
		
		m_searchMode = SEARCH_MODE.SM_PWD;
		Tools.ShowPopupLoading(transform, -10.0f);
		m_client.DoSearchPWD(m_user, OnSearchResult);
	}

	/// <summary>
	/// An ID search shows the server output directly; a password search shows a fixed SMS-sent
	/// message instead. Failures show the mapped error message.
	/// </summary>
	public void OnSearchResult(bool bSuccess, string strOutput) {
		Tools.ClosePopupLoading();
		if(true == bSuccess) {
			switch(m_searchMode) {
			case SEARCH_MODE.SM_ID:
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strOutput, null, transform, -10.0f);
				break;
			case SEARCH_MODE.SM_PWD:
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(ErrorMsg.SEND_INFO_VIA_SMS), null, transform, -10.0f);
				break;
			}
		}
		else {
			Tools.ClosePopupLoading();
			string strMsg = Tools.GetErrorMsg(strOutput);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, null, this.transform, -10.0f);
		}
	}

	public override void OnEscape() {
		OnBack();
	}

}
