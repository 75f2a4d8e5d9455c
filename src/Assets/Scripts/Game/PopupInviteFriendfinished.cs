/*
 * Popup with close, profile and send-message buttons. ShowPopup registers it with GlobalMgr,
 * places it under the given parent at a z offset, flattens it to zero height for the appear
 * animation that Start plays, and binds each button to a method by name. Closing plays the
 * disappear animation, pops it from GlobalMgr and destroys it.
 */
using UnityEngine;
using System.Collections;

public class PopupInviteFriendfinished : UIPopup 
{
	public GameObject 		m_goPopup;
	public UIButton 		m_btnX;
	public UIButton 		m_btnExit;
	public UIButton 		m_btnProfile;
	public UIButton 		m_btnSendMsg;
	

	private GlobalMgr		m_global;
	private bool			m_bSendMsg;
	
	// ====================================

	private void Start()
	{
		m_goPopup.animation.Play("PopupAppearVertical");
	}

	public void ShowPopup(Transform transParent, float zDeltaPos)
	{
		m_global = GlobalMgr.instance;
		
		m_global.AddPopup(this);
		
		transform.parent = transParent;
		transform.position = new Vector3(0.0f, 0.0f, transParent.position.z + zDeltaPos);

		m_goPopup.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		
		m_btnX.scriptWithMethodToInvoke = this;		
		m_btnExit.scriptWithMethodToInvoke = this;		
		m_btnSendMsg.scriptWithMethodToInvoke = this;	
		m_btnProfile.scriptWithMethodToInvoke = this;
		
		// The buttons find these methods by name, so renaming OnClose, OnSendMsg or OnProfile
		// stops the buttons from calling them.
		m_btnX.methodToInvoke = "OnClose";
		m_btnExit.methodToInvoke = "OnClose";
		m_btnSendMsg.methodToInvoke = "OnSendMsg";	
		m_btnProfile.methodToInvoke = "OnProfile";
	}
	
	
	public void OnProfile()
	{
		// Opens the player's own profile with a scene history holding only Lobby, and switches the
		// music.
		m_global.m_showProfile.m_no = m_global.m_myInfo.m_no;
		m_global.ClearSceneHistory();
		m_global.AddSceneName("Lobby");
		m_global.GoScene("Profile");
		
		Tools.PlayBGM(0);
	}
	
	public void OnSendMsg()
	{
		GameObject prefSendMsg = (GameObject) Resources.Load("Game/pref/prefPopupSendMsg");
		GameObject goPopup = (GameObject) Instantiate(prefSendMsg);
		PopupSendMsg popup = goPopup.GetComponent<PopupSendMsg>();
		
		popup.Show (m_global.m_targetUser.m_no, this, transform, -20.0f);
	}
	
	public void OnSendMsgSuccess()
	{
		m_bSendMsg = true;
		// Disabling the button prevents a second message from this popup.
		m_btnSendMsg.SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}
	
	public void OnClose()
	{
		
		StartCoroutine(coClose());
	}
	
	private IEnumerator coClose()
	{
		m_goPopup.animation.Play("PopupDisappearVertical");
		
		yield return new WaitForSeconds(0.5f);
		
		m_global.PopPopup();
		DestroyImmediate(gameObject, false);
	}

	public override void OnEscape ()
	{
		OnClose ();
	}
}
