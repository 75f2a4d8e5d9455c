/*
 * Popup holding one event's detail list. ShowPopup places it relative to a transform and calls
 * Refresh. Refresh clears the list, moves the background to z = -1000 and requests the detail. On
 * success, the single EventDetailItem is set up and calls ShowBG once its image is ready, bringing
 * the background to z = -0.1. Closing plays the disappear animation and destroys the popup 0.5
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class PopupEventDetail : UIPopup {
	public GameObject			m_goBG;
	public UIScrollList			m_list;
	public UIButton				m_btnClose;
	
	public EventDetailItem		m_item;	

	private EventInfo			m_eventInfo;
	GlobalMgr					m_global;
	ClientMgr					m_client;
	
	private DownLoader			m_downLoader;
	
	void Init()
	{
		m_global				= GlobalMgr.instance;
		m_client				= m_global.GetClientMgr();
		m_downLoader			= m_global.GetDownloader();
		
		m_btnClose.scriptWithMethodToInvoke	= this;
		m_btnClose.methodToInvoke			= "OnClose";
	}
	
	public void ShowPopup(EventInfo info, Transform trans, float zPos)
	{
		// Stored before Refresh, which sends it in the request.
		m_eventInfo				= info;

		Init();
		// X and y are reset to the origin; z is the given transform's z plus zPos.
		transform.position		= new Vector3(0, 0, trans.position.z + zPos);
		Refresh();
	}
	
	public void Refresh()
	{
		m_list.ClearList(false);
		m_item.gameObject.SetActive(true);
		m_goBG.transform.localPosition		= new Vector3(0f, 0f, -1000f);
		Tools.ShowPopupLoading(transform, -20);
		
		m_client.DoGetEventDetail(m_global.m_myInfo, m_eventInfo, OnGetEventDetail);
	}
	
	public void OnGetEventDetail(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		// On failure the background stays at z = -1000 and the list stays empty.
		if(bSuccess)
		{
			m_item.Set(m_eventInfo, m_list, this);
		}
	}
	
	public void ShowBG(bool bFirstTime)
	{
		m_goBG.transform.localPosition		= new Vector3(0f, 0f, -0.1f);
		
		if(bFirstTime)
		{
			m_goBG.animation.Play("PopupAppearVertical");
		}
	}
	
	
	IEnumerator close()
	{
		m_goBG.animation.Play("PopupDisappearVertical");

		// The wait gives the disappear animation time to play before the object is destroyed.
		yield return new WaitForSeconds(0.5f);

		DestroyImmediate(gameObject, false);
	}
	
	public void OnClose()
	{
		StartCoroutine(close());
	}
	
	public override void OnEscape()
	{
		OnClose();
	}
}
