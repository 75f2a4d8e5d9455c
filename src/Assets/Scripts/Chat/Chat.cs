using System;
using System.Xml;

// one chat message
public class Chat
{
	public const int STATE_MINE = 1;
	public const int STATE_OTHER = 2;

	public int		m_seqNo;
	public int		m_state;			// STATE_MINE / STATE_OTHER (balloon side)
	public string	m_strChat	= string.Empty;
	public DateTime	m_dateTime;
	public int		m_readCount;		// not yet read by the partner

	public Chat(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "message_seq_no":
					m_seqNo = Tools.GetIntVal(node);
					break;
				case "send_user_no":
					m_state = Tools.GetInt64Val(node) == GlobalMgr.instance.m_myInfo.m_no ? STATE_MINE : STATE_OTHER;
					break;
				case "message":
					m_strChat = Tools.GetStringVal(node);
					break;
				case "reg_date":
					m_dateTime = DateTime.Parse(Tools.GetStringVal(node));
					break;
				case "read_count":
					m_readCount = Tools.GetIntVal(node);
					break;
			}
		}
	}
}
