/*
 * Holds contacts in a plain list, finds them by linear scans over phone numbers, and sorts them by
 * name with ContactListSort.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//==================================================================================
[System.Serializable]
public class ContactList
{
	public ContactList()
	{
	}
	
	public List<ContactInfo> m_list = new List<ContactInfo>();

	public void Clear()
	{
		m_list.Clear();
	}
	
	public int GetCount()
	{
		return m_list.Count;
	}
	
	public void Add(ContactInfo info)
	{
		m_list.Add(info);
	}

	public ContactInfo GetAt(int seq)
	{
		// Out-of-range indexes return null rather than throwing.
		if (seq < 0 || seq >= m_list.Count)
			return null;
		
		return m_list[seq];
	}

	// infoObj.name != null, infoObj.phone != null
	public ContactInfo GetByPhoneNo(ContactInfo obj) 
	{
		// Returns the first contact with an equal phone string, or null when none matches.
		for (int i = 0; i < m_list.Count; i++)
		{
			if (obj.m_strPhoneNo == m_list[i].m_strPhoneNo)
				return m_list[i];
		}	
		
		return null;
	}
	
	public bool isExistByPhoneNo(ContactInfo obj) 
	{
		for (int i = 0; i < m_list.Count; i++)
		{
			if (obj.m_strPhoneNo == m_list[i].m_strPhoneNo)
				return true;
		}	
		
		return false;
	}
	
	public void LoadFromFile(string strFile)
	{
	}
	
	public void SaveToFile(string strFile)
	{
	}
	
	public void Sort()
	{
		ContactListSort clSort = new ContactListSort();
		m_list.Sort(clSort);
	}
}

//==================================================================================
public class ContactListSort :IComparer<ContactInfo>
{
	public ContactListSort()
	{
	}
	
	public int Compare(ContactInfo a, ContactInfo b)
	{
		// Culture-sensitive string comparison of names, giving ascending order.
		return a.m_strName.CompareTo(b.m_strName);
	}
}
