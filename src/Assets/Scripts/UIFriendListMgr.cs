/*
 * Shows the user's friends as a paged scroll list. UpdateList clears everything and asks the
 * server for the friend list. On success it sorts the shared global list and a coroutine builds
 * rows 20 at a time, with a more row that loads the next page. Row buttons come back through
 * OnClick, which either changes block status and reloads the list, or starts a chat and opens it.
 */
using UnityEngine;
using System.Collections;

public class UIFriendListMgr : MonoBehaviour {

	public UIScrollList m_list;
	public Transform m_layerChat;	
	public PackedSprite m_noData;
	public PackedSprite m_noData_txt;

	private Transform m_layerProfile;
	
	GlobalMgr	m_global;
	UserInfo	m_myInfo;
	private ClientMgr m_client;
	private	bool	m_editMode;
	private GameObject m_prefCell;
	private GameObject m_prefMoreCell;
	private int		m_curPage;
	private UIFriendListCellList m_cellList = new UIFriendListCellList(); 
	private void Init()
	{
		m_global = GlobalMgr.instance;
		m_myInfo = m_global.m_myInfo;
		m_client = m_global.GetClientMgr();
		m_cellList.Clear();
		m_list.ClearList(true);
		m_curPage = 0;
	}
	public void Show( Transform profileLayer )
	{
		m_layerProfile = profileLayer;
		UpdateList();
	}
	
	public void UpdateList()
	{
		Init();
		Tools.ShowPopupLoading( transform, -10.0f );
		m_client.GetFriendList( new ClientMgr.delReturn(OnfriendList) );
	}
	
	public void OnfriendList( bool bSuccess, string strError )
	{
		Tools.ClosePopupLoading();
		if( bSuccess )
		{
			m_global.m_friendList.SortByNewAndNameAsc();
			m_noData.Hide(GlobalMgr.instance.m_friendList.GetCount() != 0);
			m_noData_txt.Hide(GlobalMgr.instance.m_friendList.GetCount() != 0);
			StartCoroutine( coSetList() );
			return;
		}
		// Of the failed requests, only the server-full error shows a message. Any other failure
		// just closes the loading popup and leaves the list empty.
		if( strError == ErrorMsg.SERVER_FULL.ToString() )
		{
			m_noData.Hide(true);
			m_noData_txt.Hide(true);
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -10.0f);
		}
		return;
	}
	public void OnMorePage()
	{
		m_curPage++;
		StartCoroutine( coSetList() );
	}
	
	/// <summary>
	/// Example with 45 friends: page 0 builds rows 0-19 and adds a more row. Page 1 removes that
	/// row at index 20, builds 20-39 and adds another. Page 2 clamps the end to 45, marks the last
	/// page and adds none. With exactly 40 friends, page 1 is already the last page.
	/// </summary>
	IEnumerator coSetList()
	{
		Tools.ShowPopupLoading(transform, -10.0f);
		int maxPageCount = UIFriend.MAX_PAGE_COUNT;	
		if( m_prefCell == null )
		{
			m_prefCell = Resources.Load("Friend/pref/prefUIFriendListCell") as GameObject;
		}
		if( m_curPage == 0 )
			m_editMode = false;
		FriendList	list = m_global.m_friendList;
		int friendCount = list.GetCount();
		bool	bLastPage = false;
		int startIndex = m_curPage * maxPageCount;
		int endIndex = (m_curPage+1) * maxPageCount;
		if( endIndex >= friendCount )
		{
			bLastPage = true;
			endIndex = friendCount;
		}
		// The more row sits right after the rows built so far, at index startIndex, so it is
		// removed before the next page fills that slot.
		if( startIndex != 0 )
		{
			m_list.RemoveItem( startIndex, true );
		}
		
		if( startIndex < friendCount )
		{			
			UserInfo user;
			UIListItem item;
			UIFriendListCell	cell;
			for( int i = startIndex; i < endIndex; i++ )
			{
				user = list.GetAt(i);
				item = m_list.CreateItem( m_prefCell ) as UIListItem;
				cell = item.GetComponent<UIFriendListCell>();
				cell.Set( user, 1, OnClick, m_layerProfile );
				// Later pages pick up the current edit mode; only page 0 resets it to off.
				cell.OnEditMode( m_editMode );
				m_cellList.Add(cell);
				// Pauses briefly every third row, so building a page is spread over several
				// frames.
				if( i%3 == 0 )
				{
					yield return new WaitForSeconds(0.01f);	
				}
							
			}
		}
		
		if( !bLastPage )
		{
			if( m_prefMoreCell == null )
			{
				m_prefMoreCell = Resources.Load("Friend/pref/prefUIFriendListMoreCell") as GameObject;		
			}		
			UIListItem item = m_list.CreateItem( m_prefMoreCell ) as UIListItem;
			UIFriendListMoreCell cell = item.GetComponent<UIFriendListMoreCell>();
			cell.SetDel( OnMorePage );
		}
				
		Tools.ClosePopupLoading();
	}
	
	public void OnClick( int type, UserInfo user )
	{
		Tools.ShowPopupLoading( transform, -10.0f );
		switch(type)
		{
			case 1:
				m_client.DoUpdateFriendBlockStatus( 1, user.m_no, new ClientMgr.delReturn( OnBlockResult ) );	
				break;
			// The other user is stored on the shared chat room first, because OnStartChatResult
			// opens the chat from that room.
			case -1:		
				m_global.m_chatRoom.m_otherUser.m_no = user.m_no;
				m_client.DoStartChat( user.m_no, new ClientMgr.delReturn( OnStartChatResult ));
				break;
		}
		
	}
		
	/// <summary>
	/// Reloads the whole list whether or not the request succeeded.
	/// </summary>
	public void OnBlockResult( bool bSuccess, string strError )
	{
		Tools.ClosePopupLoading();
		UpdateList();
	}
	
	public void OnStartChatResult( bool bSuccess, string strError )
	{
		Tools.ClosePopupLoading();
		if( !bSuccess )
		{
			return;
		}		
		Tools.ShowPopupChat( m_global.m_chatRoom, null, transform, -10.0f);
	}	

	/// <summary>
	/// Updates only the cells built so far; rows from later pages take the flag in coSetList.
	/// </summary>
	public void OnEditMode()
	{
		m_editMode = !m_editMode;
		for( int i = 0; i < m_cellList.GetCount(); i++)
		{
			m_cellList.GetAt(i).OnEditMode(m_editMode);
		}
	}
	
}
