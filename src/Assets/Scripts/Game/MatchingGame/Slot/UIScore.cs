/*
 * Shows a score of up to seven digits that rolls toward the value given to SetScore. Each frame,
 * Update moves the shown value by a tenth of the remaining gap and redraws the digit sprites with
 * DrawNum.
 */
using UnityEngine;

public class UIScore :  MonoBehaviour
{
	private const int MAX_CIPHER = 7;
	
	private int m_curScore;
	private int m_targetScore;

	public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];
	public PackedSprite[] m_comma = new PackedSprite[MAX_CIPHER];
	
	private void Clear()
	{
		m_curScore = 0;
		m_targetScore = 0;
		DrawNum(0);
	}
	
	// Use this for initialization
	void Start ()
	{
		Clear();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_targetScore == m_curScore) return;
		
		// Integer division gives the steps: going from 0 to 1000, the shown value becomes 100,
		// 190, 271 and so on. Once the gap is under 10 the step is 0 and the value snaps to the
		// target. When the score goes down, the steps are negative.
		int step = 	(m_targetScore - m_curScore)/10;
		if (step == 0) m_curScore = m_targetScore;
		else m_curScore = m_curScore + step;
		
		DrawNum(m_curScore);
	}
	
	public void SetScore(int score)
	{
		m_targetScore = score;
	}
	
	private void DrawNum(int score)
	{
		// Works from the highest place down. Places before the first non-zero value from
		// Tools.GetCipherNum stay hidden, along with their commas. A score of zero still shows a
		// single 0 in the lowest place.
		bool bNonZero = false;
		for (int i = (MAX_CIPHER-1); i >= 0; --i)
		{
			int num = Tools.GetCipherNum(score, i);
			if (num != 0) bNonZero = true;
			
			m_num[i].Hide(!bNonZero);
			m_num[i].PlayAnim(0, num);
			
			if (m_comma[i] != null)
			{
				m_comma[i].Hide(!bNonZero);
			}
		}
		if (bNonZero == false)
		{
			m_num[0].Hide(false);
			m_num[0].PlayAnim(0, 0);
		}
	}

}
