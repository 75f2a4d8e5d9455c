using System;
using System.Security.Cryptography;
using System.Text;

// DES cipher of the lines kept in local files (settings, billing, contacts, banner flags)
public class Des
{
	static readonly byte[] KEY = { 0x57, 0x65, 0x44, 0x61, 0x74, 0x65, 0x4B, 0x31 };
	static readonly byte[] IV = { 0x54, 0x69, 0x6E, 0x67, 0x49, 0x56, 0x30, 0x31 };

	DES m_des = DES.Create();

	private static Des m_instance = null;

	public static Des instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new Des();
			return m_instance;
		}
	}

	public string Encrypt(string str)
	{
		byte[] data = Encoding.UTF8.GetBytes(str);
		using (ICryptoTransform enc = m_des.CreateEncryptor(KEY, IV))
			return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
	}

	public string Decrypt(string str)
	{
		byte[] data = Convert.FromBase64String(str);
		using (ICryptoTransform dec = m_des.CreateDecryptor(KEY, IV))
			return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
	}
}
