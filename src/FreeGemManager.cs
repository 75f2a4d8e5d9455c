/*
 * Offers free gems through an offer wall and a rewarded video. Start initializes ads when the
 * platform supports them and hooks the result callback. A finished video requests the reward
 * through DoTapjoyReward.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class FreeGemManager : MonoBehaviour {
	
	private GlobalMgr m_global;
	private ClientMgr m_client;
	
	private ShowOptions _UnityAdsOpt = new ShowOptions();
	
	private void Start () {
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
        if ( Advertisement.isSupported )
        {
           Advertisement.Initialize ("UNITY_ADS_GAME_ID");
		   _UnityAdsOpt.resultCallback = Unity_onAdFinishedEvent;
        }
		
	}
	
	public void OpenOfferWall () {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		TapjoyMgr.getInstance().ShowOffer();
	}
	
	public void ShowAds () {
		Advertisement.Show("rewardedVideo", _UnityAdsOpt);
	}
	

	
	/// <summary>
	/// Only a finished view asks for a reward. Skipped and failed views just close the loading
	/// popup.
	/// </summary>
	void Unity_onAdFinishedEvent(ShowResult result) {
		switch (result) 
		{ 
		case ShowResult.Finished: 
		
		m_client.DoTapjoyReward(0,0,1, new ClientMgr.delReturn(OnGemChargeResult));
		
		break; 
		case ShowResult.Skipped: 
		
			Tools.ClosePopupLoading();
		break; 
		case ShowResult.Failed: 
		
			Tools.ClosePopupLoading();
		break; 
		}; 	
	}
	

	
	public void OnGemChargeResult(bool bSuccess, string strError) {
		Tools.ClosePopupLoading();
		Debug.Log("C#: OnGemChargeResult : " + bSuccess);
	}
}
