/*
 * Runs the lobby scene. Start takes shared state from GlobalMgr, starts the heartbeat and wires
 * the mode selector. It then either opens the tutorial, or restores the last selected mode, steps
 * the post-game popup sequence and runs the attendance check. The mode selector calls back
 * OnSelectMode, which tells each of the three UIGameMode panels whether it is the chosen one;
 * those panels call ShowStartFX just before loading the game scene. Attendance goes from
 * OnMemberAttend_Search (server request type 0 plus a local hours-since-login test) to
 * OnMemberAttend_Reward (type 1), whose success moves the daily panel out of view. Update and
 * coClearPopup call Tools.ClearMemory on a timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyMgr : MonoBehaviour
{
	public delegate void delPopupClose();

	/// <summary>
	/// Steps of the post-game popup sequence walked by NextPopup; -1 means the sequence has not
	/// started.
	/// </summary>
	private const int POPUP_SEQ_NONE = -1;
	private const int POPUP_SEQ_FACEBOOKLIKE = 0;
	private const int POPUP_SEQ_REVIEW = 1;
	private const int MAX_POPUP_SEQ = 2;

	private ClientMgr	m_client;
	private GlobalMgr	m_global;
	private GameMgr		m_gameMgr;

	public UIGameMode[] m_uiMode = new UIGameMode[3];

	public UIModeSelector m_modeSelector;
	public PopupMsgBox m_popupMsgBox;

	private Setting m_setting;

	public PackedSprite m_fxStart;

	/// <summary>
	/// Seconds between Tools.ClearMemory calls made from Update.
	/// </summary>
	private const float GC_GAP = 10f;
	private float m_nextGCTime;

	//attendance
	private const float UPDATE_ATTENDANCE_GAP = 216000f;
	
	/// <summary>
	/// Time.time value compared in need_AttendanceUpdate against UPDATE_ATTENDANCE_GAP, which is
	/// 216000 seconds, or 60 hours.
	/// </summary>
	public float m_last_Attendance_UpdateTime;
	public bool mb_AttendanceUpdateShow;

	//데일리 출석부 출력 유무
	public bool mb_DailyAttendance_Reward;
	public int m_DailyAttendance_Reward_Index;

	public GameObject m_DailyAttendance;
	public GameObject m_Dailly_Attend_Panel;
	public GameObject m_Daily_List_Panel;
	public GameObject m_DailyAttendance_List;
	public GameObject m_AdFreeGem_Popup;

	private CAttendanceManager mCAttendanceManager;

	public int m_differenceInDays;
	public int m_differenceInHour;

	private UserInfo m_myInfo;

	#region action handles

	/// <summary>
	/// Current step of the popup sequence; Start loads it from PlayerPrefs with -1 as the default.
	/// </summary>
	public int m_checkPopupIndex = POPUP_SEQ_NONE;

	#endregion

	void Start()
	{
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;
		m_client = m_global.GetClientMgr();
		
		m_myInfo = m_global.m_myInfo;
		
		Tools.PlayBGM(0);
		HeartBeat heart = Tools.GetHeartBeater();
		heart.StartBeat();

		m_modeSelector.SetMgr(this);

		m_popupMsgBox.SetGiftCount(m_global.m_msgBoxList.m_showCount);

		m_fxStart.gameObject.SetActive(false);

		//데일리 출석부
		m_DailyAttendance = GameObject.Find("DailyAttendance");
		// GameObject.Find returns only active objects, so these panels must be active in the scene
		// when Start runs.
		m_DailyAttendance.SetActive(true);

		m_DailyAttendance_List = GameObject.Find("DailyAttendance_List");
		m_DailyAttendance_List.SetActive(true);
		
		m_checkPopupIndex = PlayerPrefs.GetInt("Lobby_CheckPopup_Index", POPUP_SEQ_NONE);
		
		// The tutorial path skips restoring the mode, the popup sequence and the attendance check.
		if (m_global.m_myCharInfo.m_needShowTutorial)
		{
			TutorialMgr mgrTutorial = Tools.ShowTutorial();
			mgrTutorial.SetSilverMode(m_uiMode[0], this);
		}
		else
		{
			m_modeSelector.OnSelect(m_setting.m_lastSelectedMode, false);

			if (m_global.m_gameInfo.m_b_GamePlayAndEnd == true)
			{
				// The popup sequence runs only when the player has just come back from a finished
				// game.
				NextPopup();
			}

			//인력 검색
			OnMemberAttend_Search();
		}

		Tools.PreloadShopPopup();

		// The first memory clear happens GC_GAP seconds after the lobby opens.
		m_nextGCTime = Time.time + GC_GAP;

		CFaceBookManager.Instance.FBInit_Call();
		CFlurryManager.Instance.LogUserID(m_global.m_myInfo.m_ID);
		CFlurryManager.Instance.LogUserAge(m_global.m_myInfo.m_age);

	}

	/// <summary>
	/// Uses seconds since startup. Example: with a last update at 100 and Time.time at 216200, the
	/// gap is 216100, which is over 216000, so it returns true.
	/// </summary>
	bool need_AttendanceUpdate()
	{
		float curTime = Time.time;
		if(curTime - m_last_Attendance_UpdateTime > UPDATE_ATTENDANCE_GAP)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Pushes the next clear forward so it does not fire as soon as the app resumes.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		m_nextGCTime = Time.time + GC_GAP;
	}

	void Update()
	{
		float curTime = Time.time;

		if (m_nextGCTime < curTime)
		{
			Tools.ClearMemory();
			m_nextGCTime = curTime + GC_GAP;
		}
	}

	/// <summary>
	/// Each case recurses, so from -1 one call steps 0, then 1, then 2 and schedules coClearPopup.
	/// If the index is already 2 or more, it only increments and nothing else happens.
	/// </summary>
	public void NextPopup()
	{
		m_checkPopupIndex++;

		switch (m_checkPopupIndex)
		{
			case POPUP_SEQ_FACEBOOKLIKE:	NextPopup();	break;

			case POPUP_SEQ_REVIEW:			NextPopup();	break;

			case MAX_POPUP_SEQ:			
				{	// call garbage collector
					StartCoroutine(coClearPopup());
				}
				break;
		}
	}

	/// <summary>
	/// Waits 3 seconds before clearing memory.
	/// </summary>
	private IEnumerator coClearPopup()
	{
		yield return new WaitForSeconds(3f);

		Tools.ClearMemory();
	}
	
	/// <summary>
	/// Passes true only to the panel whose index matches selectedMode; the panels ignore a hide
	/// request when they are already inactive.
	/// </summary>
	public void OnSelectMode(int selectedMode, bool bEffect)
	{
		for (int i=0; i<3; ++i)
		{
			m_uiMode[i].Show((i == selectedMode), this, bEffect);
		}
	}

	public void OnReviewSuccess()
	{
		m_popupMsgBox.SetGiftCount(m_global.m_msgBoxList.m_showCount);
	}

	public void OnGift()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		m_popupMsgBox.Show();
	}

	public void ShowStartFX()
	{
		m_fxStart.gameObject.SetActive(true);
		m_fxStart.PlayAnim(0);
	}

	public void OnShop()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);		
		Tools.ShowShopPopup(PopupShop.SHOP_MODE.SM_GEM, transform, 50f, null);
	}
	
	public void OnVipShop()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);		
		Tools.ShowShopPopup(PopupShop.SHOP_MODE.SM_VIP, transform, 50f, null);
	}
	
	/// <summary>
	/// The server request returns through OnMemberAttend_SearchResult, while the panel position is
	/// decided here from local time. Example: 30 hours since login shows the panel; 20 hours with a
	/// "Y" flag moves it away. With 20 hours and neither "Y" nor "N" in the flag, neither branch
	/// runs.
	/// </summary>
	public void OnMemberAttend_Search()
	{
		m_client.DoMemberAttend( 0, OnMemberAttend_SearchResult);
		

		//현재 시간과 마지막 로그인 시간과의 시간차를  비교하여 출석부 출력 유무를 결정한다.
		DateTime current_time = System.DateTime.Now;
		TimeSpan ts = current_time-m_global.m_myCharInfo.m_last_login_time;
		
		m_differenceInDays = ts.Days;
		// The cast truncates, so 24.9 hours becomes 24, which still counts as within 24.
		m_differenceInHour = (int)ts.TotalHours;

		if(m_global.m_myCharInfo.m_RewardCheck != null)
		{
			//팝업을 숨김
			if(m_differenceInHour <= 24 && m_global.m_myCharInfo.m_RewardCheck.Contains("Y") == true)
			{
				MemberAttend_Reward_Popup_Hide();
			}
			//팝업을 출력
			else if(m_differenceInHour > 24 || m_global.m_myCharInfo.m_RewardCheck.Contains("N") == true)
			{
				MemberAttend_Reward_Popup_Show();	
			}
		}
		
	}
	
	/// <summary>
	/// Draws the stamp board for LoginTotalCount values 1 to 6; any other count draws nothing.
	/// </summary>
	public void OnMemberAttend_SearchResult(bool bSuccess, string strError)
	{
		if (bSuccess)
		{
			if (m_global.m_myCharInfo.m_LoginTotalCount == 1)
			{
				mCAttendanceManager	= new CAttendanceManager();
				mCAttendanceManager.OneDay_Attend_Draw();
			}
			else if (m_global.m_myCharInfo.m_LoginTotalCount == 2)
			{
				mCAttendanceManager	= new CAttendanceManager();
				mCAttendanceManager.TwoDay_Attend_Draw();
			}
			else if (m_global.m_myCharInfo.m_LoginTotalCount == 3)
			{
				mCAttendanceManager	= new CAttendanceManager();
				mCAttendanceManager.ThreeDay_Attend_Draw();
			}
			else if (m_global.m_myCharInfo.m_LoginTotalCount == 4)
			{
				mCAttendanceManager	= new CAttendanceManager();
				mCAttendanceManager.FourDay_Attend_Draw();
			}
			else if (m_global.m_myCharInfo.m_LoginTotalCount == 5)
			{
				mCAttendanceManager	= new CAttendanceManager();
				mCAttendanceManager.FiveDay_Attend_Draw();
			}
			else if (m_global.m_myCharInfo.m_LoginTotalCount == 6)
			{
				mCAttendanceManager	= new CAttendanceManager();
				mCAttendanceManager.SixDay_Attend_Draw();
			}
		}
	}
	
	/// <summary>
	/// Show and Hide both leave the panel active. Show places it at the origin, and Hide moves it
	/// to y 20.
	/// </summary>
	public void MemberAttend_Reward_Popup_Show()
	{
		m_Dailly_Attend_Panel = GameObject.Find("DailyAttendance");
		m_Dailly_Attend_Panel.SetActive(true);
		Vector3 transfom = new Vector3( 0, 0, 0 );
		m_Dailly_Attend_Panel.transform.position = transfom;
		
	}
	
	public void MemberAttend_Reward_Popup_Hide()
	{
		m_Dailly_Attend_Panel = GameObject.Find("DailyAttendance");
		m_Dailly_Attend_Panel.SetActive(true);
		Vector3 transfom = new Vector3( 0, 20, 0 );
		m_Dailly_Attend_Panel.transform.position = transfom;
	}	
	
	/// <summary>
	/// Type 1 claims the reward; the reply arrives at OnMemberAttend_RewardResult.
	/// </summary>
	public void OnMemberAttend_Reward()
	{
		m_client.DoMemberAttend( 1, OnMemberAttend_RewardResult);
	}
	
	/// <summary>
	/// On failure, nothing happens and the panel stays where it is.
	/// </summary>
	public void OnMemberAttend_RewardResult(bool bSuccess, string strError)
	{
		if (bSuccess)
		{
			MemberAttend_Reward_Popup_Hide();
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "Kamu menerima hadiah kehadiran", null, transform, 10f);

		}
	}
	
	
}
