/*
 * Draws an integer into three digit sprites through Tools.DrawSpriteNum, for the VIP count
 * displays.
 */
using UnityEngine;

public class UICountVipContent : MonoBehaviour
{
	private const int MAX_CIPHER = 3;
	private const float MOVE_GAP = -0.11f;
	
	public GameObject m_anchor;
	public PackedSprite[]	m_num = new PackedSprite[MAX_CIPHER];
	public void Set(int val)
	{
		Tools.DrawSpriteNum (val, MAX_CIPHER, m_num, false);
	}
}
