/*
 * Shows the invitations the user has received, a page at a time, and lets each one be accepted or
 * refused. Show resets state and fetches the list, and OnfriendList builds pages through
 * coSetList, whose More cell calls OnMorePage. A cell click reports an action type, which
 * OnUpdateInvite confirms with a popup and OnReply sends. OnUpdateResult then reloads the list and
 * reports errors, two of which offer to open the shop.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;




public class UIInvitedListMgr : MonoBehaviour
{
    public UIScrollList m_list = null;
    private Transform m_layerProfile = null;

    private GlobalMgr m_global = null;
    private UserInfo m_myInfo = null;
    private CharacterInfo m_myCharInfo = null;
    private ClientMgr m_client = null;

    private int m_curPage = 0;        // 현재 페이지 번호

    /// <summary>
    /// Shared between OnUpdateInvite and OnReply: the user and action type awaiting confirmation.
    /// </summary>
    private UserInfo m_actionUser = null;
    private int m_actionType = 0;

    private bool m_editMode = false;

    private GameObject m_prefCell = null;
    private GameObject m_prefMoreCell = null;

    public PackedSprite m_noData = null;
    public PackedSprite m_noData_txt = null;

    UIFriendListCellList m_cellList = new UIFriendListCellList();
    
    // Use this for initialization
	private void Init() 
    {
        m_global = GlobalMgr.instance;
        m_myInfo = m_global.m_myInfo;
        m_myCharInfo = m_global.m_myCharInfo;
        m_client = m_global.GetClientMgr();
        
        m_cellList.Clear();

        m_list.ClearList(true);
        m_curPage = 0;
	}
	
    // 받은 초대 목록 페이지를 보여줌.
    public void Show(Transform profileLayer)
    {
        Init();

        m_layerProfile = profileLayer;

        m_list.ClearList(true);

        Tools.ShowPopupLoading(transform, -10f);
        // 받은 초대 목록
        m_client.GetInvitedList(OnfriendList);
    }

    public void OnfriendList(bool bSuccess, string strError)
    {
        Tools.ClosePopupLoading();

        string strMsg = null;

        if (bSuccess == true)
        {
            // The empty-list sprites show only when the fetched list has no entries.
            m_noData.Hide(!(m_global.m_invitedList.GetCount() == 0));
            m_noData_txt.Hide(!(m_global.m_invitedList.GetCount() == 0));
            StartCoroutine(coSetList());
        }
        else
        {
            // Any other failure just closes the loading popup and leaves the list empty.
            if( strError == ErrorMsg.SERVER_FULL.ToString() )
            {
                m_noData.Hide(true);
                m_noData_txt.Hide(true);

                strMsg = Tools.GetErrorMsg(strError);
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, null, transform, -10f);
            }
        }
    }

    public void OnMorePage()
    {
        m_curPage++;
        StartCoroutine(coSetList());
    }

    IEnumerator coSetList()
    {
        Tools.ShowPopupLoading(transform, -10f);

        if (m_prefCell == null)
        {
            m_prefCell = Resources.Load("Friend/pref/prefUIFriendListCell") as GameObject;
        }

        if (m_curPage == 0)
        {
            m_editMode = false;
        }

        // Unlike the sent list, this one is not sorted here, so rows keep the order the list
        // already has.
        FriendList list = m_global.m_invitedList;
        
        int friendCount = list.GetCount();

        bool bLastPage = false;

        // Page n covers indices from n*MAX_PAGE_COUNT up to the next multiple. With a page size of
        // 20 and 25 entries, page 1 gives 20 to 40, clamped to 25, and is marked as the last page.
        int startIndex = m_curPage * UIFriend.MAX_PAGE_COUNT;
        int endIndex = (m_curPage + 1) * UIFriend.MAX_PAGE_COUNT;

        if (endIndex >= friendCount)
        {
            bLastPage = true;
            endIndex = friendCount;
        }

        if (startIndex != 0)
        {
            // Removes the More cell left at the end of the previous page, since earlier pages
            // filled exactly startIndex items.
            m_list.RemoveItem(startIndex, true);
        }

        if (startIndex < friendCount)
        {
            for (int seq = startIndex; seq < endIndex; seq++)
            {
                UserInfo user = list.GetAt(seq);

                UIListItem item = m_list.CreateItem(m_prefCell) as UIListItem;
                UIFriendListCell cell = item.GetComponent<UIFriendListCell>();

                // 받은 초대 메시지
                cell.Set(user, 3, new UIFriendListCell.OnClick(OnUpdateInvite), m_layerProfile);
                cell.OnEditMode(m_editMode);

                m_cellList.Add(cell);

                // Yields after every third cell so that building a page spreads over several
                // frames.
                if (seq % 3 == 0)
                {
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }

        if (bLastPage == false)
        {
            if (m_prefMoreCell == null)
            {
                m_prefMoreCell = Resources.Load("Friend/pref/prefUIFriendListMoreCell") as GameObject;
            }

            UIListItem item = m_list.CreateItem(m_prefMoreCell) as UIListItem;

            UIFriendListMoreCell cell = item.GetComponent<UIFriendListMoreCell>();
            cell.SetDel(new UIFriendListMoreCell.delOnClick(OnMorePage));
        }

        Tools.ClosePopupLoading();
    }

    public void OnUpdateInvite(int type, UserInfo user)
    {
        m_actionUser = user;
        m_actionType = type;

        // Only types 1 and 2 open a confirmation; any other type stores the user but sends
        // nothing.
        switch (m_actionType)
        {
            case 1:            // 친구 수락
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(ErrorMsg.NORMAL_ACCEPT), OnReply, transform, -10f);
            break;
            case 2:            // 친구 거절
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(ErrorMsg.NORMAL_REFUSE), OnReply, transform, -10f);
            break;
        }
    }

    public void OnReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
    {
        switch (answer)
        {
            case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:         // YES
                Tools.ShowPopupLoading(transform, -10f);
                // Uses the user and type stored by OnUpdateInvite, since the popup answer arrives
                // later through this callback.
                m_client.DoUpdateInvite(m_actionUser.m_no, m_actionType, OnUpdateResult);
                break;

            case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO: 
                break;
        }
    }

    public void OnUpdateResult(bool bSuccess, string strError)
    {
        Tools.ClosePopupLoading();

        // Reloading first resets paging and the list before any error popup appears.
        Show(m_layerProfile);

        if (bSuccess == false)
        {
            string strMsg = null;

            switch (strError)
            {
                // These two codes get a yes/no popup whose YES answer opens the shop; every other
                // code gets a plain OK popup.
                case "-2015101":
                case "-2015301":
                    strMsg = ErrorMsg.instance.GetMsg(strError);
                    Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strMsg, OnServerResultReply, transform, -10f);
                break;
                default:
                    strMsg = ErrorMsg.instance.GetMsg(strError);
                    Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, null, transform, -10f);
                break;
            }    
        }
    }

    public void OnServerResultReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
    {
        switch (answer)
        {
            case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:         // YES
                OnShop();
            break;

            case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO: 
            break;
        }
    }

    public void OnShop()
    {
        // Opens the shop popup with the argument 5 under this object's transform.
        Tools.ShowShopPopup(5, transform, -10f, null);
    }

    public void OnEditMode()
    {
        // The new mode applies to every cell built so far, and later cells pick it up in
        // coSetList; loading page 0 turns it off.
        m_editMode = !m_editMode;

        for (int a = 0; a < m_cellList.GetCount(); a++)
        {
            m_cellList.GetAt(a).OnEditMode(m_editMode);
        }
    }
}
