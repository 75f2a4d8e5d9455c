/*
 * Notice popup built like the FAQ one: it loads notices from the server and lists each as a title
 * cell followed by a content cell, opened by clicking the title. Show(bool) registers the popup
 * and calls the parameterless Show, which requests the data. OnNoticeResult builds m_goList in
 * title/content pairs, and UpdateList re-adds them to the scroll list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UINoticeMgr : MoreUIMgr
{
    /// <summary>
    /// Sets up the managers and close button and starts the request. Show(true) calls it after
    /// AddPopup, and it also activates the object itself.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);

        m_global = GlobalMgr.instance;
        m_client = m_global.GetClientMgr();

        Tools.ShowPopupLoading(transform, -10f);

        m_client.DoGetNoticeInfo(OnNoticeResult);

        m_btnClose.scriptWithMethodToInvoke = this;
        m_btnClose.methodToInvoke = "OnClose";
    }

    /// <summary>
    /// Ignores the result flag and builds from whatever m_global.m_noticeList holds. It first drops
    /// any previous selection so the new list does not scroll.
    /// </summary>
    public void OnNoticeResult(bool bSuccess, string error)
    {
        Tools.ClosePopupLoading();

        m_selectedItem = null;

        MakeList();
    }

    void MakeList()
    {
        m_list.ClearList(true);

        GameObject prefCellQ = Resources.Load("More/pref/prefNoticeListQ") as GameObject;
        GameObject prefCellA = Resources.Load("More/pref/prefNoticeListA") as GameObject;

        m_goList.Clear();

        for (int i = 0; i < m_global.m_noticeList.GetCount(); i++)
        {
            NoticeInfo info = m_global.m_noticeList.GetAt(i);

            GameObject cellQ = Instantiate(prefCellQ) as GameObject;
            NoticeCellQ cellScpQ = cellQ.GetComponent<NoticeCellQ>();

            GameObject cellA = Instantiate(prefCellA) as GameObject;
            NoticeCellA cellScpA = cellA.GetComponent<NoticeCellA>();
            cellScpA.Set(info.m_strContent);

            // The title cell gets the formatted date, its content cell and OnClick, so a click
            // hands back the content cell to toggle.
            cellScpQ.Set(info.m_strTitle, Tools.GetDateFormat(info.m_date), cellScpA, OnClick);

            m_goList.Add(cellQ);
            m_goList.Add(cellA);
        }

        UpdateList();
    }

    public void OnClick(NoticeCellA answer)
    {
        answer.Toggle();
        m_selectedItem = answer.GetComponent<UIListItem>();

        UpdateList();
    }

    /// <summary>
    /// Re-adds the same stored objects after a non-destroying clear, then scrolls over 0.3 s to the
    /// last clicked content cell if there is one.
    /// </summary>
    public void UpdateList()
    {
        m_list.ClearList(false);

        for (int i = 0; i < m_goList.Count; i++)
        {
            m_list.AddItem(m_goList[i]);
        }

        if (m_selectedItem == null)
            return;

        m_list.ScrollToItem(m_selectedItem, 0.3f);
    }

    public override void Show(bool bShow)
    {
        if (bShow)
        {
            gameObject.SetActive(true);
            GlobalMgr.instance.AddPopup(this);
            Show();
            animation.Play("Appear4Way");

        }
        else if(gameObject.activeInHierarchy)
        {
            StartCoroutine(coClose());
        }
    }

    IEnumerator coClose()
    {
        GlobalMgr.instance.PopPopup();

        animation.Play("Disappear4Way");
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    public override void OnEscape()
    {
        OnClose();
    }

    /// <summary>
    /// Goes back through MoreMgr on the main camera when present, otherwise hides itself.
    /// </summary>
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

    public UIButton m_btnClose;
    public UIScrollList m_list;

    ClientMgr m_client = null;
    GlobalMgr m_global = null;

    UIListItem m_selectedItem = null;
    public List<GameObject> m_goList = new List<GameObject>();
}
