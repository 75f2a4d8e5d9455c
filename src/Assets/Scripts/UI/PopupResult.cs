/*
 * Shows the end-of-game result popup. ShowPopup stores the game outcome and draws the score with
 * sprite digits. For a signed-in player it then reports the result to the server through
 * ClientMgr.DoEndGame; a guest skips the report. The show coroutine plays the popup animation and
 * then calls SetButton, which picks which invite buttons are visible and enabled from guest
 * status, clear state, the perfect-game flag and the free invite count. Invite buttons send
 * DoInviteFriend requests answered in OnInviteResult, guests get a sign-up popup instead, and
 * OnExit leaves, with an optional confirmation, to the Intro scene for guests or to the Lobby
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine; 

/// <summary>
/// 게임 종료시 보여지는 팝업 결과
/// </summary>
public class PopupResult : UIPopup 
{
	/// <summary>
	/// Number of score digit slots; DrawScoreNum reads only positions 0 to MAX_CIPHER - 1, so any
	/// higher position of the score is never drawn.
	/// </summary>
	private const int MAX_CIPHER = 7;		// 최대 자리수
	
	/// 수신함 초대 모드
	private enum INVITE_MODE
	{
		/// <summary>
		/// Recorded by OnAddfriendDailyFree, so a failed reply re-enables the daily free button.
		/// </summary>
		AFM_DAILY_FREE,			/// 일일 무료	
		/// <summary>
		/// Recorded by OnAddfriend, so a failed reply re-enables the item button.
		/// </summary>
		AFM_ITEM,				/// 아이템
		/// <summary>
		/// Recorded by OnAddfriendPerfect, so a failed reply re-enables the perfect free button.
		/// </summary>
		AFM_PERFECT_FREE,		/// Perfect Free
	}
	
	/// <summary>
	/// Shows "0" for guests, or the formatted m_rewardCoin once the server accepts the game result.
	/// </summary>
	public SpriteText m_txtCoin;					/// 코인 텍스트
	public SpriteText m_txtFriendItemCount;			/// 아이템 개수 텍스트
	public GameObject m_goDisableLayer;				/// disable layer
	public GameObject m_goButton;					/// button
	
	/// <summary>
	/// Assigned only for signed-in players in ShowPopup; guests keep the default false. Both
	/// SetButton and Exit branch on it.
	/// </summary>
	private bool m_bClear;							/// 클리어 여부
	
	// 버튼 모음
	public UIButton m_btnProfile;					/// 프로필 넣을지
	public UIButton m_btnAddFriendItem;				/// 아이템
	public UIButton m_btnAddFriendDailyFree;		/// 일일 무료 초대
	public UIButton m_btnAddFriendPerfectFree;		/// Perfect Free
	
	// 점수값용 숫자
	public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];		/// 숫자 모음
	/// <summary>
	/// Entries may be left null; DrawScoreNum skips them.
	/// </summary>
	public PackedSprite[] m_comma = new PackedSprite[MAX_CIPHER];	/// 콤마 모음
	
	private GlobalMgr m_global;
	private ClientMgr m_client;
	public Transform m_layerProfile;
	/// <summary>
	/// True only after a cleared, signed-in game; OnExit then asks for confirmation before leaving.
	/// </summary>
	public bool m_bNeedExitCheck;

	// 가입유도 프리팹
	private GameObject m_prefPopupPleasejoin;
	
	// 외부 받아온 값 => 숫자값
	private int m_score;
	/// <summary>
	/// These stored copies let OnRetry resend exactly the same result after a failed report.
	/// </summary>
	private Judge m_judge;
	private int m_gameEndType;
	private int m_perfectGame;
	private int m_remainBlock;
	private int m_gameMode;
	
	/// <summary>
	/// Set once for signed-in players and not cleared in this class, so Update keeps repainting the
	/// item count from then on.
	/// </summary>
	private bool m_needUpdate;
	// 초대 구분
	private INVITE_MODE m_inviteMode;
	
	/// Update
	private void Update()
	{
		// Re-reads m_accept every frame, so the count follows changes made elsewhere while the
		// popup is open.
		if(m_needUpdate)
		{
			// 표시
			m_txtFriendItemCount.Text = m_global.m_myCharInfo.m_assetInfo.m_accept.ToString();
		}
	}
	
	/// UI를 띄운다.
	public void ShowPopup(int score, Judge judge, int gameEndType, int perfectGame, int remainBlock, bool bClear, int gameMode)
	{
		// Member Copy
		m_score = score;
		m_judge = judge;
		m_gameEndType = gameEndType;
		m_perfectGame = perfectGame;
		m_remainBlock = remainBlock;
		m_gameMode = gameMode;
		
		// 팝업 오픈 사운드
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		
		// refrence
		m_global = GlobalMgr.instance;
		// m_global and m_client are assigned only here, so every handler, and Update through
		// m_needUpdate, relies on ShowPopup having run first.
		m_client = m_global.GetClientMgr();
		
		// DisableLayer 나타냄
		m_goDisableLayer.SetActive(true);
		
		// 결과를 우선 날린다.
		if(!m_global.m_bGuestLogin)
		{
			// The result is reported before anything is shown; OnResultResult starts show only on
			// success, so signed-in players see no buttons until the server accepts the result.
			m_client.DoEndGame(m_score, m_judge, m_gameEndType, m_perfectGame, m_remainBlock, new ClientMgr.delReturn(OnResultResult));
			// This loading overlay is closed in OnResultResult.
			Tools.ShowPopupLoading(transform, -10f);
		}
		
		// 버튼 연결
		// 아이템
		m_btnAddFriendItem.methodToInvoke = "OnAddfriend";
		// 일일 무료
		m_btnAddFriendDailyFree.methodToInvoke = "OnAddfriendDailyFree";
		// Perfect Free
		m_btnAddFriendPerfectFree.methodToInvoke = "OnAddfriendPerfect";
		
		// 숫자 표시
		DrawScoreNum(score);
		
		// 게스트 로그인이면...
		if(m_global.m_bGuestLogin)
		{
			// Guests send no report, so show starts at once and both counts are zeroed.
			m_bNeedExitCheck = false;
			StartCoroutine (show());
			m_txtCoin.Text = "0";
			m_txtFriendItemCount.Text = "0";
		}
		else
		{
			// 클리어 여부 저장
			m_bClear = bClear;
			
			// 표시
			m_txtFriendItemCount.Text = m_global.m_myCharInfo.m_assetInfo.m_accept.ToString();
			
			// Turns on the per-frame item count refresh in Update.
			m_needUpdate = true;
		}
		
		// Registers the popup with GlobalMgr; Exit removes it with PopPopup before changing
		// scenes.
		m_global.AddPopup(this);
	}
	
	/// 버튼 설정
	private void SetButton()
	{
		// Called from show after the animation. The guest, cleared and failed branches below each
		// set button visibility and state, and whether leaving needs confirmation.
		m_goButton.SetActive(true);

		if(m_global.m_bGuestLogin)
		{
			m_btnProfile.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_btnAddFriendItem.gameObject.SetActive(false);
			m_btnAddFriendDailyFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			
			// Perfect Free 활성화 여부
			if(m_perfectGame == 1)
			{
				// For guests, the perfect free button is enabled only when m_perfectGame is
				// exactly 1.
				m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			
			m_bNeedExitCheck = false;
			
			m_txtCoin.Text = "0";
			m_txtFriendItemCount.Text = "0";
		}
		else if(m_bClear)
		{
			// 클리어
			// Perfect Game
			if(m_perfectGame == 1)
			{
				// On a perfect clear the perfect free button is usable, the daily free button is
				// hidden, and the item button is shown but disabled.
				m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				
				m_btnAddFriendDailyFree.gameObject.SetActive(false);
				m_btnAddFriendItem.gameObject.SetActive(true);
			}
			else // 아니면
			{
				m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				
				// With m_freeFriendItemCount below 1 (for example 0), the daily free button
				// replaces the item button; with 1 or more, the item button is shown. Exactly one
				// of the two is visible.
				if(m_global.m_myCharInfo.m_freeFriendItemCount < 1)
				{
					m_btnAddFriendDailyFree.gameObject.SetActive(true);
					m_btnAddFriendItem.gameObject.SetActive(false);
					m_btnAddFriendDailyFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
				else
				{
					m_btnAddFriendDailyFree.gameObject.SetActive(false);
					m_btnAddFriendItem.gameObject.SetActive(true);
					m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
			
			// 나가기 체크
			m_btnProfile.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			// Stays true until a successful invite clears it in OnInviteResult.
			m_bNeedExitCheck = true;
		}
		else
		{
			// 실패
			m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			
			// A failed game picks the same daily-free-or-item button as a non-perfect clear, but
			// leaves it disabled, along with the profile and perfect free buttons.
			if(m_global.m_myCharInfo.m_freeFriendItemCount < 1)
			{
				m_btnAddFriendDailyFree.gameObject.SetActive(true);
				m_btnAddFriendItem.gameObject.SetActive(false);
				m_btnAddFriendDailyFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			else
			{
				m_btnAddFriendDailyFree.gameObject.SetActive(false);
				m_btnAddFriendItem.gameObject.SetActive(true);
				m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			
			m_btnProfile.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_bNeedExitCheck = false;
		}
	}
	
	/// 게임결과 결과
	public void OnResultResult(bool bSuccess, string strErr)
	{
		// Closes the overlay opened by ShowPopup or OnRetry before either branch runs.
		Tools.ClosePopupLoading();
		if(bSuccess)
		{
			StartCoroutine (show());
			// m_rewardCoin is read only after the server reply arrives.
			m_txtCoin.Text = Tools.FormatNumber(m_global.m_rewardCoin);
		}
		else
		{
			// 전투 결과에 실패하였으면...
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, 
				Tools.GetErrorMsg(strErr), new UICommonPopupSmall.OnReply(OnRetry), transform, -5f);
		}
	}
	
	/// retry
	public void OnRetry(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		// The answer is ignored. Dismissing the error popup always resends the stored result and
		// reopens the loading overlay, so the report repeats until it succeeds.
		if(!m_global.m_bGuestLogin)
		{
			m_client.DoEndGame(m_score, m_judge, m_gameEndType, m_perfectGame, m_remainBlock, new ClientMgr.delReturn(OnResultResult));
			Tools.ShowPopupLoading(transform, -10f);
		}
	}
	
	/// 숫자 뿌리기
	/// <param name="score">
	/// A <see cref="System.Int32"/>
	/// </param>
	private void DrawScoreNum(int score)
	{
		bool bShow = false;				// show
		
		// Walks positions from the highest index down. Once any position returns non-zero, it and
		// all lower positions are shown. For example, if positions 6 to 3 return 0 and position 2
		// returns 3, slots 6 to 3 stay hidden and slots 2 to 0 show, including a zero at 1.
		for(int i = MAX_CIPHER - 1; i >= 0 ; i--)
		{
			// 자리수
			int cipher = Tools.GetCipherNum(score, i);
			
			// 0개 이상이면 show
			if(cipher != 0) bShow = true;
			
			// 숫자가 보일건지
			m_num[i].Hide(!bShow);
			m_num[i].PlayAnim(0, cipher);			
			
			// 콤마도 그려주자
			if(m_comma[i] != null)
			{
				// A comma slot follows the visibility of the digit slot at the same index.
				m_comma[i].Hide(!bShow);
			}
		}
		
		// 0이면 맨 처음 하나는 찍어줌
		if(bShow == false)
		{
			// When every position returned 0, only slot 0 is shown, on frame 0, so a score of 0
			// displays a single digit.
			m_num[0].Hide(false);
			m_num[0].PlayAnim(0, 0);
		}
	}
	
	/// 프로필 보기 버튼
	public void OnProfile()
	{
		// 버튼 사운드
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);		
		
		// 게스트 로그인이면...
		if(m_global.m_bGuestLogin)
		{
			// 가입유도 프리팹이 없으면...
			if(m_prefPopupPleasejoin == null)
			{
				// Loaded once and cached; OnProfile and all three invite handlers share this
				// cached prefab.
				m_prefPopupPleasejoin = Resources.Load("Game/pref/prefPopupPleaseJoin") as GameObject;
			}
			GameObject go = Instantiate(m_prefPopupPleasejoin) as GameObject;
			PopupPleaseJoin please = go.GetComponent<PopupPleaseJoin>();
			please.ShowPopup();
		}
		else
		{
			Tools.ShowPopupLoading(transform, -10f);
			// The profile number must be set before ShowPopupProfile opens the profile.
			m_global.m_showProfile.m_no = m_global.m_targetUser.m_no;
			Tools.ShowPopupProfile(transform, -10f);
			Tools.ClosePopupLoading();
		}	
	}
	
	/// 친구 추가 하기
	public void OnAddfriend()
	{
		// 버튼 사운드
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);		
		
		// 게스트 로그인이면...
		if(m_global.m_bGuestLogin)
		{
			// 가입유도 프리팹이 없으면...
			if(m_prefPopupPleasejoin == null)
			{
				m_prefPopupPleasejoin = Resources.Load("Game/pref/prefPopupPleaseJoin") as GameObject;
			}
			GameObject go = Instantiate(m_prefPopupPleasejoin) as GameObject;
			PopupPleaseJoin please = go.GetComponent<PopupPleaseJoin>();
			please.ShowPopup();
		}
		else
		{
			Tools.ShowPopupLoading(transform, -10f);
			// The three invite handlers differ only in the last code they send and in which button
			// and mode they record.
			m_client.DoInviteFriend(m_global.m_targetUser.m_no, "G", "I", new ClientMgr.delReturn(OnInviteResult));
			m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			// Disabling the pressed button blocks repeat presses while waiting; m_inviteMode lets
			// a failed reply re-enable this same button.
			m_inviteMode = INVITE_MODE.AFM_ITEM;
		}
	}
	
	/// 퍼펙트 프리 네임카드 받기
	public void OnAddfriendPerfect()
	{
		// 버튼 사운드
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);		
		
		// 게스트 로그인이면...
		if(m_global.m_bGuestLogin)
		{
			// 가입유도 프리팹이 없으면...
			if(m_prefPopupPleasejoin == null)
			{
				m_prefPopupPleasejoin = Resources.Load("Game/pref/prefPopupPleaseJoin") as GameObject;
			}
			GameObject go = Instantiate(m_prefPopupPleasejoin) as GameObject;
			PopupPleaseJoin please = go.GetComponent<PopupPleaseJoin>();
			please.ShowPopup();
		}
		else
		{
			Tools.ShowPopupLoading(transform, -10f);
			m_client.DoInviteFriend(m_global.m_targetUser.m_no, "G", "P", new ClientMgr.delReturn(OnInviteResult));
			m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_inviteMode = INVITE_MODE.AFM_PERFECT_FREE;
		}	
	}
	
	/// 일일 무료 네임카드 받기
	public void OnAddfriendDailyFree()
	{
		// 버튼 사운드
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);		
		
		// 게스트 로그인이면...
		if(m_global.m_bGuestLogin)
		{
			// 가입유도 프리팹이 없으면...
			if(m_prefPopupPleasejoin == null)
			{
				m_prefPopupPleasejoin = Resources.Load("Game/pref/prefPopupPleaseJoin") as GameObject;
			}
			GameObject go = Instantiate(m_prefPopupPleasejoin) as GameObject;
			PopupPleaseJoin please = go.GetComponent<PopupPleaseJoin>();
			please.ShowPopup();
		}
		else
		{
			Tools.ShowPopupLoading (transform, -10f);
			m_client.DoInviteFriend (m_global.m_targetUser.m_no, "G", "F", new ClientMgr.delReturn (OnInviteResult));
			m_btnAddFriendDailyFree.SetControlState (UIButton.CONTROL_STATE.DISABLED);
			m_inviteMode = INVITE_MODE.AFM_DAILY_FREE;
		}	
	}
	
	/// 친구초대 결과
	public void OnInviteResult(bool bSuccess, string strError)
	{
		// One specific error code is handled like success and still opens the finished popup, but
		// the item count is refreshed only when bSuccess is true.
		if(bSuccess || strError == "-1021103")
		{
			if(bSuccess)
			{
				// 아이템 개수 업데이트
				m_txtFriendItemCount.Text = m_global.m_myCharInfo.m_assetInfo.m_accept.ToString();
			}
			
			// 버튼 비활성화
			m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			
			// 나가기 체크 취소
			m_bNeedExitCheck = false;
			
			// 프리팹 로드
			GameObject go = Resources.Load("Game/pref/prefPopupInviteFriendfinished") as GameObject;
			// The finished popup is placed at a z offset of -5 from this popup's transform.
			GameObject obj = Instantiate(go) as GameObject;
			PopupInviteFriendfinished popup = obj.GetComponent<PopupInviteFriendfinished>();
			popup.ShowPopup(transform, -5f);
		}
		else
		{
			// VIP 다 되었으면... 상점 열기 물어봄..
			switch(strError)
			{
			// This error gets a yes/no prompt whose YES opens the VIP shop through OnShowVipReply;
			// any other error gets a plain OK prompt.
			case "-2015101":
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, 
					Tools.GetErrorMsg(strError), new UICommonPopupSmall.OnReply(OnShowVipReply), transform, -5f);
				break;
			default:
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, 
					Tools.GetErrorMsg(strError), null, transform, -5f);
				break;
			}
			
			// 에러가 나도 다 보이게 해줌
			switch(m_inviteMode)
			{
			// Re-enables whichever button the failed request disabled, chosen by the m_inviteMode
			// that the last invite handler recorded.
			case INVITE_MODE.AFM_DAILY_FREE:
				m_btnAddFriendDailyFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case INVITE_MODE.AFM_ITEM:
				m_btnAddFriendItem.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case INVITE_MODE.AFM_PERFECT_FREE:
				m_btnAddFriendPerfectFree.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			}
		}
		// Runs on both branches, closing the overlay that the invite handler opened.
		Tools.ClosePopupLoading();
	}
	
	/// 상점 열기 확인
	public void OnShowVipReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		// Only YES acts; any other answer just closes the prompt.
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			// VIP 상점 광고 이동
			Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_VIP, transform, -5f, null);
			break;
		}
	}
	
	/// 나가기 버튼
	public void OnExit()
	{
		// A YES in OnReply leads to Exit; a NO leaves the popup open.
		if(m_bNeedExitCheck)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(2500000), 
				new UICommonPopupSmall.OnReply(OnReply), transform, -1f);
		}
		else
		{
			Exit();
		}
	}
	
	/// Reply
	public void OnReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			Exit();
			break;
		}
	}
	
	/// 탈출 버튼
	public override void OnEscape()
	{
		// The back key goes through the same confirmation rule as the exit button.
		OnExit();
	}
	
	/// real exit
	private void Exit()
	{	
		if(m_global.m_bGuestLogin)
		{
			// Guests skip the native report and return to the Intro scene.
			m_global.PopPopup();
			// 버튼 사운드
			Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
			GlobalMgr.instance.GoScene("Intro");
		}
		else
		{
			string strType = string.Empty;
			string strResult = string.Empty;
			
			// 게임 모드
			switch(m_gameMode)
			{
			// Builds a label from m_gameMode joined with Win or Lose. For example, mode 1 with a
			// clear gives "GoldWin", while an unlisted mode gives just "Win" or "Lose".
			case 1: strType = "Gold"; break;
			case 0: strType = "Silver"; break;
			case 2: strType = "Vip"; break;
			default: strType = string.Empty; break;
			}
			
			// clear?
			if(m_bClear)
			{
				strResult = "Win";
			}
			else
			{
				strResult = "Lose";
			}
			
			// Sends the label and the reward coin, as a string, to the native side before the
			// popup is popped and the Lobby loads.
			GlobalMgr.CallNativeFunc("CashTreeComplete", strType+strResult, m_global.m_rewardCoin.ToString());
				
			m_global.PopPopup();
			// 버튼 사운드
			Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
			GlobalMgr.instance.GoScene("Lobby");
		}
	}
	
	/// 결과값에 따라 보여줄 show
	private IEnumerator show()
	{
		// 대기
		yield return new WaitForSeconds(1f);
		
		// 에니메이션 플레이
		animation.Play();
		
		// 대기
		yield return new WaitForSeconds(1f);
		
		// 버튼 표시
		SetButton();
		
		// 대기
		yield return new WaitForSeconds(0.2f);
	}
}
