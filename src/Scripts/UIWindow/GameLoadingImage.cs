using System.Xml;

// one loading-screen image offered by the server
public class GameLoadingImage
{
	public string	m_strPath		= string.Empty;
	public string	m_strFileName	= string.Empty;
	public int		m_imgCRC;
	public int		m_showRate;			// weight of the random pick
	public int		m_gameType;			// 0 = every game mode
	public int		m_gender;			// 0 = both, else gender code (1 = male, 2 = female)

	public GameLoadingImage(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "image_url":
					string text = Tools.GetStringVal(node);
					int seperator = text.LastIndexOf("/");
					m_strPath = text.Substring(0, seperator);
					m_strFileName = text.Substring(seperator, text.Length - seperator);
					break;
				case "crc_value":
					m_imgCRC = Tools.GetIntVal(node);
					break;
				case "show_rate":
					m_showRate = Tools.GetIntVal(node);
					break;
				case "game_type":
					m_gameType = Tools.GetIntVal(node);
					break;
				case "gender":
					m_gender = Tools.GetIntVal(node);
					break;
			}
		}
	}

	public bool isAvailable(int gameType, int gender)
	{
		return (m_gameType == 0 || m_gameType == gameType) && (m_gender == 0 || m_gender == gender);
	}

	public string GetClientPath()
	{
		return Tools.GetDefaultLocalPath() + "/loading" + m_strFileName;
	}

	// the downloaded copy, read back through WWW
	public string GetClientURL()
	{
		return Tools.GetLocalPath("/loading" + m_strFileName);
	}
}
