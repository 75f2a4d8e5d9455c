using System.IO;

// CRC-32 (IEEE 802.3, as zip) of a cached file, compared with the server's crc_value
public class CRCTool
{
	uint[] m_table = new uint[256];

	private static CRCTool m_instance = null;

	public static CRCTool instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new CRCTool();
			return m_instance;
		}
	}

	public CRCTool()
	{
		for (uint i = 0; i < 256; i++)
		{
			uint c = i;
			for (int k = 0; k < 8; k++)
				c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			m_table[i] = c;
		}
	}

	public int GetCrcValue(string strFile)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte b in File.ReadAllBytes(strFile))
			crc = m_table[(crc ^ b) & 0xFF] ^ (crc >> 8);
		return unchecked((int)(crc ^ 0xFFFFFFFF));
	}
}
