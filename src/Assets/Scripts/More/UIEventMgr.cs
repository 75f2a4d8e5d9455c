/*
 * Popup that fetches the event list from the server and shows one cell per event, with an
 * empty-state image when there are none. Init clears m_global.m_eventList and requests it.
 * OnResult rebuilds the list whether or not the request succeeded, then reports any error. Clicks
 * on a cell come back through OnClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEventMgr : MoreUIMgr
{
    public override void Show(bool bShow)
    {
        if (bShow == true)
        {
            GlobalMgr.instance.AddPopup(this);
            gameObject.SetActive(true);
            Init();

            animation.Play("Appear4Way");
        }
        else if (gameObject.activeInHierarchy)
        {
            StartCoroutine(coClose());
        }
    }

    System.Collections.IEnumerator coClose()
    {
        GlobalMgr.instance.PopPopup();

        animation.Play("Disappear4Way");
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    public void Init()
    {
        m_global = GlobalMgr.instance;
        m_client = m_global.GetClientMgr();
        m_myInfo = m_global.m_myInfo;

        // The shared list is emptied before the request, so a failed request leaves it empty
        // rather than stale.
        m_global.m_eventList.Clear();

        m_client.DoGetEventList(m_myInfo, OnResult);

        // The no-data image stays hidden while waiting; SetList decides whether to show it.
        m_imgNoData.Hide(true);

        m_btnClose.scriptWithMethodToInvoke = this;
        m_btnClose.methodToInvoke = "OnClose";
    }

    public void OnResult(bool bSuccess, string strErr)
    {
        SetList();

        if (bSuccess == false)
        {
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strErr), null, transform, -10f);
        }
    }

    void SetList()
    {
        m_config = Config.instance;
        m_list.ClearList(true);

        if (m_prefCell == null)
            m_prefCell = Resources.Load("Event/pref/prefEventCell") as GameObject;

        int nCount = m_global.m_eventList.GetCount();
        EventInfo info = null;
        UIListItem item = null;
        UIEventCell cell = null;

        // The image appears only for an empty list: 0 events gives Hide(false) and shows it, while
        // 3 events gives Hide(true).
        m_imgNoData.Hide(nCount != 0);

        for (int i = 0; i < nCount; i++)
        {
            info = m_global.m_eventList.GetAt(i);
            // Each cell is instantiated at z -1000, and Set receives the event, m_list and this
            // panel.
            GameObject goCell = Instantiate(m_prefCell, new Vector3(0, 0, -1000), Quaternion.Euler(0, 0, 0)) as GameObject;
            item = goCell.GetComponent<UIListItem>();
            cell = goCell.GetComponent<UIEventCell>();
            cell.Set(info, m_list, this);
        }
    }

    public override void OnEscape()
    {
        OnClose();
    }

    public void OnClose()
    {
        MoreMgr moreMgr = Camera.main.GetComponent<MoreMgr>();
        if (moreMgr == null)
        {
            Show(false);
            return;
        }

        moreMgr.OnBack();
    }

    /// <summary>
    /// DETAIL events are routed by m_eventDetailType, and only SMS_INVITE has a handler, so any
    /// other detail type does nothing. All other event types open the generic event detail popup.
    /// </summary>
    public void OnClick(EventInfo info)
    {
        switch(info.m_eventType)
        {
            case (int)EventInfo.EVENT_TYPE.DETAIL:
                switch(info.m_eventDetailType)
                {
                    case "SMS_INVITE":
                        Tools.ShowPopupSmsInvitationStatus(transform, -30f, true);
                        break;
                }

                break;
            default:
                Tools.ShowEventDetailPopup(info, transform, -10f);
                break;
        }
    }

    public UIScrollList m_list;
    public PackedSprite m_imgNoData;
    public UIButton m_btnClose;

    GlobalMgr m_global = null;
    ClientMgr m_client = null;
    UserInfo m_myInfo = null;
    Config m_config = null;
    
    GameObject m_prefCell = null;
}
