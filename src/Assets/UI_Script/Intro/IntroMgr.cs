/*
 * Runs the intro scene. Start caches the singletons, hides the intro panel and Go button, plays
 * music and schedules memory clears. StartIntro tries auto-login from saved settings; the login
 * result leads either to a version check, a join step or an error popup with the intro panel.
 * Passing the version check reveals the Go button. The item/cash table fetches lead to a billing
 * inventory query: leftover purchases are consumed, reported as orders, then recovered, with
 * m_recoverCount as a shared countdown before the lobby loads. Update clears memory every GC_GAP
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroMgr : MonoBehaviour {
	private GlobalMgr m_global;
	private ClientMgr m_client;
	private Setting m_setting;
	private Config m_config;

	/// <summary>
	/// Seconds between periodic memory clears in Update; the countdown also restarts in
	/// OnApplicationPause.
	/// </summary>
	const float			GC_GAP = 10.0f;
	public UIJoin		m_uiJoin;
	public GameObject	m_goIntro;
	public UIButton		m_btnGoNext;
	public PackedSprite	m_spriteGoNext;
	public CameraMgr	m_camera;
	public PopupBanner	m_popupBanner;
	public SpriteText	m_txtVersion;

	GoogleIABEventListener m_listener;
	int m_recoverCount;
	BillingInfoMgr m_billMgr;
	float m_nextGCTime = 0.0f;

	/// <summary>
	/// Starts at -1 so that the first increment in NextPopup lands on POPUP_SEQ_OPEN_EVENT (0).
	/// </summary>
	int m_checkPopupIndex = POPUP_SEQ_NONE;
	const int POPUP_SEQ_NONE = -1;
	const int POPUP_SEQ_OPEN_EVENT = 0;
	const int MAX_POPUP_SEQ = 1;
	
	// Use this for initialization
	void Start () {
		m_listener = Tools.GetIAListener();
		m_billMgr = new BillingInfoMgr();

		// 싱글턴들 접근자
		m_global 		= GlobalMgr.instance;
		m_client 		= m_global.GetClientMgr();
		m_setting		= Setting.instance;
		m_config		= Config.instance;

		m_goIntro.SetActive(false);
		m_btnGoNext.gameObject.SetActive(false);

		m_global.m_bGuestLogin = false;
		m_global.m_bFirstLobby = true;

		Tools.PrepareCommonSound();
		Tools.PlayBGM(0);

		m_txtVersion.Text = m_config.GetClientVersionString();

		m_nextGCTime = Time.time + GC_GAP;

		CFaceBookManager.Instance.FBInit_Call();
	}

	public void StartIntro() {
		bool bAutoLogin = DoAutologin();
		// Both branches run the popup sequence. The intro panel is shown up front only when no
		// auto-login was started; otherwise OnLoginResult shows it on failure.
		if(true == bAutoLogin) {
			NextPopup();
		}
		else {
			m_goIntro.SetActive(true);
			NextPopup();
		}
	}

	public void NextPopup() {
		// Trace from -1: the first call makes it 0, which recurses to 1 (MAX_POPUP_SEQ) and starts
		// the delayed memory clear. Any later call reaches 2 or more and matches no case.
		++m_checkPopupIndex;
		switch(m_checkPopupIndex) {
		case POPUP_SEQ_OPEN_EVENT:
			NextPopup();
			break;
		case MAX_POPUP_SEQ:
			StartCoroutine(coClearPopup());
			break;
		}
	}

	IEnumerator coClearPopup() {
		yield return new WaitForSeconds(3.0f);
		Tools.ClearMemory();
	}

	// 자동로그인 가능하면 TRUE반환 
	bool DoAutologin() {
		// 속성값 가져오기
		if(0 == m_setting.m_autoLogin) {
			return false;
		}
		// 자동로그인 맞으면 계정정보 비교해서 로그인 시도
		if(0 == m_setting.m_ID.Length) {
			
			return false;
		}
		if(0 == m_setting.m_Pwd.Length) {
			

			return false;
		}

		// Returning true only means an attempt has started. The real DoLogin happens later in
		// OnGetGCMKey, once push registration reports back.
		CheckFirstJoin checkFirst = new CheckFirstJoin();
		checkFirst.Check();

		// This loading popup is closed in OnLoginResult.
		Tools.ShowPopupLoading(this.transform, 10.0f);

		GoogleCloudMessagingEventListener listener = Tools.GetGCMEventListener();
		listener.SetDel(OnGetGCMKey);

		GoogleCloudMessaging.register(GameDefine.GCM_SENDER_ID);
		return true;
	}

	/// <summary>
	/// The push key is stored and saved only on success; on failure the literal "NODATA" is sent in
	/// its place.
	/// </summary>
	public void OnGetGCMKey(bool bSuccess, string strKey) {
		if(true == bSuccess) {
			m_setting.m_GCMRegKey = strKey;
			m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, strKey, OnLoginResult);
			m_setting.Save();
		}
		else {
			m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, "NODATA", OnLoginResult);
		} 
	}

	// 자동로그인 버튼을 눌렀을 때 자동으로그인 결과
	public void OnLoginResult(bool bSuccess, string strError) {
		// A success with code "0" goes on to the version check. A success with any other code is
		// handled exactly like a failure: two codes resume joining at step 1 or 2 with the saved
		// ID and password, and the rest show the mapped error message and reveal the intro panel.
		Tools.ClosePopupLoading();

		// 로그인 성공이면 그대로 진입
		if(true == bSuccess) {
			if( "0" == strError ) {
				GlobalMgr.CallNativeFunc("CashTreeComplete", "DailyLogin", "1");
				ReadyGoLobby();
			} else {
				switch(strError) {
				case "-1010111":
					UserInfo info = new UserInfo();
					info.m_no   = m_global.m_myInfo.m_no;
					info.m_ID   = m_setting.m_ID;
					info.m_Pwd  = m_setting.m_Pwd;
					GoJoinSecondDepth(info);
					break;
				case "-1010112":
					UserInfo info2 = new UserInfo();
					info2.m_no   = m_global.m_myInfo.m_no;
					info2.m_ID   = m_setting.m_ID;
					info2.m_Pwd  = m_setting.m_Pwd;
					GoJoinThirdDepth(info2);
					break;
				default:
					// 실패
					string strMsg2 = Tools.GetErrorMsg(strError);
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg2, null, this.transform, 10.0f);

					m_goIntro.SetActive(true);
					break;
				}
			}
		}
		// 실패하면 인트로창 보여주기
		else {
			switch(strError) {
			case "-1010111":
				UserInfo info = new UserInfo();
				info.m_no   = m_global.m_myInfo.m_no;
				info.m_ID   = m_setting.m_ID;
				info.m_Pwd  = m_setting.m_Pwd;
				GoJoinSecondDepth(info);
				break;
			case "-1010112":
				UserInfo info2 = new UserInfo();
				info2.m_no   = m_global.m_myInfo.m_no;
				info2.m_ID   = m_setting.m_ID;
				info2.m_Pwd  = m_setting.m_Pwd;
				GoJoinThirdDepth(info2);
				break;
			default:
				// 실패
				string strMsg2 = Tools.GetErrorMsg(strError);
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg2, null, this.transform, 10.0f);

				m_goIntro.SetActive(true);
				break;
			}
		}
	}

	public void OnAutoLoginErrorAlert(UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		DoAutologin();
	}

	public void OnShowLogin() {
		m_global.EnableInput(false);

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLogin(this, this.transform, 50.0f);
	}

	public void ShowJoin() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowTerms(this, 0, this.transform, 50.0f);
	}

	public void OnShowJoin() {
		ShowJoin();
	}

	public void ShowJoin2() {
		Tools.ShowPopupJoin(this, 0, this.transform, 50.0f, null);
	}

	public void OnGuestLogin() {
		Tools.ShowPopupLoading(this.transform, 10.0f);

		m_global.m_bGuestLogin = true;
		m_client.DoGuestGame(100, OnGuestLoginResult);
	}

	public void OnGuestLoginResult(bool bSuccess, string strError) {
		if(false == bSuccess) {
			Tools.ClosePopupLoading();
			m_global.m_bGuestLogin = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, this.transform, 10.0f);
			return;
		}
		m_global.EnableInput(false);

		Tools.ClosePopupLoading();
		Tools.ShowPopupSelectGender(this.transform, 50.0f);
	}

	public void GoJoinSecondDepth(UserInfo info) {
		Tools.ShowPopupJoin(this, 1, this.transform, 50.0f, info);
	}

	public void GoJoinThirdDepth(UserInfo info) {
		Tools.ShowPopupJoin(this, 2, this.transform, 50.0f, info);
	}

	public void ReadyGoLobby() {
		string strMsg = "";
		// PS_NONE continues directly. PS_ENFORCE shows an OK popup and PS_RECOMM a yes/no popup,
		// and both route the answer to GoStore.
		Config.PATCH_STATE	eState = m_config.CheckVersion();
		switch(eState) {
		case Config.PATCH_STATE.PS_NONE:
			Ready();
			break;
		case Config.PATCH_STATE.PS_ENFORCE:
			strMsg = ErrorMsg.instance.GetMsg("-9999999");
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, GoStore, this.transform, 10.0f);
			break;
		case Config.PATCH_STATE.PS_RECOMM:
			strMsg = ErrorMsg.instance.GetMsg("-9999998");
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strMsg, GoStore, this.transform, 10.0f);
			break;
		}
	}

	void Ready() {
		m_goIntro.SetActive(false);
		m_btnGoNext.gameObject.SetActive(true);
		m_spriteGoNext.animation.Play();
	}

	/// <summary>
	/// OK or Yes opens the store and leaves the screen as is. Any other answer, such as No on the
	/// recommended-update popup, continues to Ready.
	/// </summary>
	public void GoStore(UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		switch(answer) {
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_OK:
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			Application.OpenURL(m_config.STORE_URL);
			break;
		default:
			Ready();
			break;
		}
	}

	public void GoLobby() {
		m_global.GoScene("Lobby");
	}

	public void GetItemTable() {
		Tools.ShowPopupLoading(this.transform, 10.0f);
		m_client.DoGetItemMasterInfo(OnGetItemTableResult);

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
	}

	/// <summary>
	/// Whatever bSuccess is, the flow continues to the billing check.
	/// </summary>
	public void OnGetItemTableResult(bool bSuccess, string strError) {

		CheckBillAdjust();
	}

	// 캐시사에 올린 테이블 셋팅
	public void GetPayLetterCash() {
		Tools.ShowPopupLoading(this.transform, 10.0f);
		m_client.DoGetRemainCash(OnGetPayLetterCash);
	}

	/// <summary>
	/// Continues to the cash list regardless of the result.
	/// </summary>
	public void OnGetPayLetterCash(bool bSuccess, string strError) {
		GetCashTable();
	}

	public void GetCashTable() {
		Tools.ShowPopupLoading(this.transform, 10.0f);
		m_client.DoGetCashList(OnGetCashTableResult);
	}

	public void OnGetCashTableResult(bool bSuccess, string strError) {

		CheckBillAdjust();
	}

	public void CheckBillAdjust() {
		StartCoroutine(InitSKU());
	}

	/// <summary>
	/// Waits one second before initializing billing. The result receiver is set before
	/// queryInventory so that the inventory result arrives in OnInitResult.
	/// </summary>
	public IEnumerator InitSKU() {
		yield return new WaitForSeconds(1.0f);

		GoogleIAB.init(GameDefine.IN_APP_KEY);
		m_listener.setReceiver_InitResult(OnInitResult);
		GoogleIAB.queryInventory(GameDefine.m_skus);
	}

	// InitSKU의 결과
	public void OnInitResult(bool bSuccess, List<GooglePurchase> purchases) {
		Debug.Log("################## Recover : " +	purchases);

		// 조정대상이 없다
		if(null == purchases) {
			// A null list means there is nothing to adjust, so the lobby loads at once.
			Tools.ClosePopupLoading();
			
			GoLobby();
		}
		else {
			// m_recoverCount holds the number of order replies still awaited; each OnOrderResult
			// decrements it, and only the last reply proceeds.
			m_recoverCount = 0;
			// 이벤트 리스너 정리
			m_listener.setReceiver_comsumeSuccess(null);
			m_listener.setReceiver_comsumeError(null);

			// 일단 소비부터 한다.
			for(int i=0; i<purchases.Count; ++i) {
				GooglePurchase purchase = purchases[i];
				// Every purchase is consumed, but only those with a matching BillingInfo are sent
				// as orders and counted. For example, 3 purchases with 2 matches give a count of
				// 2.
				GoogleIAB.consumeProduct(purchase.productId);

				BillingInfo info = m_billMgr.FindByBillCode(purchase.productId);
				if(null != info) {
					info.m_bInProgress = true;
					m_client.DoBuyCashOrder(purchase.signature, purchase.originalJson, info.m_orderNo, OnOrderResult);
					++m_recoverCount;
				}
			}

			// With no matches no reply will ever arrive, so the lobby has to be entered here.
			if(0 == m_recoverCount) {
				Tools.ClosePopupLoading();

				GoLobby();
			}
		}
	}

	/// <summary>
	/// Second phase: once the last order reply arrives, each in-progress BillingInfo gets a recover
	/// request, and the counter is reused for those replies. For example, 2 in progress gives a
	/// count of 2. The list is cleared afterwards.
	/// </summary>
	public void OnOrderResult(bool bSuccess, string strError) {
		--m_recoverCount;
		if(0 < m_recoverCount) {
			return;
		}

		foreach(BillingInfo info in m_billMgr.m_list) {
			if( !info.m_bInProgress ) {
				continue;
			}
			
			m_client.DoRecoverGem(info.m_orderNo, "S", "R", OnRecoverResult);
			++m_recoverCount;
		}
		m_billMgr.Clear();

		// 미결제건 없으면 로비로 넘어감
		if(0 == m_recoverCount) {
			Tools.ClosePopupLoading();

			GoLobby();
		}
	}
	
	/// <summary>
	/// The last recover reply closes the loading popup and enters the lobby.
	/// </summary>
	public void OnRecoverResult(bool bSuccess, string strError) {
		--m_recoverCount;
		if(0 < m_recoverCount) {
			return;
		}

		Tools.ClosePopupLoading();
		
		GoLobby();
	}
	
	void OnApplicationPause(bool paused) {
		// Restarts the GC_GAP countdown from the moment of the pause or resume.
		m_nextGCTime = Time.time + GC_GAP;
	}

	void Update() {
		float fTime = Time.time;
		if(m_nextGCTime < fTime) {
			Tools.ClearMemory();
			m_nextGCTime = fTime + GC_GAP;
		}
	}

	public delegate void delPopupClose();

}
