/*
 * Thin wrapper over a list of cells kept in the order they were added; GetAt throws on an index
 * outside 0..GetCount()-1.
 */
using System.Collections.Generic;
public class UIFriendListCellList {
	public List<UIFriendListCell> m_list = new List<UIFriendListCell>();
	
	public void Clear()
	{
		m_list.Clear();
	}
	public void Add( UIFriendListCell obj )
	{
		m_list.Add( obj );
	}
	public int GetCount()
	{
		return m_list.Count;
	}
	public UIFriendListCell GetAt( int seq )
	{
		return m_list[seq];
	}
}
