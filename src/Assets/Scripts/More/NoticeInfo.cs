using System;
using System.Collections.Generic;
using System.Xml;

public class NoticeInfo
{
	public string	m_strTitle		= string.Empty;
	public string	m_strContent	= string.Empty;
	public DateTime	m_date;

	public NoticeInfo(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "notice_title":
					m_strTitle = Tools.GetStringVal(node);
					break;
				case "notice_content":
					m_strContent = Tools.GetStringVal(node);
					break;
				case "reg_date":
					m_date = DateTime.Parse(Tools.GetStringVal(node));
					break;
			}
		}
	}
}

public class NoticeInfoList
{
	public List<NoticeInfo> m_list = new List<NoticeInfo>();

	public NoticeInfoList() {}

	public int GetCount() { return m_list.Count; }

	public void Clear()
	{
		m_list.Clear();
	}

	public NoticeInfo GetAt(int seq)
	{
		if (seq < 0 || seq >= m_list.Count)
			return null;
		return m_list[seq];
	}

	public void Set(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "NOTICE_INFO":
					m_list.Add(new NoticeInfo(node.ChildNodes));
					break;
			}
		}
	}
}
