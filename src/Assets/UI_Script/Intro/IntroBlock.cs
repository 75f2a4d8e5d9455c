/*
 * Moves one intro block from a start to an end local position over half a second with an ease-in
 * curve. Set arms the move, and Update advances it each frame until it lands.
 */
using UnityEngine;

public class IntroBlock : MonoBehaviour {

	public PackedSprite m_img;
	public static readonly int[] INTRO_BLOCK_Y = { 5, 4, 3, 2, 1, 3, 4, 5 };
	public const int MAX_INTRO_BLOCK_X = 8;

	bool m_bAni;
	float m_startTime;
	Vector3 m_posStart;
	Vector3 m_posEnd;
	Vector3 m_posCur = new Vector3();
	Transform m_transform;

	public void	Set(int type, Vector3 startPos, Vector3 endPos, float startTime) {
		m_img.PlayAnim(0, type);

		m_bAni = true;
		m_startTime = startTime;
		m_posStart = startPos;
		m_posEnd = endPos;
		m_transform = transform;
	}

	void Update() {
		if (m_bAni) {
			Ani();
		}
	}

	public void Ani() {
		float fTime = Time.time;
		float fRatio = (fTime - m_startTime) / 0.5f;
		if (fRatio < 0) {
			m_transform.localPosition = m_posStart;
			return;
		}
		else if (fRatio > 1.0f) {
			m_transform.localPosition = m_posEnd;
			m_bAni = false;
			return;
		}
		// Scaling by 1.045, squaring and subtracting 0.05 gives an ease-in blend. At ratio 0.5 the
		// blend is 0.5225² − 0.05 ≈ 0.223. Just before the end it is about 1.04, slightly past
		// m_posEnd, until the ratio-over-one branch snaps it back.
		fRatio *= 1.045f;
		fRatio = fRatio * fRatio - 0.05f;
		m_posCur.Set(m_posEnd.x * fRatio + m_posStart.x * (1.0f - fRatio), m_posEnd.y * fRatio + m_posStart.y * (1.0f - fRatio), 0.0f);
		m_transform.localPosition = m_posCur;

	}
}
