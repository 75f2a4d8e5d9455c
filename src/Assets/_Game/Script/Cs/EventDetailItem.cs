/*
 * Shows one event's detail image as an item of a scroll list, with one subscription row per
 * subscription option. Set builds cache and server paths for the image and downloads it, behind a
 * loading popup, when CheckNeedPatchDetail asks for it. showImage then loads the cached file,
 * sizes the list item and sprite at 0.01 units per pixel, adds the item to the list and builds the
 * rows. A row click reaches OnSubscript, which sends the request. OnSubscriptResult shows a
 * message and calls the parent's Refresh, which fetches the detail again and calls Set again. If
 * the image cannot be loaded, the item's GameObject is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class EventDetailItem : MonoBehaviour {
	private const string EVENT_DETAIL_SUB_FOLDER	= "/event/detail";
	public UIListItem			m_item;
	public SimpleSprite			m_bg;
	public SpriteText			m_txtRemain;
	
	private UIScrollList		m_ctrlList;
	
	private EventInfo			m_event;
	
	Vector2						m_bgSize	= new Vector2();
	
	GlobalMgr					m_global;
	ClientMgr					m_client;
	
	private DownLoader			m_downloader;

	private string				m_strBannerLocalPath;
	private string				m_strBannerServerPath;
	
	/// <summary>
	/// Stays true until the first image is shown, so the parent plays its appear animation only
	/// once per item instance, not on every refresh.
	/// </summary>
	private bool				m_bFirstTime	= true;
	
	/// <summary>
	/// Row objects created by SetInfo; kept so they can be destroyed before the rows are rebuilt.
	/// </summary>
	private List<GameObject>	m_subscriptGoList	= new List<GameObject>();
	
	private PopupEventDetail	m_parent;
	
	void Init()
	{
		m_global				= GlobalMgr.instance;
		m_client				= m_global.GetClientMgr();
		m_downloader			= m_global.GetDownloader();
	}
	
	public void Clear()
	{
		m_bg.gameObject.SetActive(false);
	}

	public void Set(EventInfo info, UIScrollList list, PopupEventDetail parent)
	{
		Init();
		
		m_event					= info;
		m_ctrlList				= list;
		m_parent				= parent;
		
		m_strBannerLocalPath 	= Tools.GetDefaultLocalPath() + EVENT_DETAIL_SUB_FOLDER + m_event.m_detailImageFileName;
		m_strBannerServerPath	=  m_event.m_detailImageURL + m_event.m_detailImageFileName;

		if(!m_event.CheckNeedPatchDetail(m_strBannerLocalPath))
		{
			ShowImage();
		}
		else
		{
			// The loading popup is closed in OnDownloadImage, whether or not the download
			// succeeded.
			Tools.ShowPopupLoading(transform, -10f);
			m_downloader.Download(m_strBannerServerPath, OnDownloadImage);
		}
	}

	public void OnDownloadImage(bool bSuccess, WWW www, int delSeq)
	{
		Tools.ClosePopupLoading();
		if(bSuccess)
		{
			Tools.CheckDirectory(m_strBannerLocalPath);
			using (FileStream	writeAssetBundle	= Tools.SafeOpenFile(m_strBannerLocalPath))
			{
				writeAssetBundle.Write(www.bytes, 0, www.bytes.Length);
				
				writeAssetBundle.Flush();
				writeAssetBundle.Close();
			}
			ShowImage();
		}
	}
	
	public void ShowImage()
	{
		StartCoroutine(showImage());
	}
	
	IEnumerator showImage()
	{
		// Uses the same folder and file-name suffix as m_strBannerLocalPath.
		string strFile = Tools.GetLocalPath(EVENT_DETAIL_SUB_FOLDER + m_event.m_detailImageFileName);

		WWW www = new WWW(strFile);
		
		yield return www;
		
		while(www.error != null && !www.isDone)
		{
			yield return new WaitForSeconds(0.01f);
		}
		
		if(www.error == null)
		{
			Texture2D tex = www.texture;
			
			if(tex != null)
			{
				m_bgSize.Set(tex.width, tex.height);
				// The item takes the image size in world units. For example, 500x800 pixels gives
				// 5 x 8.
				m_item.SetSize(tex.width * 0.01f, tex.height * 0.01f);
				m_bg.SetTexture(tex);
				Vector2 ll				= new Vector2(0, tex.height - 1);
				m_bg.Setup(tex.width * 0.01f, tex.height * 0.01f, ll, m_bgSize);
				// Moves the sprite half its world size left and up (0.005 per pixel is half of
				// 0.01). For example, 500x800 gives (-2.5, 4, -0.1).
				m_bg.transform.localPosition	= new Vector3(-m_bgSize.x * 0.005f, m_bgSize.y * 0.005f, -0.1f);
				// The item is added to the list on each load; the parent's Refresh clears the list
				// first, so repeated loads do not stack.
				m_ctrlList.AddItem(m_item);
				SetInfo();
				// Passes the flag before clearing it, so only the first call asks the parent to
				// animate.
				m_parent.ShowBG(m_bFirstTime);
				if(m_bFirstTime)
				{
					m_bFirstTime	= false;
				}
			}
			else
			{
				DestroyImmediate(gameObject);
			}
		}
		else
		{
			// A load error removes the item entirely, so the popup shows no detail.
			DestroyImmediate(gameObject);
		}
	}
	
	void ClearSubscriptCell()
	{
		foreach(GameObject subscriptGo in m_subscriptGoList)
		{
			DestroyImmediate(subscriptGo);
		}
		
		m_subscriptGoList.Clear();
	}
	
	void SetInfo()
	{
		// Removes rows from a previous load so a refresh does not duplicate them.
		ClearSubscriptCell();
		m_txtRemain.Text			= m_event.m_detailHeader.m_remainCount.ToString();
		GameObject go				= Resources.Load("Event/pref/prefEventDetailSubscriptCell") as GameObject;
		
		int nCount					= m_event.m_subscriptionList.GetCount();
		for(int i=0; i<nCount; i++)
		{
			GameObject goSubscript		= Instantiate(go) as GameObject;
			// Rows are parented to the background sprite; each row places itself by the index
			// passed to Set.
			goSubscript.transform.parent= m_bg.transform;
			goSubscript.name			= "Subscript_" + i;
			
			EventDetailSubscriptCell cell	= goSubscript.GetComponent<EventDetailSubscriptCell>();
			cell.Set(m_event.m_subscriptionList.GetAt(i), m_event, this, i);
			
			m_subscriptGoList.Add(goSubscript);
		}
	}
	
	public void OnSubscript(EventSubscriptInfo info)
	{
		Tools.ShowPopupLoading(transform, -10f);
		// The result arrives in OnSubscriptResult, which closes this loading popup.
		m_client.DoSubscriptEvent(m_global.m_myInfo, m_event, info, OnSubscriptResult);
	}
	
	public void OnSubscriptResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		string strMsg;
		if(bSuccess)
		{
			strMsg			= ErrorMsg.instance.GetMsg(ErrorMsg.EVENT_SUBSCRIPT_SUCCESS);
		}
		else
		{
			strMsg			= ErrorMsg.instance.GetMsg(strError);
		}
		
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, null, transform, -5f);
		// Refresh fetches the detail again, so the remaining count and each row's enabled state
		// reflect the new subscription.
		m_parent.Refresh();
	}
}
