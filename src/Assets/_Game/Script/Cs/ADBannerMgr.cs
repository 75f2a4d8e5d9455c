/*
 * Requests banner info from the server on start. On success it fills the two banner cells from the
 * first two entries of the global ad list.
 */
using UnityEngine;

public class ADBannerMgr : MonoBehaviour {
	private GlobalMgr	m_global;
	private ClientMgr	m_client;
	
	public ADBannerCell[]	m_cell	= new ADBannerCell[2];
	
	// Use this for initialization
	void Start () 
	{
		m_global				= GlobalMgr.instance;
		m_client				= m_global.GetClientMgr();
		m_client.DoADBannerInfo(OnResult);
	}
	
	//---------------------------------
	//	서버의 응답을 처리하는 콜백 함수들
	//---------------------------------
	//	배너 리스트 정보 얻어오기
	public void OnResult(bool bSuccess, string strError)
	{
		if(bSuccess)
		{
			Init();
		}
	}
	
	public void Init()
	{
		m_global				= GlobalMgr.instance;
		
		// Always fills exactly two cells; a null entry hides its cell through ADBannerCell.Set.
		for(int i=0; i<2; i++)
		{
			ADInfo info = m_global.m_adInfoList.GetAt(i);
			m_cell[i].Set(info);
		}
	}
}
