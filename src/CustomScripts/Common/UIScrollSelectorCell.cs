/*
 * One row of a UIScrollSelector: it holds its index, code and text, and forwards a tap on its list
 * item to the parent's OnSelect.
 */
using UnityEngine;

public class UIScrollSelectorCell : MonoBehaviour
{
	public UIListItem	m_item;

	public PackedSprite	m_bg;
	public SpriteText	m_txt;
	
	private UIScrollSelector	m_parent;
	private int					m_index;
    private int                 m_code;
    private string              m_strDesc;

	//------------------------------
	
	public void Set( int idx, int code, string desc, UIScrollSelector parent )
	{
		m_index = idx;
		m_code = code;

        // Animation 0 is the normal background and 1 the selected one, matching how SetSelected
        // uses them.
        m_bg.PlayAnim( 0 );
        m_strDesc = desc;
		m_txt.Text = m_strDesc;
		
		m_parent = parent;
        m_item.scriptWithMethodToInvoke = this;
        m_item.methodToInvoke = "OnSelect";
	}
	
	public void SetSelected( bool bSelect )
	{
		if( bSelect )	m_bg.PlayAnim( 1 );
		else			m_bg.PlayAnim( 0 );
	}
	
	public void OnSelect(){

		m_parent.OnSelect( m_index, m_code, m_strDesc);
	}
}
