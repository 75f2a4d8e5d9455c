/*
 * Tab bar for the three friend-screen modes. Each tab calls OnSelect_N by name, which disables the
 * chosen tab, re-enables the others and passes the mode to UIFriend.
 */
using UnityEngine;

public class UIFriendModeSelector : MonoBehaviour {

	public UIButton[] m_tab = new UIButton[UIFriend.MAX_MODE_COUNT];	
	
	private int			m_curMode = -1;
	private UIFriend	m_mgr;
	
	public void Init( UIFriend mgr )
	{
		m_mgr = mgr;
		for( int i = 0; i < UIFriend.MAX_MODE_COUNT; i++ )
		{
			m_tab[i].scriptWithMethodToInvoke = this;	
			// The names resolve to OnSelect_0 to OnSelect_2, so a new mode needs a matching
			// method.
			m_tab[i].methodToInvoke = "OnSelect_" + i;		
		}
	}
	
	public void OnSelect( int mode )
	{

		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_TAB );	
		m_curMode = mode;
		for( int i = 0; i < UIFriend.MAX_MODE_COUNT; i++ )
		{
			m_tab[i].SetControlState( (mode==i) ? UIButton.CONTROL_STATE.DISABLED: UIButton.CONTROL_STATE.NORMAL );	
		}
		m_mgr.OnSelect( mode );
	}
	
	public void OnSelect_0()
	{
		OnSelect ( UIFriend.MODE_FRIEND );
	}
	public void OnSelect_1()
	{
		OnSelect ( UIFriend.MODE_INVITED );
	}
	public void OnSelect_2()
	{
		OnSelect ( UIFriend.MODE_INVITE );
	}
		
}
