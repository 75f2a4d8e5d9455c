using UnityEngine;
using System;

public class ContactMgr : MonoBehaviour
{
	public const int MAX_GROUP = 5;
	private static readonly string[] GROUP_LAST_LETTER = { "", "F", "L", "R", "Z" };

	public ContactList[] m_contactList = new ContactList[MAX_GROUP];

	ContactDic m_sentList = new ContactDic();
	Action m_delInit;
	string m_strSentFile;

	public void SetInitDel(Action del)
	{
		m_delInit = del;
	}

	public void Init()
	{
		m_strSentFile = Tools.GetDefaultLocalPath() + "/SISMS.lib";
		m_sentList.LoadFromFile(m_strSentFile);

		for (int i = 0; i < MAX_GROUP; i++)
		{
			m_contactList[i] = new ContactList();
		}

		string strContacts = GlobalMgr.CallNativeFunc<string>("GetContactList");
		if (!string.IsNullOrEmpty(strContacts))
		{
			foreach (string line in strContacts.Split('\n'))
			{
				string[] values = line.Trim('\r').Split('\t');
				if (values.Length != 2 || values[0].Length == 0 || values[1].Length == 0)
					continue;

				ContactInfo info = new ContactInfo(values[0], values[1]);
				m_contactList[0].Add(info);
				m_contactList[GetGroup(info.m_strName)].Add(info);
			}
		}

		for (int i = 0; i < MAX_GROUP; i++)
		{
			m_contactList[i].Sort();
		}

		if (m_delInit != null)
			m_delInit();
	}

	// 0: 전체, 1: A-F, 2: G-L, 3: M-R, 4: S-Z 및 기타
	int GetGroup(string strName)
	{
		string first = strName.Substring(0, 1).ToUpper();
		for (int i = 1; i < MAX_GROUP - 1; i++)
		{
			if (string.Compare(first, "A", StringComparison.Ordinal) >= 0 && string.Compare(first, GROUP_LAST_LETTER[i], StringComparison.Ordinal) <= 0)
				return i;
		}
		return MAX_GROUP - 1;
	}

	public bool CanSend(ContactInfo info)
	{
		return m_sentList.GetByPhoneNo(info) == null;
	}

	public void AddSentList(ContactInfo info)
	{
		info.m_sentTime = DateTime.Now;
		m_sentList.Add(info);
		m_sentList.SaveToFile(m_strSentFile);
	}
}
