/*
 * Small popup with an OK button or yes/no buttons, whose message is either a frame of a text image
 * or a string. Both ShowPopup overloads set the type and callback, show the matching button group,
 * place the popup relative to a parent's depth and register it with GlobalMgr. Each answer pops
 * the popup and calls the callback if one is set. It then plays a disappear animation and destroys
 * the object after half a second.
 */
using UnityEngine;

public class UICommonPopupSmall : UIPopup
{
	//--------------------------------------------
	
	public enum POPUP_ANSWER_TYPE
	{
		PAT_OK,
		PAT_YES,
		PAT_NO
	}
	
	public enum POPUP_TYPE
	{
		PT_OK,
		PT_YES_NO
	}
	
	public delegate void OnReply( POPUP_ANSWER_TYPE answer );
	
	//--------------------------------------------

	public const int POPUP_TEXT_QUIT_APP		= 0;	// 게임을 종료하시겠습니까?
	public const int POPUP_TEXT_QUIT_GAME		= 1;	// 현재 게임에서 나가시겠습니까?
	public const int POPUP_TEXT_QUIT_GF			= 2;	// 친구를 삭제하시겠습니까?
	public const int POPUP_TEXT_QUIT_BUY_COMPLETE = 3;	// 구입하시겠습니까?
	
	//--------------------------------------------	
	private OnReply			m_del;
	private POPUP_TYPE		m_type;
	
	public SpriteText		m_txt1;
	public SpriteText		m_txt2;
	public PackedSprite		m_imgText;

	public GameObject		m_uiOK;
	public GameObject		m_uiYesNo;
	
	public UIButton			m_btnOK;
	public UIButton			m_btnNo;
	public UIButton			m_btnYes;
	
	private GlobalMgr m_global;

	//------------------------------

	// 작은 팝업 : 텍스트 이미지 사용
	public void ShowPopup( POPUP_TYPE type, int textSeq, OnReply del, Transform transParent, float zPos )
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_OPEN );
		
		m_type = type;
		m_del = del;
		
		m_txt1.Hide( true );
		m_txt2.Hide( true );
		m_imgText.Hide( false );
		
        // textSeq picks the frame within animation 0 of m_imgText.
        m_imgText.PlayAnim( 0, textSeq );

        m_global = GlobalMgr.instance;
		
		switch( m_type )
		{
			case POPUP_TYPE.PT_OK:
				m_uiOK.SetActive( true );
				m_uiYesNo.SetActive( false );
				break;
			
			case POPUP_TYPE.PT_YES_NO:
				m_uiOK.SetActive( false );
				m_uiYesNo.SetActive( true );
				break;
		}
		
		// Depth is relative to the parent: a parent at z -5 with zPos -10 places the popup at z
		// -15.
		transform.position = new Vector3( 0f, 0f, transParent.position.z + zPos );
		
		animation.Play( "PopupAppearVertical" );
		gameObject.name = "Popup";
		
		// 버튼 연결		
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnNo.scriptWithMethodToInvoke = this;
		m_btnYes.scriptWithMethodToInvoke = this;
		
        m_btnOK.methodToInvoke = "OnOK";
        m_btnNo.methodToInvoke = "OnNo";
        m_btnYes.methodToInvoke = "OnYes";
        
        m_global.AddPopup( this );
	}
	
	// 작은 팝업 : 텍스트 문자열 사용
	public void ShowPopup( POPUP_TYPE type, string strText, OnReply del, Transform transParent, float zPos )
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_OPEN );
		// A backslash in the text marks a line break, so "A\B" shows as two lines.
		strText = strText.Replace( "\\", "\n" );
		
		m_type = type;
		m_del = del;

		// Both text components get the same string and are both shown.
		m_txt1.Text = strText;
		m_txt2.Text = strText;
		
		m_txt1.Hide( false );
		m_txt2.Hide( false );
		
		m_imgText.Hide( true );
		
		m_global = GlobalMgr.instance;
		
		switch( m_type )
		{
			case POPUP_TYPE.PT_OK:
				m_uiOK.SetActive( true );
				m_uiYesNo.SetActive( false );
				break;
			
			case POPUP_TYPE.PT_YES_NO:
				m_uiOK.SetActive( false );
				m_uiYesNo.SetActive( true );
				break;
		}
		
		transform.position = new Vector3( 0f, 0f, transParent.position.z + zPos );
		
		animation.Play( "PopupAppearVertical" );
		gameObject.name = "Popup";
		
		// 버튼 연결		
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnNo.scriptWithMethodToInvoke = this;
		m_btnYes.scriptWithMethodToInvoke = this;
		
        m_btnOK.methodToInvoke = "OnOK";
        m_btnNo.methodToInvoke = "OnNo";
        m_btnYes.methodToInvoke = "OnYes";
       
        m_global.AddPopup( this );
	}

	public void OnOK()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		m_global.PopPopup();
		
		if( m_del != null )
		{
			m_del( POPUP_ANSWER_TYPE.PAT_OK );
		}
		
		ClosePopup();
	}
	
	public void OnYes()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		m_global.PopPopup();
		
		if( m_del != null )
		{
			m_del( POPUP_ANSWER_TYPE.PAT_YES );
		}
		// Yes sets UIAccountPwd.m_bShowInput to false before closing, while No sets it to true
		// after closing.
		UIAccountPwd.m_bShowInput = false;
		ClosePopup();
	}
	
	public void OnNo()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		m_global.PopPopup();
		
		if( m_del != null )
		{
			m_del( POPUP_ANSWER_TYPE.PAT_NO );
		}
		
		ClosePopup();
		UIAccountPwd.m_bShowInput = true;
	}
	
	public void ClosePopup()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_CLOSE );
		
		animation.Play( "PopupDisappearVertical" );
		// The buttons are disabled during the half-second disappear animation so a second tap
		// cannot answer twice.
		m_btnOK.controlIsEnabled = m_btnYes.controlIsEnabled = m_btnNo.controlIsEnabled = false;
		Destroy( gameObject, 0.5f );
	}
	
	public override void OnEscape()
	{
		// Escape answers OK on an OK popup and No on a yes/no popup.
		switch( m_type )
		{
			case POPUP_TYPE.PT_OK:
				OnOK();
				break;
			
			case POPUP_TYPE.PT_YES_NO:
				OnNo();
				break;
		}
	}
}
