/*
 * Answer cell of the FAQ list; it starts collapsed and flips open or shut on Toggle. Set measures
 * the text height, places the top and bottom outline sprites around it and stretches the middle
 * sprite. Show hides or shows all three sprites and the text, and sets the list item's height to
 * the full height or to zero.
 */
using UnityEngine;

public class FaQCellA : MonoBehaviour {
	const float	WIDTH			= 5.47f;
	const float HEIGHT_GAP		= 0.1f;
	public const float OUTLINE_HEIGHT	= 0.24f;
	
	public const int MAX_CELL			= 3;
	
	public SpriteText	m_txt;
	
	public SimpleSprite[] 	m_cell		= new SimpleSprite[MAX_CELL];
	
	
	float 				m_height;
	UIListItem			m_item;
	
	bool				m_bShow;
	
	public void Set(string txt)
	{
		m_txt.Text			= txt;
		Vector3	v1			= m_txt.TopLeft;
		Vector3	v2			= m_txt.BottomRight;
		// Y falls downward, so the bottom-minus-top difference is negated to get a positive
		// height.
		float	realHeight	= -(v2.y - v1.y);

		m_item				= GetComponent<UIListItem>();
		
		// For example, text 1.0 high gives 1.0 + 0.48 + 0.2 = 1.68. The middle sprite is then 1.2
		// high, and the top and bottom sprites sit at +0.7 and -0.7.
		m_height			= realHeight + OUTLINE_HEIGHT * 2f + HEIGHT_GAP * 2f;
		m_bShow				= false;
		
		m_cell[0].transform.localPosition	= new Vector3(0, (realHeight + HEIGHT_GAP * 2f) * 0.5f + HEIGHT_GAP, -0.01f);
		m_cell[1].SetSize(WIDTH, m_height - OUTLINE_HEIGHT*2f);
		m_cell[2].transform.localPosition	= new Vector3(0, -((realHeight + HEIGHT_GAP * 2f) * 0.5f + HEIGHT_GAP), -0.01f);
		Show(m_bShow);
	}

	public void Toggle()
	{
		m_bShow				= !m_bShow;
		Show(m_bShow);
	}
	
	void Show(bool bShow)
	{
		for(int i=0; i<MAX_CELL; i++)
		{
			m_cell[i].Hide(!bShow);
		}

		if(bShow)
		{
			m_txt.Hide(false);
			m_item.SetSize(WIDTH, m_height);
		}
		else
		{
			m_txt.Hide(true);
			// Zero height lets the list close the gap left by a collapsed answer.
			m_item.SetSize(WIDTH, 0f);
		}
	}
}
