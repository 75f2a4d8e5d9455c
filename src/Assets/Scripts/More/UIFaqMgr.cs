/*
 * FAQ popup that loads questions and answers from the server and shows them as an expandable list.
 * MakeList creates a question cell and an answer cell for each entry and keeps them in m_goList in
 * pairs, question first. UpdateList re-adds those same objects to the scroll list. Clicking a
 * question toggles its answer and rebuilds the list, scrolling to that answer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFaqMgr : MoreUIMgr
{

    public override void Show(bool bShow)
    {
        if (bShow)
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

    IEnumerator coClose()
    {
        GlobalMgr.instance.PopPopup();

        animation.Play("Disappear4Way");
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    void Init()
    {
        m_global = GlobalMgr.instance;
        m_client = m_global.GetClientMgr();

        Tools.ShowPopupLoading(transform, -10f);

        m_client.DoGetFaQInfo(OnFaQResult);

        m_btnClose.scriptWithMethodToInvoke = this;
        m_btnClose.methodToInvoke = "OnClose";
    }

    /// <summary>
    /// The success flag and error are ignored; the list is built from whatever m_global.m_faqList
    /// holds.
    /// </summary>
    public void OnFaQResult(bool bSuccess, string error)
    {
        Tools.ClosePopupLoading();

        m_selectedItem = null;

        MakeList();
    }

    void MakeList()
    {
        m_list.ClearList(true);

        GameObject prefCellQ = Resources.Load("More/pref/prefFaQListQ") as GameObject;
        GameObject prefCellA = Resources.Load("More/pref/prefFaQListA") as GameObject;

        m_goList.Clear();

        for (int i = 0; i < m_global.m_faqList.GetCount(); i++)
        {
            FaQInfo info = m_global.m_faqList.GetAt(i);

            GameObject cellQ = Instantiate(prefCellQ) as GameObject;
            FaQCellQ cellScpQ = cellQ.GetComponent<FaQCellQ>();

            GameObject cellA = Instantiate(prefCellA) as GameObject;
            FaQCellA cellScpA = cellA.GetComponent<FaQCellA>();
            cellScpA.Set(info.m_strA);

            // The question cell receives its answer cell and OnClick, so a click passes back
            // exactly the answer to toggle.
            cellScpQ.Set(info.m_strQ, cellScpA, OnClick);

            m_goList.Add(cellQ);
            m_goList.Add(cellA);
        }

        UpdateList();
    }

    public void OnClick(FaQCellA answer)
    {
        answer.Toggle();
        m_selectedItem = answer.GetComponent<UIListItem>();

        UpdateList();
    }

    /// <summary>
    /// Clears with false and re-adds the objects kept in m_goList, so they are reused, not
    /// recreated. ClearList(true) is used only when MakeList starts over.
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

        // Scrolls over 0.3 s to the last clicked answer; right after MakeList there is none, so no
        // scrolling happens.
        m_list.ScrollToItem(m_selectedItem, 0.3f);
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

    public UIButton m_btnClose;
    public UIScrollList m_list;

    ClientMgr m_client = null;
    GlobalMgr m_global = null;

    UIListItem m_selectedItem = null;
    public List<GameObject> m_goList = new List<GameObject>();
}
