/*
 * Turns grid coordinates into intro block positions. Column x maps to -2.8 + 0.8x and row y to
 * -4.4 + 0.8y, and blocks start at height 6 before they drop. For example, (3, 2) gives (-0.4,
 * -2.8, 0).
 */
using UnityEngine;

public class IntroBlockPosition 
{
	public const float POS_Z = 0.0f;
	public const float STANDARD_POS_X = -2.8f;
	public const float STANDARD_POS_Y = -4.4f;
	public const float START_POS_Y = 6.0f;
	public const float GAP_X = 0.8f;
	public const float GAP_Y = 0.8f;
	
	public static Vector3 GetBlockStartPosition(short x)
	{
		Vector3 res = new Vector3(STANDARD_POS_X + (x * GAP_X),
		                          START_POS_Y,
		                          POS_Z);		
		return res;
	}
	
	public static Vector3 GetBlockPosition(short x, short y)
	{
		Vector3 res = new Vector3(STANDARD_POS_X + (x*GAP_X),
		                          STANDARD_POS_Y + (y*GAP_Y),
		                          POS_Z);
		return res;
	}
}
