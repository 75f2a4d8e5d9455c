/*
 * Popup where the player picks an area and an age range before sending a super invite. CheckShow
 * suppresses the popup for DONT_SHOW_GAP hours after the player chooses to hide it. ShowPopup
 * gates on CheckShow, resets the conditions, registers with the popup stack and binds the buttons
 * by name. The selectors write the chosen codes into m_conditionArea and m_conditionAge. OnOK then
 * checks both, asks for confirmation and sends DoSuperInvite, and every result ends in OnClose.
 */
using System.Collections;
using UnityEngine;

public class PopupSuperInviteFriend : UIPopup {
	public const int DONT_SHOW_GAP = 24;

	public GameObject m_goPopup;
	public UIButton m_btnArea;
	public SpriteText m_txtArea;
	public UIButton m_btnAge;
	public SpriteText m_txtAge;
	public UIButton m_btnClose;
	public UIButton m_btnOK;
	public UIButton m_btnHide24;

	private GlobalMgr m_global;
	private ClientMgr m_client;
	private int m_conditionArea;
	private int m_conditionAge;
	private LobbyMgr.delPopupClose m_del;

	private void Init () {
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		// Code 0 means nothing is chosen yet. The labels start at the code 0 descriptions, and
		// OnOK refuses to continue while either value is 0.
		m_conditionArea = 0;
		m_conditionAge = 0;

		m_txtArea.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AREA, 0);
		m_txtAge.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE, 0);
	}


	/// <summary>
	/// Compares now with the time saved by OnHide24. If the popup was hidden at 10:00, then at
	/// 20:00 the gap is 10 hours, which is under 24, so it stays hidden. A saved time later than
	/// now also gives false.
	/// </summary>
	public static bool CheckShow () {
		Setting setting = Setting.instance;
		System.DateTime now = System.DateTime.Now;
		
		System.TimeSpan TimeCheck = now - setting.m_hideInfo[0];
		if ( TimeCheck.TotalHours < DONT_SHOW_GAP) {
			return false;
		}
		return true;
	}


	/// <summary>
	/// When CheckShow fails, the object is destroyed at once and false is returned, so m_del is
	/// never called on that path.
	/// </summary>
	public bool ShowPopup (Transform transParent, float zPos, LobbyMgr.delPopupClose del) {
		m_del = del;
		if (!CheckShow()) {
			DestroyImmediate(gameObject, false);
			return false;
		}

		Init();

		transform.position = new Vector3(0f, 0f, transParent.position.z + zPos);
		m_goPopup.animation.Play("PopupAppearVertical");

		m_global.AddPopup(this);

		m_btnArea.scriptWithMethodToInvoke = this;
		m_btnAge.scriptWithMethodToInvoke = this;
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnHide24.scriptWithMethodToInvoke = this;

		m_btnArea.methodToInvoke = "OnClickArea";
		m_btnAge.methodToInvoke = "OnClickAge";
		m_btnOK.methodToInvoke = "OnOK";
		m_btnClose.methodToInvoke = "OnClose";
		m_btnHide24.methodToInvoke = "OnHide24";

		return true;
	}

	public void OnOK () {
		string strMsg = "";
		ErrorMsg msg = ErrorMsg.instance;
		if (m_conditionArea == 0) {
			strMsg = msg.GetMsg((-9100001).ToString());
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
											   strMsg,
											   null,
											   this.transform,
											   -3f
											   );
			return;
		}
		if (m_conditionAge == 0) {
			strMsg = msg.GetMsg((-9100002).ToString());
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
											   strMsg,
											   null,
											   this.transform,
											   -3f
											   );
			return;
		}

		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO,
										   Tools.GetErrorMsg((3000002)),
										   OnConfirmReply,
										   this.transform,
										   -5f
										   );
	}
	/// <summary>
	/// Only yes sends the invite; any other answer just dismisses the confirmation.
	/// </summary>
	public void OnConfirmReply (UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		switch (answer) {
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
				Tools.ShowPopupLoading(this.transform, -5f);
				m_client.DoSuperInvite(m_global.m_myInfo, m_global.m_myCharInfo, m_conditionArea, m_conditionAge, new ClientMgr.delReturn(OnInviteResult));
				break;
		}
	}
	public void OnInviteResult (bool bSuccess, string strError) {
		Tools.ClosePopupLoading();
		if (bSuccess) {
			m_global.m_myCharInfo.m_showSuperinvite = false;

			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
											   ErrorMsg.instance.GetMsg(3000001),
											   OnResultReply,
											   this.transform,
											   -5f
											   );
		}
		else {
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
											   ErrorMsg.instance.GetMsg(strError),
											   OnResultReply,
											   this.transform,
											   -5f
											   );
		}
	}
	public void OnResultReply (UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		OnClose();
	}
	public void OnHide24 () {
		Setting setting = Setting.instance;
		setting.m_hideInfo[0] = System.DateTime.Now;
		setting.Save();
		OnClose();
	}
	/// <summary>
	/// m_del runs before the popup leaves the stack and before the 0.1 second close animation, so
	/// the callback runs while this popup is still on screen.
	/// </summary>
	public void OnClose () {
		if (m_del != null) {
			m_del.Invoke();
		}

		m_global.PopPopup();

		StartCoroutine(coClose());
	}
	IEnumerator coClose () {
		m_goPopup.animation.Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.1f);
		DestroyImmediate(gameObject);
	}
	public override void OnEscape () {
		OnClose();
		return;
	}
	/// <summary>
	/// Reached when CheckAuthState fails; it opens the Profile scene for the player's own profile.
	/// </summary>
	public void OnReply (UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		m_global.m_showProfile.m_no = m_global.m_myInfo.m_no;
		m_global.GoScene("Profile");
	}

	public void OnClickArea () {
		if (!CheckAuthState()) {
			ErrorMsg msg = ErrorMsg.instance;
			string strMsg = msg.GetMsg(2002001);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
											   strMsg,
											   OnReply,
											   this.transform,
											   -3f
											   );
			return;
		}
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AREA),
							 OnSelectArea,
							 this.transform
							 );
	}
	public void OnSelectArea (bool bSelect, int code, string strDesc) {
		if (bSelect) {
			m_conditionArea = code;
			m_txtArea.Text = strDesc;
		}
	}
	public void OnClickAge () {
		if (!CheckAuthState()) {
			ErrorMsg msg = ErrorMsg.instance;
			string strMsg = msg.GetMsg(2002001);
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
											   strMsg,
											   OnReply,
											   this.transform,
											   -3f
											   );
			return;
		}

		UIScrollSelector selector = Tools.ShowSelector();
		// Minor players pick from the minor age range table instead of the regular one.
		if (m_global.m_myInfo.m_bMinorAge) {
			selector.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE_MINOR),
								 OnSelectAge,
								 this.transform
								 );
		}
		else {
			selector.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE),
								 OnSelectAge,
								 this.transform
								 );
		}
	}
	public void OnSelectAge (bool bSelect, int code, string strDesc) {
		if (bSelect) {
			m_conditionAge = code;
			m_txtAge.Text = strDesc;
		}
	}

	private bool CheckAuthState () {
		return true;
	}
}
