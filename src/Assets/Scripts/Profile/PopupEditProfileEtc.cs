/*
 * Shows a popup with a free-text box for a profile's extra text, drawn with Unity's immediate-mode
 * GUI over a sprite area. Show copies the current text into the edit buffer and wires the update
 * button. Start waits half a second, then measures the sprite to place the box. OnUpdateETC
 * rejects empty text, writes the new text into the profile while keeping the old one, and sends
 * it; a failure restores the old text, and success refreshes the parent screen and closes the
 * popup.
 */
using UnityEngine;
using System.Collections;

public class PopupEditProfileEtc : UIPopup {
	public const int	MAX_LEN = 500;
	const float			MIN_HEIGHT = 2.8f;
	const float			CONTENTS_WIDTH = 5.3f;
	
	public    GameObject m_goPopup;

	public UIButton		m_btnUpdate;

	Profile				m_profile;
	GlobalMgr 			m_global;
	ClientMgr			m_client;
	UIProfile			m_uiProfile;
	UIListItem			m_item;

	public SimpleSprite m_textArea;
	public GUISkin		m_guiSkin;

	/// <summary>
	/// Gates OnGUI drawing. It is turned off while a message or loading popup is up and turned back
	/// on by OnSimpleReply once a message is dismissed.
	/// </summary>
	bool				m_bShowInput = false;
	Rect				m_rcTextArea = new Rect();
	string				m_inputString = string.Empty;
	string				m_savedEtc;

	void Start() {
		// 입력 필드를 설정
		GUISkinManager skinMgr = GUISkinManager.GetMgr();
		m_guiSkin = skinMgr.m_skinInput;

		m_goPopup.animation.Play("Appear4Way");
		StartCoroutine( showInputField() );
	}

	// 입력 필드 그리기
	void OnGUI() {
		if( m_bShowInput == false ) return;
		
		// 입력 필드 설정
		GUI.skin = m_guiSkin;
		
		// input field를 그리자

		GUI.SetNextControlName("inputField");
		// The text area caps input at MAX_LEN, 500 characters, and its return value replaces the
		// buffer each frame; focusing it every frame keeps the keyboard on it.
		m_inputString = GUI.TextArea(m_rcTextArea, m_inputString, MAX_LEN);

		// 바로 포커스를 주자.
		GUI.FocusControl("inputField");
	}

	// 입력 필드 출력
	IEnumerator showInputField() {
		yield return new WaitForSeconds(0.5f);
		
		m_rcTextArea = Tools.GetSpriteGUIRect(m_textArea);
		m_bShowInput = true;
	}

	// 팝업 생성 및 보여줌
	public void Show(Profile obj, Transform transParent, float zGap, UIProfile parent)
	{		
		m_profile = obj;
		m_uiProfile = parent;
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		// The button calls OnUpdateETC by method name, so renaming that method breaks the binding.
		m_btnUpdate.scriptWithMethodToInvoke = this;
		m_btnUpdate.methodToInvoke = "OnUpdateETC";
		
		m_goPopup.transform.localScale = new Vector3(0f, 0f, 1f);
		name = "PopupEditProfileETC";
		transform.position = new Vector3(0f, 0f, transParent.position.z + zGap);
		
		m_inputString = m_profile.m_etc;
		m_global.AddPopup(this);
	}

	public void OnUpdateETC() {
		// close showinginput field
		m_bShowInput = false;
		
		// validation check
		if (m_inputString.Length <= 0)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(ErrorMsg.PROFILE_EDIT_EMPTY), OnSimpleReply, transform, -5f);
			return;
		}
		
		// The previous text is kept so a failed update can put it back into the profile.
		m_savedEtc = m_profile.m_etc;
		m_profile.m_etc = m_inputString;
		
		Tools.ShowPopupLoading(transform, -10f);
		m_client.DoUpdateProfileETC(m_profile, OnUpdateProfileResult);
	}
	
	public void OnUpdateProfileResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		if ( bSuccess )
		{
			OnClose();			
		}
		else
		{
			m_profile.m_etc = m_savedEtc;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(strError), OnSimpleReply, transform, -5f);
		}
	}
	
	public void OnSimpleReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		m_bShowInput = true;
	}
	
	public void OnClose() {
		m_bShowInput = false;
		m_uiProfile.Refresh();
		m_global.PopPopup();
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		StartCoroutine(coClose());
	}
	
	IEnumerator coClose()
	{
		m_goPopup.animation.Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
	}
	
	public override void OnEscape()
	{
		OnClose();		
	}
}
