using System;
using UnityEngine;

/*=========================================================================================================================
	채팅리스트에 붙을 시간 정보 관리
=========================================================================================================================*/

public class UIChatListCellTime : MonoBehaviour
{
	public SpriteText m_txt;
	
	public void Set( DateTime dt )
	{
		m_txt.Text = Tools.GetDetailDateFormat( dt );
	}
}
