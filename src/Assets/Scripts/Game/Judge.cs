/*
 * Grades a block break by its size, scores it, and counts how many breaks got each grade.
 */
using UnityEngine;

public class Judge
{
	public const int JUDGE_NONE 		= -1;
	public const int JUDGE_0		 	= 0;
	public const int JUDGE_1		 	= 1;
	public const int JUDGE_2		 	= 2;
	public const int JUDGE_3		 	= 3;
	public const int MAX_JUDGE		 	= 4;
	
	private static readonly int[] JUDGE_STANDARD = new int[] { 0, 4, 8, 12 };

	public int[] m_count = new int[MAX_JUDGE];
	public void Clear()
	{
		for(int i = 0; i < MAX_JUDGE; ++i)
			m_count[i] = 0;
	}
	
	public void AddJudge(int judge)
	{
		m_count[judge]++;
	}
	
	/// <summary>
	/// Picks the highest grade whose threshold the count exceeds: 9 blocks beat 8 but not 12,
	/// giving grade 2, while 0 to 4 blocks give grade 0.
	/// </summary>
	public static void DoJudge(int breakCount, bool bClear, out int judge, out int score)
	{
		judge = 0;
		
		for(int i = MAX_JUDGE - 1; i >= 0; --i)
		{
			if(breakCount > JUDGE_STANDARD[i])
			{
				judge = i;
				break;
			}
		}

		if(bClear)
		{
			score = 25 * 10 * breakCount;
		}
		else
		{
			score = ( 3 * 3 * breakCount * breakCount + breakCount + 10) * 29;
		}
	}
}
