using UnityEngine;

public class LifeMgr : MonoBehaviour
{
	private UserInfo		m_myInfo;
	private CharacterInfo	m_myCharInfo;
	
	void Start()
	{
		m_myInfo = GlobalMgr.instance.m_myInfo;
		m_myCharInfo = GlobalMgr.instance.m_myCharInfo;
	}

	void Update()
	{
		// The call itself adds the lives and moves the recharge time forward. The body is empty.
		if( bNeedAddLife() )
		{
		}
	}
	
	// 생명을 추가해야 하는지 계산
	private bool bNeedAddLife()
	{
		// 이미 5개면 그냥 넘어간다
		if( m_myCharInfo.m_assetInfo.m_life >= PlayerInfo.MAX_LIFE_POINT )
			return false;
		
		// 현재 충전시간/총 충전시간
		int iRechargeTime = Config.instance.LIFE_RECHARGE_TIME;
		int iElapseSeconds = Life.GetElapseTime( m_myCharInfo );
		
		// 경과시간이 충전시간 미만이면 넘어간다
		if( iElapseSeconds < iRechargeTime )
			return false;
		
		// 음수가 되면 그냥 패스..
		if( iElapseSeconds <= 0 )
			return false;
		
		// 충전할 갯수
		int iRechargeLife = iElapseSeconds / Config.instance.LIFE_RECHARGE_TIME;
		// Only whole intervals count: with a 600 s recharge time and 1500 s elapsed, 2 lives are
		// added.
		m_myCharInfo.m_assetInfo.m_life += iRechargeLife;
		
		// 5를 넘어가면 5로 리셋
		if( m_myCharInfo.m_assetInfo.m_life > PlayerInfo.MAX_LIFE_POINT )
            m_myCharInfo.m_assetInfo.m_life = PlayerInfo.MAX_LIFE_POINT;
        
        // 충전한 시간을 기록
        int iSecondsForRecharging = iRechargeLife * iRechargeTime;
        // Moves forward by the time used, not to now, so the leftover 300 s counts toward the next
        // life. It still moves forward by the full amount when the life total was capped.
        m_myCharInfo.m_assetInfo.m_lastRechargeTime = m_myCharInfo.m_assetInfo.m_lastRechargeTime.AddSeconds( iSecondsForRecharging );
		return true;
	}
}
