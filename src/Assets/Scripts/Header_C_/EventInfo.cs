/*
 * Holds event banner data parsed from server XML, plus a small GameObject pool. EventInfoList.Set
 * builds one EventInfo per BANNER_IMAGE_INFO element. Each EventInfo reads its ids, types, image
 * URLs and CRCs, fills a header of counts and appends subscription entries. CheckNeedPatchList and
 * CheckNeedPatchDetail compare a local image file's CRC with the server's value to decide whether
 * it must be fetched again. GameObjectPool parks released objects under one hidden parent and
 * hands them back in release order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;

//=====================================================================================
public class GameObjectPool {
	/// <summary>
	/// Created by Init, so Init must run before Release or Dispose.
	/// </summary>
	GameObject	m_parent;
    Queue<GameObject> m_pool	= new Queue<GameObject>();
	/// <summary>
	/// Shared across all pools and only ever incremented, giving each pool's parent a distinct name
	/// such as GO Pool_0, GO Pool_1.
	/// </summary>
	static int m_poolCount = 0;

	public void Init() {
		m_parent = new GameObject();
		m_parent.name = "GO Pool_" + m_poolCount;
		// The parent is inactive and placed far off at z -10000, so objects parented under it are
		// neither active in the hierarchy nor in view.
		m_parent.SetActive(false);
		m_parent.transform.position = new Vector3(0, 0, -10000);

		m_poolCount++;
	}
	
	public GameObject Pop()
	{
		// An empty pool returns null; a returned object stays under the hidden parent until the
		// caller moves it.
		if(m_pool.Count <= 0)
			return null;
		
		return m_pool.Dequeue();
	}
	
	public void Release(GameObject obj)
	{
		obj.transform.parent = m_parent.transform;
		obj.transform.localPosition = Vector3.zero;
		m_pool.Enqueue(obj);
	}
	
	public void Dispose()
	{
		m_pool.Clear();
		// Destroying the parent also destroys every object still parked under it.
		GameObject.Destroy(m_parent);
		Tools.ClearMemory();
	}
}
//=====================================================================================

public class EventDetailInfo
{
	public EventDetailInfo() {}
	
	public int m_totalCount;
	public int m_subscriptCount;
	public int m_remainCount;
	
	public void Set(System.Xml.XmlNodeList nodes)
	{
        foreach(System.Xml.XmlNode xel in nodes)
        {
			switch(xel.Name) 
			{
				case "header_count":
					m_totalCount = Tools.GetIntVal(xel);
					break;
				case "total_subscript_count":
					m_subscriptCount = Tools.GetIntVal(xel);
					break;
				case "remain_count":
					m_remainCount = Tools.GetIntVal(xel);	
					break;
			}
		}
	}
}
//=====================================================================================
public class EventSubscriptInfo
{
	public EventSubscriptInfo() {}
	public EventSubscriptInfo(System.Xml.XmlNodeList nodes)
	{		
		Set(nodes);
	}
	
	public int m_key;
	public int m_needCount;
	public int m_subscriptCount;

	public void Set(System.Xml.XmlNodeList nodes)
	{
		foreach(System.Xml.XmlNode xel in nodes)
		{
			switch(xel.Name) 
			{
				case "event_seq_no":
					m_key = Tools.GetIntVal(xel);
					break;
				case "subscript_need_count":
					m_needCount = Tools.GetIntVal(xel);
					break;
				case "subscript_count":
					m_subscriptCount = Tools.GetIntVal(xel);
					break;		
			}
		}
	}
}
//=====================================================================================
public class EventSubscriptInfoList
{
	public List<EventSubscriptInfo> m_list = new List<EventSubscriptInfo>();
	
	public EventSubscriptInfoList() {}
	
	public void Clear(){m_list.Clear();}
	
	public int GetCount() {return m_list.Count;}
	
	public EventSubscriptInfo GetAt(int seq)	
	{
		if (seq < 0 || seq >= m_list.Count)
			return null;
		return m_list[seq];
	}
	
	/// <summary>
	/// Appends without clearing the list.
	/// </summary>
	public void Set(System.Xml.XmlNodeList nodes)
	{
		foreach(System.Xml.XmlNode xel in nodes)
		{
			switch(xel.Name) 
			{
				case "EVENT_SUBSCRIPT_INFO":
					EventSubscriptInfo info = new EventSubscriptInfo(xel.ChildNodes);
					m_list.Add(info);
					break;
			}
		}
	}
}
//=====================================================================================
public class EventInfo
{
	public const int EVENT_TYPE_NORMAL		= 0;
	public const int EVENT_TYPE_ABNORMAL	= 1;
	public enum EVENT_TYPE { DETAIL = EVENT_TYPE_ABNORMAL }

	public const string EVENT_SUB_TYPE_SMS_INVITE = "SMS_INVITE";	// 이벤트 액션이 SMS초대 인 경우
	public const string EVENT_SUB_TYPE_REVIEW = "REVIEW";			// 이벤트 액션이 리뷰요청 인 경우

	public long m_key;
	public string m_listImageURL;
	public string m_listImageFileName;
	public int m_listImageCrc;    
	public EventDetailInfo m_detailHeader = new EventDetailInfo();
	public EventSubscriptInfoList m_subscriptionList	= new EventSubscriptInfoList();
	
	public int m_eventType;
	public string m_eventDetailType;

	public string m_detailImageURL;
	public string m_detailImageFileName;
	public int m_detailImageCrc;    

	private CRCTool m_objCrc;
	
	public EventInfo() {}
	
	public EventInfo(System.Xml.XmlNodeList nodes)
	{		
		Set(nodes);
	}
	
	public void Set(System.Xml.XmlNodeList nodes)
	{		
		// Cleared first because the subscription list only appends; the detail header is not
		// cleared and keeps its old counts for elements missing from the new XML.
		m_subscriptionList.Clear();
		
		foreach(System.Xml.XmlNode xel in nodes)
		{
			switch(xel.Name) 
			{
				case "event_no":
					m_key = Tools.GetInt64Val(xel);
					break;
					
				case "crc_value":
					m_listImageCrc = Tools.GetIntVal(xel);
					break;

				case "event_type":
					m_eventType = Tools.GetIntVal(xel);
					break;

				case "event_detail_type":
					m_eventDetailType = Tools.GetStringVal(xel);
					break;

				case "image_url":
					string strUrl = Tools.GetStringVal(xel);
					// The URL is split at its last slash, which stays on the file name: a/b/c.png
					// gives URL a/b and file name /c.png, so joining the two rebuilds the
					// original.
					int pos = strUrl.LastIndexOf("/");
					m_listImageURL = strUrl.Substring(0, pos);
					m_listImageFileName = strUrl.Substring(pos, strUrl.Length - pos);
					break;

				case "event_image_crc":
					m_detailImageCrc = Tools.GetIntVal(xel);
					break;

				case "event_image_url":
					string strUrl2 = Tools.GetStringVal(xel);
					int pos2 = strUrl2.LastIndexOf("/");
					// Same split as image_url, applied to the detail image.
					m_detailImageURL = strUrl2.Substring(0, pos2);
					m_detailImageFileName = strUrl2.Substring(pos2, strUrl2.Length - pos2);
					break;

				case "event_header_subscript_info":
					m_detailHeader.Set(xel.ChildNodes);
					break;
					
				case "event_subscript_list_info":
					// Every event_subscript_info group appends to the same list, so several groups
					// merge into one.
					foreach(System.Xml.XmlNode child in xel.ChildNodes)
					{
						switch(child.Name)
						{					
							case "event_subscript_info":
								m_subscriptionList.Set(child.ChildNodes);
								break;
						}
					}
					break;	
			}
		}
	}
	
	/// <summary>
	/// Returns true when the detail image file is missing or its CRC differs from the server's
	/// event_image_crc value; false means the local file can be reused.
	/// </summary>
	public bool CheckNeedPatchDetail(string strFile)
	{
		m_objCrc = CRCTool.instance;
		
		if (!File.Exists(strFile))
			return true;
		
		int crc = m_objCrc.GetCrcValue(strFile);
		if (m_detailImageCrc != crc)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Same check as CheckNeedPatchDetail, against crc_value for the list image.
	/// </summary>
	public bool CheckNeedPatchList(string strFile)
	{
		m_objCrc = CRCTool.instance;
		
		if (!File.Exists(strFile))
			return true;
		
		int crc = m_objCrc.GetCrcValue(strFile);
		if (m_listImageCrc != crc)
			return true;
		
		return false;
	}
}
//=====================================================================================
public class EventInfoList
{
	public List<EventInfo> m_list = new List<EventInfo>();
	
	public EventInfoList() {}
	
	public int GetCount() {return m_list.Count;}
	
	public void Clear()
	{
		m_list.Clear();
	}
	
	/// <summary>
	/// Linear search; returns the first event with the key, or null.
	/// </summary>
	public EventInfo FindByKey(long key)
	{
		for (int i = 0; i < m_list.Count; ++i)
		{
			if (m_list[i].m_key == key)
				return m_list[i];
		}
		
		return null;
	}
	
	public EventInfo GetAt(int seq)	
	{
		if (seq < 0 || seq >= m_list.Count)
			return null;
		return m_list[seq];
	}
	
	public void Set(System.Xml.XmlNodeList nodes)
	{
		// Appends to the existing list, so call Clear first to replace its contents.
		foreach(System.Xml.XmlNode xel in nodes)
		{
			switch(xel.Name) 
			{
				case "BANNER_IMAGE_INFO":
					EventInfo info = new EventInfo(xel.ChildNodes);
					m_list.Add(info);
					break;
			}
		}
	}
}
