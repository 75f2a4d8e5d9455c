/*
 * A button row that calls the callback given to SetDel when pressed, and does nothing if no
 * callback was set.
 */
using UnityEngine;

public class UIFriendListMoreCell : MonoBehaviour {

	public delegate void delOnClick();
	public delOnClick	m_del;
	public UIButton m_btnMore;
	
	public void SetDel( delOnClick del )
	{
		m_del = del;
		m_btnMore.scriptWithMethodToInvoke = this;
		m_btnMore.methodToInvoke = "OnClick";
	}
	public void OnClick()
	{
		if( m_del != null )
		{
			m_del();
		}
	}
}
