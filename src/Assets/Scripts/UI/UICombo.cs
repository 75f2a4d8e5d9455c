using UnityEngine;

/// <summary>
/// Possible combo.
/// </summary>
public class UICombo : MonoBehaviour 
{
	private const int MAX_CIPHER = 2;				/// 최대 자리수
	private const int MAX_COMBO_LEVEL = 3;			/// 최대 콤보 레벨
	private const float COMBO_SHOW_TIME = 1.6f;		/// 콤보 보이는 시간
	private const float MOVE_Y_GAP = 1f;
	
	private float m_curTime;
	private float m_closeTime;
	
	public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];	/// 디지트
	public PackedSprite m_txt;
	
	private Vector3 POS = new Vector3(0.85f, 2f, -0.1f);
	
	public FadeEffector m_effector;
	
	private Transform m_trans;
	private Vector3 m_posStart = new Vector3();
	private Vector3 m_posEnd = new Vector3();
	private Vector3 m_posCur = new Vector3();		/// current position

	private void Start()
	{
		m_trans = transform;
	}

	private void Update()
	{
		// 엄데이트 타임
		m_curTime = Time.time;
		
		// 경과시간이 지나면...
		if(m_curTime > m_closeTime)
		{
			// Deactivation stops later frames, but this frame still moves the label.
			Close ();
		}
		
		// percent
		float rate = 1f - (m_closeTime - m_curTime) / COMBO_SHOW_TIME;
		// rate runs 0 to 1 over COMBO_SHOW_TIME. Example: 0.8 s in, rate is 0.5, so the label sits
		// halfway up MOVE_Y_GAP.
		m_posCur.Set(m_posEnd.x * rate + m_posStart.x * (1f - rate),
			m_posEnd.y * rate + m_posStart.y * (1f - rate), 0f);
		
		// change pos
		m_trans.localPosition = m_posCur;
	}
	
	/// 콤보 레벨로 반환
	/// <param name="combo">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	private int GetComboLevel(int combo)
	{
		// Above 15 gives level 2, 9 to 15 gives level 1, and 8 or less gives level 0, matching the
		// three levels in MAX_COMBO_LEVEL.
		if(combo > 15)
		{
			return 2;
		}
		else if(combo > 8)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}
	
	/// Show
	/// <param name="index">
	/// A <see cref="Position"/>
	/// </param>
	/// <param name="combo">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void ShowCombo(int combo, Position index)
	{
		SetCombo(combo);
		
		// get position
		Vector3 pos = BlockPosition.GetBlockPosition(index.m_x, index.m_y);
		// 0.39 lifts the label above the block centre. It then rises MOVE_Y_GAP from there.
		m_posCur.Set(pos.x, pos.y + 0.39f, 0f);
		
		// set start position
		m_posStart.Set(pos.x, pos.y + 0.39f, 0f);
		m_posEnd.Set(pos.x, pos.y + 0.39f + MOVE_Y_GAP, 0f);
		
		m_trans.localPosition = m_posStart;
	}
	
	/// 숫자를 설정해준다.
	/// <param name="combo">
	/// A <see cref="System.Int32"/>
	/// </param>
	private void SetCombo(int combo)
	{
		m_curTime = Time.time;
		bool bNew = false;
		// The spring on the label plays only when it was hidden. A combo during display only
		// restarts the timer and digits.
		if(!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(true);
			bNew = true;
		}
		
		// Each combo resets the full 1.6 s. The fade-out is given 1.6 * 0.33, about 0.53 s.
		m_closeTime = m_curTime + COMBO_SHOW_TIME;
		
		// 그림 플레이
		int level = GetComboLevel(combo);
		m_txt.PlayAnim(level);
		if(bNew)
		{
			m_txt.animation.Play("ComboSpring");
		}
		
		bool bShow = false;
		
		// 숫자 나열
		for(int i = MAX_CIPHER - 1; i >= 0 ; i--)
		{
			// 자리수
			int cipher = Tools.GetCipherNum(combo, i);
			
			// 0개 이상이면 show
			if(cipher != 0) bShow = true;
			
			// 숫자가 보일건지
			m_num[i].Hide(!bShow);
			m_num[i].PlayAnim(level, cipher);
			
			if(bShow)
			{
				m_num[i].animation.Play("ComboSpring");
			}
		}
		
		// 0이면 맨 처음 하나는 찍어줌
		if(bShow == false)
		{
			m_num[0].Hide(false);
			// A zero combo shows a single 0 using the level 0 animation.
			m_num[0].PlayAnim(0, 0);
		}
		
		/// 페이드아웃
		m_effector.FadeOutToQuarter(this.transform, COMBO_SHOW_TIME * 0.33f);
	}
	
	/// Close
	private void Close()
	{
		// off
		gameObject.SetActive(false);
	}
}
