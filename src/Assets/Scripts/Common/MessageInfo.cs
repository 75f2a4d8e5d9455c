using System.Xml;

// message handed out at login (message_info)
public class MessageInfo
{
	public string m_strMsg = string.Empty;

	public MessageInfo() {}

	public void Set(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "message":
					m_strMsg = Tools.GetStringVal(node);
					break;
			}
		}
	}
}
