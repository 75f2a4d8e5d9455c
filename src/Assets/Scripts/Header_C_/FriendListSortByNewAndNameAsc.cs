/*
 * Puts friends registered within the last 24 hours ahead of older ones, then orders each group by
 * name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FriendListSortByNewAndNameAsc :IComparer<UserInfo>
{
	public FriendListSortByNewAndNameAsc()
	{
	}
	
	public int Compare(UserInfo a, UserInfo b)
	{
		int anew = (DateTime.Now - a.m_regdate).TotalHours > 24 ? 0 : 1;
		int bnew = (DateTime.Now - b.m_regdate).TotalHours > 24 ? 0 : 1;
		
		if(anew == bnew)
		{
			return a.m_name.CompareTo(b.m_name);
		}
		
		// When only a is new this gives 0 - 1 = -1, which puts a first.
		return bnew - anew;
	}
}
