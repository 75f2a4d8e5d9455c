/*
 * Shows or hides a sale badge with a two-digit discount rate drawn through Tools.DrawSpriteNum.
 */
using UnityEngine;

public class UISaleInfo : MonoBehaviour
{
	public PackedSprite m_bg;
	public const int MAX_CIPHER = 2;
	public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];

	public void Set(bool bInSale, int rate)
	{
		// The background and both digit sprites are unhidden before drawing, and all are hidden
		// when the item is not on sale.
		if( bInSale )
		{
			m_bg.Hide(false);
			for(int i = 0; i < MAX_CIPHER; i++)
				m_num[i].Hide(false);

			Tools.DrawSpriteNum(rate, MAX_CIPHER, m_num, false);
		}
		else
		{
			m_bg.Hide(true);
			for(int i = 0; i < MAX_CIPHER; i++)
				m_num[i].Hide(true);
		}
	}
}
