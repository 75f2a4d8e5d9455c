/*
 * Maps grid cells to local positions spaced 0.78 apart, starting from (-2.34, -3.16); for example,
 * cell (6, 8) is at (2.34, 3.08), and each column's drop start sits at y 4.1.
 */
using UnityEngine;

public class BlockPosition {
	
	public const float POS_Z = 0.0f;	

	public const float STANDARD_POS_X = -2.34f;
	public const float STANDARD_POS_Y = -3.16f;
	public const float START_POS_Y = 4.1f;

	public const float GAP_X = 0.78f;
	public const float GAP_Y = 0.78f;

	public static Vector3 GetBlockStartPosition(short x)
	{
		Vector3 pos = new Vector3(STANDARD_POS_X + x * GAP_X, START_POS_Y, 0.0f);
		return pos;
	}

	public static Vector3 GetBlockPosition(short x, short y)
	{
		Vector3 pos = new Vector3(STANDARD_POS_X + x * GAP_X, STANDARD_POS_Y + y * GAP_Y, 0.0f);
		return pos;
	}
}
