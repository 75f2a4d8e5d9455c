/*
 * Keeps contacts keyed by phone number, each with the time it was last sent to, and persists them
 * to a file in which every line goes through Des.instance. Add either stores a new contact or
 * refreshes the sent time of the one already under that number. Arrange drops entries whose sent
 * time is at least 168 hours old. LoadFromFile rebuilds the dictionary from the file, runs Arrange
 * and writes the result back through SaveToFile, so expired entries also leave the file on each
 * load.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;


//==================================================================================
[System.Serializable]
public class ContactInfo
{
	public ContactInfo() {}
	
	public ContactInfo(string strName, string strPhone)
	{
		m_strName = strName;
		// Hyphens are removed so numbers written with and without them map to the same dictionary
		// key, e.g. 12-34 becomes 1234.
		m_strPhoneNo = strPhone.Replace("-", string.Empty);
	}
	
	public string m_strName;
	public string m_strPhoneNo;
	/// <summary>
	/// An entry still holding MinValue is always old enough for Arrange to remove.
	/// </summary>
	public DateTime m_sentTime = DateTime.MinValue;
}

//==================================================================================
[System.Serializable]
public class ContactDic
{
	public ContactDic() {}
	
	public Dictionary<string, ContactInfo> m_data = new Dictionary<string, ContactInfo>(); // key = phoneno

	public void Clear()
	{
		m_data.Clear();
	}
	
	public int GetCount()
	{
		return m_data.Count;
	}
	
	/// <summary>
	/// A new number is stored with the object's own sent time; for a known number the passed object
	/// is discarded and only the stored entry's sent time moves to now.
	/// </summary>
	public void Add(ContactInfo info)
	{
		ContactInfo aInfo = GetByPhoneNo(info);
		if (aInfo == null)
		{
			m_data.Add(info.m_strPhoneNo, info);
		}
		else
		{
			aInfo.m_sentTime = DateTime.Now;
		}
	}
	
	// infoObj.name != null, infoObj.phone != null
	public ContactInfo GetByPhoneNo(ContactInfo obj) 
	{
		ContactInfo info = null;
		if (m_data.TryGetValue(obj.m_strPhoneNo, out info))
		{
			return info;
		}
		return null;
	}
	
	public void Arrange()
	{
		DateTime dtNow = DateTime.Now;
		List<string> noArrangeList = new List<string>();
		
		// Keys are gathered first and removed in a second loop because removing from a Dictionary
		// while enumerating it throws.
		foreach (KeyValuePair<string, ContactInfo> pair in m_data)
		{
			TimeSpan ts = dtNow - pair.Value.m_sentTime;
			if (ts.TotalHours >= 168) // 168h == 7일 지난 것
			{
				noArrangeList.Add(pair.Key);
			}
		}
		
		foreach (string key in noArrangeList)
		{
			m_data.Remove(key);
		}
	}
	
	public void LoadFromFile(string strFile)
	{
		m_data.Clear();

		if (!File.Exists(strFile))
			return;	

		Des objDes = Des.instance;
		string strValue;
		int count = 0;
		try
		{
			using (StreamReader sr = new StreamReader(strFile))
			{   
				strValue = sr.ReadLine();
				if (strValue != null && strValue.Length > 0)
				{
					strValue = objDes.Decrypt(strValue);
					count = Tools.GetIntVal(strValue);
				}

				// All three lines of a record are read even when one is empty, so later records
				// stay aligned; only records with all three values are kept, and any exception,
				// including a duplicate number hitting Dictionary.Add, empties the dictionary.
				for (int i = 0; i < count; ++i) // 전체 갯수
				{
					ContactInfo info = new ContactInfo();

					DateTime aDate = DateTime.Now;
					int cnt = 0;
					
					strValue = sr.ReadLine();
					if (strValue != null && strValue.Length > 0)
					{
						info.m_strPhoneNo = objDes.Decrypt(strValue);
						cnt++;
					}
					
					strValue = sr.ReadLine();
					if (strValue != null && strValue.Length > 0)
					{
						info.m_strName = objDes.Decrypt(strValue);
						cnt++;
					}
					
					strValue = sr.ReadLine();
					if (strValue != null && strValue.Length > 0 && DateTime.TryParse(objDes.Decrypt(strValue), out aDate))
					{
						info.m_sentTime = aDate;
						cnt++;
					}
					if (cnt == 3)
					{
						m_data.Add(info.m_strPhoneNo, info);
					}
				}
			}
			
			Arrange();
			
			SaveToFile(strFile);
		}
		catch(Exception)
		{
			Clear();
		}
	}
	
	public void SaveToFile(string strFile)
	{
		string strValue;
		Des objDes = Des.instance;
		
		using (StreamWriter sw = new StreamWriter(strFile, false))
		{
			// Writes the count line, then phone, name and time for each entry, the order
			// LoadFromFile reads back.
			strValue = objDes.Encrypt(m_data.Count.ToString());
			sw.WriteLine(strValue);
			foreach (KeyValuePair<string, ContactInfo> aPair in m_data)
			{
				strValue = objDes.Encrypt(aPair.Value.m_strPhoneNo.ToString());
				sw.WriteLine(strValue);
				strValue = objDes.Encrypt(aPair.Value.m_strName.ToString());
				sw.WriteLine(strValue);
				strValue = objDes.Encrypt(aPair.Value.m_sentTime.ToString());
				sw.WriteLine(strValue);
			}
			sw.Flush();
			sw.Close();
		}
	}
}
