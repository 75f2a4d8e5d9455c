using System.Collections.Generic;
using System.Xml;

public class FaQInfo
{
	public string m_strQ = string.Empty;
	public string m_strA = string.Empty;

	public FaQInfo(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "faq_question":
					m_strQ = Tools.GetStringVal(node);
					break;
				case "faq_answer":
					m_strA = Tools.GetStringVal(node);
					break;
			}
		}
	}
}

public class FaQInfoList
{
	public List<FaQInfo> m_list = new List<FaQInfo>();

	public FaQInfoList() {}

	public int GetCount() { return m_list.Count; }

	public void Clear()
	{
		m_list.Clear();
	}

	public FaQInfo GetAt(int seq)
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
				case "FAQ_INFO":
					m_list.Add(new FaQInfo(node.ChildNodes));
					break;
			}
		}
	}
}
