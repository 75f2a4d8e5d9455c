/*
 * Popup listing the players the user has blocked, each with an unblock action. Show(true)
 * registers the popup with GlobalMgr and runs Init to request the list, and OnGetList fills the
 * scroll list from m_global.m_blockedList. Unblocking asks for confirmation, then sends the update
 * for m_actionUser. On success it reruns Init to reload the list.
 */
using UnityEngine;
using System.Collections;

public class UIBlockedFriendMgr : MoreUIMgr
{
    public override void Show(bool bShow)
    {
        if (bShow)
        {
            gameObject.SetActive(true);
            GlobalMgr.instance.AddPopup(this);
            Init();

            animation.Play("Appear4Way");
        }
        else if (gameObject.activeInHierarchy)
        {
            StartCoroutine(coClose());
        }
    }

    /// <summary>
    /// The popup leaves GlobalMgr's stack at once, but the object stays active through the 0.5 s
    /// disappear animation before being deactivated.
    /// </summary>
    IEnumerator coClose()
    {
        GlobalMgr.instance.PopPopup();

        animation.Play("Disappear4Way");
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Flips edit mode and pushes the new value to every cell currently in m_cellList.
    /// </summary>
    public void OnEditMode()
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

        m_editMode = !m_editMode;
        for (int i = 0; i < m_cellList.GetCount(); i++)
        {
            m_cellList.GetAt(i).OnEditMode(m_editMode);
        }
    }

    /// <summary>
    /// Clears the scroll list before asking the server, so old rows are gone while the loading
    /// popup is up. It is also the refresh path after a successful unblock.
    /// </summary>
    private void Init()
    {
        m_global = GlobalMgr.instance;
        m_client = m_global.GetClientMgr();

        m_list.ClearList(true);
        Tools.ShowPopupLoading(transform, -10f);

        m_client.GetBlockedList(OnGetList);
        
        m_btnClose.scriptWithMethodToInvoke = this;
        m_btnClose.methodToInvoke = "OnClose";
    }

    public void OnGetList(bool bSuccess, string strError)
    {
        Tools.ClosePopupLoading();

        if (bSuccess == true)
        {
            SetList();
        }
        else
        {
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(strError), null, transform, -10f);
        }
    }

    /// <summary>
    /// Builds one UIFriendListCell per blocked user, set to the BLACKLIST tab with OnUnblock as its
    /// action. Edit mode restarts as off because every cell is new.
    /// </summary>
    void SetList()
    {
        GameObject prefCell = Resources.Load("Friend/pref/prefUIFriendListCell") as GameObject;

        m_editMode = false;
        m_cellList.Clear();
        FriendList list = m_global.m_blockedList;

        int nCount = list.GetCount();
        for (int i = 0; i < nCount; i++)
        {
            UserInfo user = list.GetAt(i);
            UIListItem item = m_list.CreateItem(prefCell) as UIListItem;
            UIFriendListCell cell = item.GetComponent<UIFriendListCell>();

            cell.Set(user, (int)UIFriendListCell.TAB.BLACKLIST, OnUnblock, m_layerProfile);

            m_cellList.Add(cell);
        }
    }

    /// <summary>
    /// Keeps the chosen user in m_actionUser because the yes/no reply arrives later in OnReply,
    /// which reads it.
    /// </summary>
    public void OnUnblock(int type, UserInfo user)
    {
        m_actionUser = user;
        Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(ErrorMsg.MORE_BLOCK_CANCEL), OnReply, transform, -10f);
    }

    public void OnReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
    {
        switch (answer)
        {
            case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
                Tools.ShowPopupLoading(transform, -10f);
                m_client.DoUpdateFriendBlockStatus((int)ClientMgr.FriendUpdateType.UPDATE_TYPE_UNBLOCK, m_actionUser.m_no, OnUpdateResult);
                break;
            case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
                break;
        }      
    }

    public void OnUpdateResult(bool bSuccess, string strError)
    {
        Tools.ClosePopupLoading();

        if (bSuccess == true)
        {
            Init();
        }
        else
        {
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(strError), OnReply, transform, -10f);
        }
    }

    public override void OnEscape()
    {
        OnClose();
    }

    /// <summary>
    /// Back navigation goes through MoreMgr on the main camera when present; without it the popup
    /// just hides itself.
    /// </summary>
    public void OnClose()
    {
        MoreMgr moreMgr = Camera.main.GetComponent<MoreMgr>();
        if(moreMgr == null)
        {
            Show(false);
            return;
        }

        moreMgr.OnBack();
    }

    public UIButton m_btnClose;
    public UIScrollList m_list;
    public Transform m_layerProfile;

    GlobalMgr m_global;
    ClientMgr m_client;
    
    UserInfo m_actionUser;

    UIFriendListCellList m_cellList = new UIFriendListCellList();
    
    bool m_editMode = false;
}
