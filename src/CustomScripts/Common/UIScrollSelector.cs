/*
 * Popup that lists codes or strings in a scroll list and reports the choice through a delSelected
 * callback. The callback gets (true, code, text) on OK, or (false, -1, text) on cancel or escape.
 * Cells are built by a coroutine after a short wait. m_bInit keeps selection, OK and cancel inert
 * until the build finishes, and again once Close starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIScrollSelector : UIPopup
{
	private const float	FADE_ANI_TIME	= 0.2f;

	public GameObject			m_goSelector;
	public UIScrollList			m_list;
	private UIScrollSelectorCell[]	m_cell;

	public delegate void		delSelected( bool bSelect, int selected, string strDesc );

	private delSelected			m_del;
	private int					m_selected = -1;
	public string				m_strDesc;
	private int					m_code;
	
	private UIButton			m_btnCancel;
	
	private bool				m_bNeedMakeList;
	private bool				m_bInit;
	
	public FadeEffector			m_effector;
	
	private GlobalMgr m_global;
	//------------------------------

	void Start()
	{
		m_effector.FadeIn( m_effector.transform, FADE_ANI_TIME );
		// The UIButton on this same object acts as the cancel control, wired by method name.
		m_btnCancel = GetComponent< UIButton >();
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnCancel.methodToInvoke = "OnCancel";
		
		m_global = GlobalMgr.instance;
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_OPEN );
        // Registered in the GlobalMgr popup list; Close pops it again.
        m_global.AddPopup( this );
	}

	//--------------------------------------------------
	
	// 코드
	public void Set( List< Code > list, delSelected del, Transform trans, bool bGoLast=false )
	{
		m_del = del;
		
		m_list.ClearList( false );
		m_selected = -1;
		
		m_bNeedMakeList = true;
		StartCoroutine( MakeList( list, bGoLast ) );
	}
	
	private IEnumerator MakeList( List< Code > list, bool bGoLast )
	{
		// 한프레임 대기
		m_selected = -1;
		yield return new WaitForSeconds( 0.01f );
		
		int codeCount = list.Count;
		m_cell = new UIScrollSelectorCell[ codeCount ];
		
		GameObject pref = (GameObject)Resources.Load( "Common/pref/prefUIScrollSelectorCell" );
		
		for( int seq=0; seq < codeCount; seq++ )
		{
			UIListItem item = (UIListItem)m_list.CreateItem( pref );
			m_cell[ seq ] = item.GetComponent< UIScrollSelectorCell >();
			m_cell[ seq ].Set( seq, list[ seq ].m_code, list[ seq ].m_desc, this );
			
			// Pauses after every fifth cell (indices 4, 9, 14 and so on), so 12 codes are created
			// with two pauses between batches.
			if( seq % 5 == 4 )
				yield return new WaitForSeconds( 0.001f );
		}
		
		// Scroll position 1 moves the list to its end.
		if( bGoLast )
			m_list.ScrollListTo( 1f );
			
		m_bInit = true;
	}
	
	// 텍스트
	public void Set( List< string > strDesc, delSelected del, Transform trans, bool bGoLast=false, bool bAsc=true )
	{
		m_del = del;
		
		m_list.ClearList( false );
		m_selected = -1;
		
		StartCoroutine( MakeList( strDesc, bGoLast, bAsc ) );
	}
	
	private IEnumerator MakeList( List< string > strDesc, bool bGoLast, bool bAsc )
	{
		// 한프레임 대기
		m_selected = -1;
		yield return new WaitForSeconds( 0.01f );
		
		int codeCount = strDesc.Count;
		m_cell = new UIScrollSelectorCell[ codeCount ];
		
		GameObject pref = (GameObject)Resources.Load( "Common/pref/prefUIScrollSelectorCell" );
		
		if( bAsc )
		{
			for( int seq=0; seq < codeCount; seq++ )
			{
				UIListItem item = (UIListItem)m_list.CreateItem( pref );
				m_cell[ seq ] = item.GetComponent< UIScrollSelectorCell >();
				// For text lists, the code reported back is the item's index in strDesc.
				m_cell[ seq ].Set( seq, seq, strDesc[ seq ], this );
			}
		}
		else
		{
			// Descending order adds items from last to first, so the list shows them reversed, yet
			// m_cell[i] and the reported index still match strDesc[i].
			for( int seq=codeCount-1; 0 <= seq; seq-- )
			{
				UIListItem item = (UIListItem)m_list.CreateItem( pref );
				m_cell[ seq ] = item.GetComponent< UIScrollSelectorCell >();
				m_cell[ seq ].Set( seq, seq, strDesc[ seq ], this );
			}
		}
		
		if( bGoLast )
			m_list.ScrollListTo( 1f );

		m_bInit = true;
	}
	
	//--------------------------------------------------
	
	// scroll selector cell 에서 호출하는 함수
	public void OnSelect( int idx, int code, string desc )
	{
		if( ! m_bInit )	return;
		
		m_selected = idx;
		m_strDesc = desc;
		m_code = code;
		
		// Only the tapped cell is highlighted; every other cell returns to its normal frame.
		for( int seq=0, max=m_cell.Length; seq < max; seq++ )
		{
			m_cell[ seq ].SetSelected( seq == idx );
		}
	}
	
	//--------------------------------------------------
	
	public void OnOK()
	{
		if( ! m_bInit )	return;
		
		// OK without a selection does nothing; m_selected stays -1 until a cell is tapped.
		if( m_selected < 0 )	return;
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		
		// Cancel is disabled before the callback so it cannot fire again during the fade-out.
		m_btnCancel.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		m_del( true, m_code, m_strDesc );
		
		Close();
		
		UIQnaMgr.m_bShowInput = true;
	}
	
	public void OnCancel()
	{
		if( ! m_bInit )	return;
		
		m_btnCancel.Hide( true );
		m_del( false, -1, m_strDesc );
		
		Close();
	}
	
	private void Close()
	{
		// Clearing m_bInit makes later taps and escape do nothing while the popup fades for
		// FADE_ANI_TIME before it is destroyed.
		m_bInit = false;
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_CLOSE );
		
		m_global.PopPopup();
		m_effector.FadeOut( m_effector.transform, FADE_ANI_TIME );
		Destroy( gameObject, FADE_ANI_TIME );
		
		UIQnaMgr.m_bShowInput = true;
	}
	
	private IEnumerator Release()
	{
		yield return new WaitForSeconds( 1f );
		DestroyImmediate( gameObject, false );
	}
	
	public override void OnEscape()
	{
		OnCancel();
	}
	
	//--------------------------------------------------
}
