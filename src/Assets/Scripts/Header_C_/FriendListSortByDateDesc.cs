/*
 * Orders UserInfo objects by m_regdate, newest first, by negating the ascending comparison.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendListSortByDateDesc :IComparer<UserInfo>
{
	public FriendListSortByDateDesc()
	{
	}
	
	public int Compare(UserInfo a, UserInfo b)
	{
		int nResult = 0;
		nResult = a.m_regdate.CompareTo(b.m_regdate);
		return -nResult;
	}
}
