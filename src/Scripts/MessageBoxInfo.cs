using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MessageBoxInfoListSortByDateDesc : IComparer<MessageBoxInfo>
{
	public int Compare( MessageBoxInfo a, MessageBoxInfo b ) { 
		return -a.m_dt.CompareTo(b.m_dt); 
	}
}
