using UnityEngine;

/*=========================================================================================================================
	채팅리스트에 추가되서 보여질 더보기 클래스
=========================================================================================================================*/
public class UIChatListMoreCell : MonoBehaviour
{
	public UIButton m_btnMore;

	private ChatUI m_parent;

	public void Set( ChatUI parent )
	{
		m_parent = parent;
		m_btnMore.scriptWithMethodToInvoke = this;
		m_btnMore.methodToInvoke = "OnMore";
	}

	public void OnMore( )
	{
		m_parent.AddPage( );
	}

	void Update( )
	{
	
	}
}
