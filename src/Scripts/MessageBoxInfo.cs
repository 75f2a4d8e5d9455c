/*
 * Parses message box entries from XML into MessageBoxInfo objects and keeps them in a list ordered
 * newest first. Set replaces the whole list on each call and then sorts it with the
 * descending-date comparer.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml;

public class MessageBoxInfo
{
	public static class MESSAGE_TYPE
	{
		public const int MT_ADMIN = 0;
		public const int MT_USER = 1;
	}

	public int		m_key;				// message_no
	public int		m_type;				// MESSAGE_TYPE
	public long		m_no;				// sender user no
	public string	m_strMsg	= string.Empty;
	public DateTime	m_dt;
	public bool		m_bItemAttatched;

	public MessageBoxInfo(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "message_no":
					m_key = Tools.GetIntVal(node);
					break;
				case "message_type":
					m_type = Tools.GetIntVal(node);
					break;
				case "send_user_no":
					m_no = Tools.GetInt64Val(node);
					break;
				case "message":
					m_strMsg = Tools.GetStringVal(node);
					break;
				case "reg_date":
					// DateTime.Parse throws a FormatException if the reg_date text is not a
					// recognizable date, which stops construction of the entry.
					m_dt = DateTime.Parse(Tools.GetStringVal(node));
					break;
				case "item_attach_tag":
					m_bItemAttatched = Tools.GetStringVal(node) == "Y";
					break;
			}
		}
	}
}

public class MessageBoxInfoList
{
	public List<MessageBoxInfo> m_list = new List<MessageBoxInfo>();
	public int m_showCount;				// badge count (character_info message_box_count)

	MessageBoxInfoListSortByDateDesc m_sort = new MessageBoxInfoListSortByDateDesc();

	public MessageBoxInfoList() {}

	public int GetCount() { return m_list.Count; }

	public void Clear()
	{
		m_list.Clear();
	}

	/// <summary>
	/// Returns null for an index outside the list instead of throwing.
	/// </summary>
	public MessageBoxInfo GetAt(int seq)
	{
		if (seq < 0 || seq >= m_list.Count)
			return null;
		return m_list[seq];
	}

	public void Set(XmlNodeList nodes)
	{
		m_list.Clear();	// each answer is the whole box (two refreshes may be in flight)
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "MESSAGE_BOX_INFO":
					m_list.Add(new MessageBoxInfo(node.ChildNodes));
					break;
			}
		}
		// The sort runs after all entries are added. List.Sort is not stable, so messages with the
		// same date may come out in any order.
		m_list.Sort(m_sort);
	}
}

public class MessageBoxInfoListSortByDateDesc : IComparer<MessageBoxInfo>
{
	public int Compare( MessageBoxInfo a, MessageBoxInfo b ) { 
		// Negating CompareTo reverses the order, so the later date compares as smaller and comes
		// first.
		return -a.m_dt.CompareTo(b.m_dt); 
	}
}
