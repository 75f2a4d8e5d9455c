/*
 * Counts consecutive breaks that each come within 1.6 s of the previous one, and turns that count
 * into a score multiplier.
 */
using UnityEngine;

public class Combo {
	public const float COMBO_GAP = 1.6f;

	private float m_lastComboTime = 0;

	private int m_comboCount = 0;
	private const float COMBO_WEIGHT_CONST = 1.09f;

	public void Init()
	{
		m_comboCount = 0;
	}

	public int CheckCombo(float curTime)		//컴보의 갯수를 넘겨줌, 갱신용과 점수 계산용 따로 필요할 수도 있음.
	{
		if(curTime - m_lastComboTime < COMBO_GAP)
			m_comboCount++;
		else
			m_comboCount = 0;

		m_lastComboTime = curTime;

		return m_comboCount;
	}

	/// <summary>
	/// Computes 1.09 to the power of combo, capped at 4; the cap first applies at combo 17, since
	/// 1.09^16 is about 3.97.
	/// </summary>
	public static float GetComboWeight(int combo)
	{
		float weight = 1f;
		for(int i = 0 ; i < combo ; i++)
			weight *= COMBO_WEIGHT_CONST;
		if(weight > 4)
			weight = 4;
		return weight;
	}
}
