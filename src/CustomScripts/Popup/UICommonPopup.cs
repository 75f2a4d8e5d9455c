/*
 * Message popup that must be opened with ShowPopup first, because that stores the GlobalMgr used
 * by OnClose. ShowPopup registers the popup, shows the text (null as empty), places it at zPos and
 * plays its animation. Escape and OnClose pop it and destroy it at once.
 */
using UnityEngine;


public class UICommonPopup : UIPopup
{
	public SpriteText	m_txt;
	public UIButton		m_btnOK;
	
	private GlobalMgr m_global;
	
	//------------------------------
	
	public void ShowPopup( string strText, float zPos )
	{
		m_global = GlobalMgr.instance;
        m_global.AddPopup( this );
		
		if( strText == null )
			m_txt.Text = string.Empty;
		else
			m_txt.Text = strText;
		
		transform.position = new Vector3( 0f, 0f, zPos );
		animation.Play();
	}

	public void OnClose()
	{
		m_global.PopPopup();
		DestroyImmediate( gameObject, false );
	}

	public override void OnEscape()
	{
		OnClose();
	}
	
	//------------------------------	
}
