/*
 * Draws an item count of up to three digit sprites, hiding leading zeros. It sizes and places the
 * background pieces and the whole widget by digit count, and hides everything for zero. A value
 * equal to the last one drawn returns at once.
 */
using UnityEngine;



public class UIItemCount : MonoBehaviour
{
	private const int MAX_CIPHER = 3;

	private readonly Vector3 ORIGIN_POS = new Vector3(0.35f, -0.34f, -0.1f);
	private readonly Vector3 NUM_POS = new Vector3(0.4f, 0.87f, 0f);
	
	public Transform m_transGroup;
	public Transform m_transNumGroup;
	
	public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];
	public SimpleSprite[] m_BG = new SimpleSprite[MAX_CIPHER];

	private int m_lastVal = -1;

	public void SetNum(int num)
	{
		// Values of 1000 or more show as 999, because only three digits exist.
		if (num >= 1000) {
			num = 999;
		}

		// m_lastVal starts at -1, so the first call always draws.
		if (m_lastVal == num)
		{
			return;
		}
		
		bool bNumVisible = false;
		int max_cipher = Tools.GetMaxCipher(num);
		
		// Walks from the highest digit down; a digit is shown once a nonzero digit has been seen,
		// so 42 hides the hundreds digit.
		for (int i=MAX_CIPHER-1; i>=0; --i)
		{
			int cipherVal = Tools.GetCipherNum(num, i);
			if ((!bNumVisible) && (cipherVal != 0))
			{
				bNumVisible = true;
			}
			m_num[i].Hide(!bNumVisible);
			
			m_num[i].PlayAnim(0, cipherVal);
		}
		
		if (num == 0)
		{
			m_BG[0].Hide(true);
			
			m_BG[1].Hide(true);

			m_BG[2].Hide(true);
		}
		else
		{
			m_BG[0].Hide(false);
			
			m_BG[1].Hide(false);

			m_BG[2].Hide(false);
			// Offsets scale by (2 - max_cipher). With a max_cipher of 1 the factor is 1, so the
			// digits sit at x 0.25, the middle background is 0.15 wide, and the widget moves 0.075
			// to the right.
			m_transNumGroup.localPosition = new Vector3(NUM_POS.x - (0.15f * (2-max_cipher)), NUM_POS.y, NUM_POS.z);
			
			m_BG[1].SetSize(0.15f * max_cipher, 0.36f);
			m_BG[1].transform.localPosition = new Vector3(0.165f - (0.075f * (2-max_cipher)), 0.87f, 0.0f);
			m_BG[2].transform.localPosition = new Vector3(0.4f - (0.15f * (2-max_cipher)), 0.87f, 0.0f);

			transform.localPosition = new Vector3(ORIGIN_POS.x + (0.075f * (2-max_cipher)), ORIGIN_POS.y, ORIGIN_POS.z);
		}

		m_lastVal = num;
	}
}
