/*
 * Stores friends as UserInfo objects and reorders them in place with one of three comparers, each
 * created once and reused for every sort.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendList
{
	public List<UserInfo> m_list = new List<UserInfo>();

	private FriendListSortByDateDesc m_sortbyDate = new FriendListSortByDateDesc();
	private FriendListSortByNameAsc m_sortbyName = new FriendListSortByNameAsc();
	private FriendListSortByNewAndNameAsc m_sortbyNewAndName = new FriendListSortByNewAndNameAsc();

	public FriendList() {}
	
	public int GetCount() { return m_list.Count; }
		
	public UserInfo GetAt(int seq)
	{
		// Indexes the list directly, so an out-of-range seq throws ArgumentOutOfRangeException.
		return m_list[seq];
	}	
	
	public void Clear()
	{
		m_list.Clear();
	}
	
	public void AddFriend(UserInfo obj)
	{
		m_list.Add(obj);
	}
	
	public void AddFriend(System.Xml.XmlNodeList nodes)
	{
		// Builds a new UserInfo from the nodes through SetUser and appends it with no duplicate
		// check.
		UserInfo objInfo = new UserInfo();
		objInfo.SetUser(nodes);
		m_list.Add(objInfo);
	}

	public void SortByDateDesc()
	{
		m_list.Sort(m_sortbyDate);
	}
	
	public void SortByNameAsc()
	{
		m_list.Sort(m_sortbyName);
	}
	
	public void SortByNewAndNameAsc()
	{
		m_list.Sort(m_sortbyNewAndName);
	}
}
