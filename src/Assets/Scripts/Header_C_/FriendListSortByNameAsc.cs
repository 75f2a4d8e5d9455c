/*
 * Orders UserInfo objects by m_name, ascending, with culture-sensitive string comparison.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendListSortByNameAsc : IComparer<UserInfo>
{
	public FriendListSortByNameAsc()
	{
	}
	
	public int Compare(UserInfo a, UserInfo b)
	{
		int nResult = 0;
		nResult = a.m_name.CompareTo(b.m_name);
		return nResult;
	}
}
