/*
 * Notice title row showing the title and a time string. When tapped, it hands its answer cell to
 * the delegate and swaps its state sprite between animations 0 and 1. Set must run before any
 * click, since it assigns the delegate and wires the click.
 */
using UnityEngine;

public class NoticeCellQ : MonoBehaviour 
{
    UIListItem			m_item;
	public SpriteText   m_txt;
	public SpriteText   m_txtTime;
    NoticeCellA			m_answer;
	public PackedSprite m_state;
    public int          m_stateSeq;

    public delClick		m_del;
	
	public delegate void delClick(NoticeCellA answer);

	public void Set(string txt, string strTime, NoticeCellA answer, delClick del)
	{
		m_txt.Text						= "- " + txt;
		m_txtTime.Text					= strTime;
		  
		m_del							= del;
		m_answer						= answer;

		m_item							= GetComponent<UIListItem>();		
		m_item.scriptWithMethodToInvoke	= this;
		m_item.methodToInvoke			= "OnClick";

        m_stateSeq = 0;
        m_state.PlayAnim(m_stateSeq);
	}
	
	public void OnClick()
	{
		// The delegate is called before the state sprite flips.
		m_del(m_answer);
        
        // Alternates 0 and 1 on each click.
        m_stateSeq = 1 - m_stateSeq;
        m_state.PlayAnim(m_stateSeq);
	}
}
