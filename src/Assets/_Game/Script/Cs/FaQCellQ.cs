/*
 * Question row of the FAQ list. When tapped it passes its answer cell to the delegate and flips
 * its state sprite between animations 0 and 1. Set must run first, since it assigns the delegate
 * and wires the click.
 */
using UnityEngine;

public class FaQCellQ : MonoBehaviour 
{
	public SpriteText   m_txt;
    FaQCellA			m_answer;
    UIListItem			m_item;
	public PackedSprite m_state;
    public int          m_stateSeq;

    public delClick		m_del;
	
	public delegate void delClick(FaQCellA answer);

	public void Set(string txt, FaQCellA answer, delClick del)
	{
		m_del							= del;
		m_txt.Text						= "- " + txt;
		m_answer						= answer;
		
		m_item							= GetComponent<UIListItem>();		
		m_item.scriptWithMethodToInvoke	= this;
		m_item.methodToInvoke			= "OnClick";

        m_stateSeq = 0;
        m_state.PlayAnim(m_stateSeq);
	}
	
	public void OnClick()
	{
		m_del(m_answer);
        
        // 1 - seq alternates 0 and 1 on each click.
        m_stateSeq = 1 - m_stateSeq;
        m_state.PlayAnim(m_stateSeq);
	}
}
