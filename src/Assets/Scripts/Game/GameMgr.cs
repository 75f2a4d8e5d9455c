/*
 * Runs one round of the block game as a per-frame state machine. Update reads elapsed time from
 * m_gameTimer, lets BlockMgr advance, then dispatches on m_state, so each step either finishes and
 * hands over to the next state or waits until its animation or timer reports done. The machine
 * idles in GAME_STATE_NONE until StartScene sets GAME_STATE_INIT, then runs in order through photo
 * reveal, first arrangement, start animation, play, end and result. BreakBlock is where block
 * removal updates judges, combos, the shared score in GlobalMgr and the remaining count, while
 * m_bPause and the two timers gate input and time during popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMgr : UIPopup
{
	public enum GAME_STATE
	{
		GAME_STATE_NONE					= -1,
		GAME_STATE_INIT					= 0,
		GAME_STATE_SHOW_PHOTO			= 1,
		GAME_STATE_PROC_SHOW_PHOTO		= 2,
		GAME_STATE_FIRST_ARRANGE		= 3,
		GAME_STATE_PROC_FIRST_ARRANGE	= 4,
		GAME_STATE_SHOW_READY			= 5,
		GAME_STATE_PROC_SHOW_READY		= 6,
		GAME_STATE_SHOW_START			= 7,
		GAME_STATE_PROC_SHOW_START		= 8,
		GAME_STATE_PROC_GAME			= 9,
		GAME_STATE_TIME_OVER			= 10,
		GAME_STATE_END_GAME				= 11,
		GAME_STATE_PROC_END_GAME		= 12,
		GAME_STATE_USE_BOMB				= 13,
		GAME_STATE_RESULT				= 14,
		GAME_STATE_ADD_FRIND			= 15,

		GAME_STATE_WAIT					= 16
	}

	/// <summary>
	/// Seconds that FirstArrange runs m_waitTimer for before the round may continue.
	/// </summary>
	private const float BLOCK_ARRANGE_TIME = 3.0f;

	// setting in editor
	public Transform m_transLayerFX;
	public Transform m_transLayerBlock;
	public Transform m_transLayerProfile;
	public GameObject m_goInputLock;

	// for popups
	public UIJudge m_uiJudge;
	public UIReady m_uiReady;
	public UIStart m_uiStart;
	public UITimer m_uiTimer;
	public UIPhoto m_uiPhoto;
	public UIGame m_uiGame;
	public UIScore m_uiScore;
	public PopupUseItem m_popupUseItem;
	public PopupResult m_popupResult;
	public UICombo m_uiCombo;
	public UIPerfect m_uiPerfect;
	public SpriteText m_numBomb;
	public UIButton m_btnShuffle;
	public PopupPause m_popupPause;
	
	// desolve photo
	public Texture2D m_texPhoto;

	private	  CharacterInfo		m_myCharInfo;

	// etc.
	private BlockMgr			m_blockMgr;
	private GlobalMgr			m_global;
	private ClientMgr			m_client;
	private GameInfo			m_gameInfo;

	private float				m_curTime;
	private int					m_lastBlinkSecond;
	/// <summary>
	/// Remaining count captured while play ends, before any bomb clears the rest, so the result
	/// popup can still show it.
	/// </summary>
	private int 				m_remainWithoutBomb;
	/// <summary>
	/// Set to 1 only when play ends with no blocks left; passed to the result popup.
	/// </summary>
	public int 					m_perfectGame;
	
	private Combo				m_combo = new Combo();
	/// <summary>
	/// Both counts start from the first level's value and are reset from the game mode in Start;
	/// only m_remainCount feeds the UI, and it drops only on judged breaks.
	/// </summary>
	private int					m_thisGameBlockCount = GameDefine.LEVEL_BLOCK_COUNT[0];
	private int					m_remainCount = GameDefine.LEVEL_BLOCK_COUNT[0];
	/// <summary>
	/// Starts true so OnPause is ignored until ShowStart clears it; it is also true while the pause
	/// popup is open.
	/// </summary>
	private bool				m_bPause = true;
	/// <summary>
	/// 1 when play ends with blocks left, 2 when every block is cleared, either by play or by
	/// ClearRemainBlock.
	/// </summary>
	public int					m_gameEndType = 1;

	// Cash 구입 유/무(TRUE : 구입, False : 미구입).
	private bool				m_CashBuy;

	// 배너 출현확률 계산용.
	public int					m_BannerPercent;

	// BlockFXMgr 
	public int GetRemainTargetBlockCount()
	{
		return m_thisGameBlockCount;
	}

	public void DecreaseTargetBlockCount() 
	{
		m_thisGameBlockCount--;
	}

	public void UpdateRemainCount()
	{
		m_uiGame.UpdateRemainCount(m_remainCount);
	}



	// ==================================================

	private BlockFXMgr			m_fxMgr = new BlockFXMgr();
	/// <summary>
	/// m_gameTimer measures play time and freezes while paused; m_waitTimer times one-off waits
	/// such as the first arrangement.
	/// </summary>
	private GameTimer			m_gameTimer = new GameTimer();
	private GameTimer			m_waitTimer = new GameTimer();
	private Judge				m_judge = new Judge();
	
	private GAME_STATE			m_state = GAME_STATE.GAME_STATE_NONE;
	private GAME_STATE			m_waitState = GAME_STATE.GAME_STATE_NONE;

	// =============================================
	// Functions
	// =============================================

	public override void OnEscape ()
	{
		OnPause ();
	}

	public float CurrentTime 
	{
		get { return m_curTime; }
	}

	/// <summary>
	/// The new state's handler runs on the next Update, because the switch breaks right after the
	/// change.
	/// </summary>
	public void SetState(GAME_STATE state)
	{
		m_state = state;
	}

	public void WaitForState(GAME_STATE nextState, float gap)
	{
		m_waitTimer.StartTimer(gap);
	}

	public void Pause()
	{
		m_gameTimer.Pause();
		m_waitTimer.Pause();
	}

	public void Resume()
	{
		m_gameTimer.Resume();
		m_waitTimer.Resume();
	}

	/// <summary>
	/// Backgrounding the app opens the pause popup, but only during active play, since OnPause
	/// checks the state.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if(paused)
			OnPause();
	}

	/// <summary>
	/// Called by LoadingMgr once its gauge is done; moving to INIT is what starts the state
	/// machine.
	/// </summary>
	public void StartScene()
	{
		Tools.PlayBGM(1);
		SetState (GAME_STATE.GAME_STATE_INIT);
	}

	/// <summary>
	/// Caches the managers, sizes the round from the game mode, resets judges and timers, prepares
	/// sounds and registers with GlobalMgr; the state is left at NONE, so nothing plays until
	/// StartScene.
	/// </summary>
	private void Start()
	{
		m_blockMgr = GameObject.Find("_Manager").GetComponent<BlockMgr>();

		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_gameInfo = m_global.m_gameInfo;
		m_myCharInfo = m_global.m_myCharInfo;

		// show / hide
		m_uiPerfect.Hide();

		// m_gameMode indexes the per-level tables, so it must be a valid index into
		// GameDefine.LEVEL_BLOCK_COUNT.
		m_thisGameBlockCount = GameDefine.LEVEL_BLOCK_COUNT[m_gameInfo.m_gameMode];
		m_remainCount = GameDefine.LEVEL_BLOCK_COUNT[m_gameInfo.m_gameMode];

		m_global.InitGameData();

		UpdateRemainCount();

		CheckShuffle();

		m_gameTimer.Start();
		m_judge.Clear();

		Tools.PrepareCommonSound();
		Tools.PrepareGameSound();

		HeartBeat beater = Tools.GetHeartBeater();
		beater.PauseBeat();

		m_global.AddPopup(this);

		m_state = GAME_STATE.GAME_STATE_NONE;

		//--> 난수 발생( 1~100 ).
		m_BannerPercent = Random.Range(1, 100);
		//<-- 난수 발생( 1~100 ).

		//--> Cash가 구입되었는지 확인.
		m_CashBuy = false;
		// Any positive stored value counts as a purchase; a missing key reads as 0, meaning not
		// bought.
		m_CashBuy = PlayerPrefs.GetInt("Cash_Buy", 0) > 0 ? true : false;
		//<-- Cash가 구입되었는지 확인.
	}

	/// <summary>
	/// Guests always see zero; other players see the count of item slot 0.
	/// </summary>
	private void UpdateBombCount()
	{
		if(m_global.m_bGuestLogin)
		{
			m_numBomb.Text = "0";
		}
		else
		{
			m_numBomb.Text = Tools.FormatNumber(m_myCharInfo.m_itemAsset.ITEM[0].m_count);
		}
	}

	// =======================================================

	public float GetGameTime()
	{				
		return m_gameTimer.GetCurTime ();
	}

	public bool Get_CashBuy()
	{	
		return m_CashBuy;
	}

	public void Set_CashBuy(bool buy)
	{	
		m_CashBuy = buy;
	}


	/// <summary>
	/// Allows one pause at a time and only in GAME_STATE_PROC_GAME; m_bPause blocks repeat calls
	/// from held keys or repeated app pauses until OnResume clears it.
	/// </summary>
	public void OnPause()
	{
		if( m_state != GAME_STATE.GAME_STATE_PROC_GAME ) return;
		if( m_bPause ) return;

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		Pause();
		m_popupPause.ShowPopup(this);
		m_bPause = true;
	}

	/// <summary>
	/// Guests go back to the Intro scene and other players to the Lobby; OnRetry does exactly the
	/// same.
	/// </summary>
	public void OnRetire()
	{
		m_bPause = false;

		if(m_global.m_bGuestLogin)
		{
			Tools.AdbrixSession(false);
			Application.LoadLevel("Intro");
		}
		else
		{
			m_global.GoScene("Lobby");
		}
	}

	public void OnRetry()
	{
		m_bPause = false;

		if(m_global.m_bGuestLogin)
		{
			Tools.AdbrixSession(false);
			Application.LoadLevel("Intro");
		}
		else
		{
			m_global.GoScene("Lobby");
		}
	}

	/// <summary>
	/// ContinueGame runs first, so a board with no moves left ends the game instead of unlocking
	/// input; the timers then resume.
	/// </summary>
	public void OnResume()
	{
		ContinueGame();

		Resume();
		m_bPause = false;
	}

	private void Update()
	{		
		// 안드로이드 Back버튼
		if( Application.platform == RuntimePlatform.Android ) 
		{
			// GetKey is true on every frame the key is held, so it is OnPause's m_bPause guard
			// that keeps the popup from being reopened.
			if (Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu))
			{
				OnPause();
			}
		}

		// Read once per frame, so every state handler and BlockMgr see the same time; it stays
		// frozen while the game timer is paused.
		m_curTime = m_gameTimer.GetCurTime();
		m_blockMgr.DoUpdate(m_curTime);

		// States with no case here (NONE, TIME_OVER, ADD_FRIND, WAIT) do nothing each frame;
		// USE_BOMB only keeps the bomb count fresh while the use-item popup is open.
		switch (m_state) 
		{
			case GAME_STATE.GAME_STATE_INIT:
				if(ProcInit())
					SetState(GAME_STATE.GAME_STATE_SHOW_PHOTO);
				break;

			case GAME_STATE.GAME_STATE_SHOW_PHOTO:
				if(ShowPhoto())
					SetState(GAME_STATE.GAME_STATE_PROC_SHOW_PHOTO);
				break;
			
			case GAME_STATE.GAME_STATE_PROC_SHOW_PHOTO:
				if(ProcShowPhoto())
					SetState(GAME_STATE.GAME_STATE_FIRST_ARRANGE);
				break;

			case GAME_STATE.GAME_STATE_FIRST_ARRANGE:
				if(FirstArrange())
					SetState(GAME_STATE.GAME_STATE_PROC_FIRST_ARRANGE);
				break;

			// After the first arrangement the machine goes straight to SHOW_START, because
			// FirstArrange already plays the ready animation.
			case GAME_STATE.GAME_STATE_PROC_FIRST_ARRANGE:
				if(ProcFirstArrange())
					SetState(GAME_STATE.GAME_STATE_SHOW_START);
				break;

			case GAME_STATE.GAME_STATE_SHOW_READY:
				if(ShowReady())
					SetState(GAME_STATE.GAME_STATE_PROC_SHOW_READY);
				break;

			case GAME_STATE.GAME_STATE_PROC_SHOW_READY:
				if(ProcShowReady())
					SetState(GAME_STATE.GAME_STATE_SHOW_START);
				break;

			case GAME_STATE.GAME_STATE_SHOW_START:
				if(ShowStart())
					SetState(GAME_STATE.GAME_STATE_PROC_SHOW_START);
				break;

			case GAME_STATE.GAME_STATE_PROC_SHOW_START:
				// Input is unlocked and the countdown starts only after the start animation ends.
				if(ProcShowStart())
				{
					StartGameLogic();
					SetState(GAME_STATE.GAME_STATE_PROC_GAME);
				}
				break;
			// A true result from ProcGame means the timer has run out, and TimeOver hands over to
			// END_GAME.
			case GAME_STATE.GAME_STATE_PROC_GAME:
				if(ProcGame())
					TimeOver();
				break;

			case GAME_STATE.GAME_STATE_END_GAME:
				if(EndGame())
					SetState(GAME_STATE.GAME_STATE_PROC_END_GAME);
				break;

			case GAME_STATE.GAME_STATE_PROC_END_GAME:
				if(ProcEndGame())
				{
				}
				break;

			// ProcResult always returns false, so the machine stays here and only keeps the photo
			// updating.
			case GAME_STATE.GAME_STATE_RESULT:
				if(ProcResult())
				{
				}
				break;

			case GAME_STATE.GAME_STATE_USE_BOMB:
				UpdateBombCount();
				break;
		}
	}

	/// <summary>
	/// Guests get a random image of the chosen gender; other players get the target user's photo,
	/// with the high-quality URL first and the big URL second. Finishes in one frame.
	/// </summary>
	private bool ShowPhoto()
	{
		if(m_global.m_bGuestLogin)
		{
			m_uiPhoto.ShowRandomImage(m_global.m_guestTargetGender, this);
		}
		else
		{
			string[] href = new string[2];
			href[0] = m_global.m_targetUser.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_HIGH_QUALITY);
			href[1] = m_global.m_targetUser.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_BIG);

			m_uiPhoto.ShowImage(href, this);
		}

		return true;
	}

	private bool ProcShowPhoto()
	{
		return m_uiPhoto.DoUpdate(m_curTime);
	}

	private void StartGameLogic()
	{
		// Example: a 60-second level with a time item used plays for 75 seconds; the use count is
		// reset, so the bonus applies to this round only.
		float timeSec = GameDefine.LEVEL_GAME_TIME[m_gameInfo.m_gameMode];

		if(m_global.m_itemTimeUseCount > 0)
		{
			m_global.m_itemTimeUseCount = 0;
			timeSec += 15.0f;
		}

		m_uiTimer.StartTimer(m_curTime, timeSec);
		m_goInputLock.SetActive(false);
		m_blockMgr.SetClickable(true);
	}

	private bool ProcGame()
	{
		// blink random block
		int currentTime = (int) CurrentTime;
		// Comparing whole seconds makes one random block blink per second, for example once as the
		// time passes from 4.9 to 5.0.
		if(m_lastBlinkSecond != currentTime)
		{
			m_lastBlinkSecond = currentTime;
			m_blockMgr.BlinkRandom();
		}

		return m_uiTimer.DoUpdate(m_curTime);
	}

	private bool ProcInit()
	{
		m_fxMgr.Init(m_transLayerFX);
		m_blockMgr.Init(m_transLayerBlock, this, GameDefine.LEVEL_BLOCK_COUNT[m_gameInfo.m_gameMode]);
		m_blockMgr.CreateGame();

		UpdateBombCount();

		return true;
	}
	
	private bool FirstArrange()
	{
		Tools.PlayGameSound(GameSoundMgr.SOUND.LS_START_ARRANGE);
		m_blockMgr.DoFirstArrange(m_gameTimer.GetCurTime(), 0.25f);
		// The ready animation starts one second later, and ProcFirstArrange waits for both it and
		// this 3-second timer.
		m_waitTimer.StartTimer(BLOCK_ARRANGE_TIME);

		m_uiReady.StartAni(m_curTime + 1.0f);
		return true;
	}
	
	private bool ProcFirstArrange()
	{
		bool ret = m_waitTimer.IsFinished();
		// Ani sits before the && so the animation advances every frame even while the timer runs;
		// with the operands swapped it would be skipped on frames where ret is false.
		ret = m_uiReady.Ani(m_curTime) && ret;
		return ret;
	}

	// =====================================================

	private bool ShowReady()
	{
		m_uiReady.StartAni(m_curTime);
		return true;
	}

	private bool ProcShowReady()
	{
		return m_uiReady.Ani(m_curTime);
	}

	private bool ShowStart()
	{
		m_uiReady.Hide();
		m_uiStart.StartAni(m_curTime, 0.0f);
		// From here on OnPause is allowed, though it still acts only in PROC_GAME.
		m_bPause = false;
		return true;
	}

	private bool ProcShowStart()
	{
		return m_uiStart.Ani(m_curTime);
	}

	// =======================================================

	public void BreakBlock(PositionList list, float sequentialGap, bool bNeedJudge, Position index = null, float defaultGap = 0)
	{
		// add score
		// calc judge
		// show judge UI
		// ===============================

		int numToRemove = list.GetCount();

		int rawScore;
		int score;

		{
			int tempJudge;

			// Bomb breaks (bNeedJudge false) go in as a clear and score 250 per block; judged
			// breaks score (9n²+n+10)×29, so 3 blocks give 2726 before the combo weight.
			Judge.DoJudge(numToRemove, !bNeedJudge, out tempJudge, out rawScore);

			if(bNeedJudge)
			{
				// Only judged breaks count toward judges, combos and the remaining count; bomb
				// breaks leave m_remainCount unchanged.
				m_judge.AddJudge(tempJudge);
				
				// judge img
				m_uiJudge.ShowJudge(tempJudge);
				
				// decrease remain count
				m_remainCount -= numToRemove;
				
				// check combo
				int comboCount = m_combo.CheckCombo(GetGameTime());
				
				// A combo count of 1 is a lone break, so the combo banner appears from the second
				// chained break.
				if(comboCount > 1)
				{
					m_uiCombo.ShowCombo(comboCount, index);
				}

				score = (int) (rawScore * Combo.GetComboWeight(comboCount));
				
				// Each break's score is appended to the list and added to the running total that
				// m_uiScore then shows.
				m_global.m_gameScoreAry.Add(score);
				m_global.m_gameScore += score;
			}
			else
			{
				m_global.m_gameScoreAry.Add(rawScore);
				m_global.m_gameScore += rawScore;
			}

			m_uiScore.SetScore(m_global.m_gameScore);
		}
		
		// disable toggle
		m_blockMgr.SetClickable(false);
		// Input stays locked after every break; within this class it is ContinueGame that unlocks
		// it, and only when moves remain.
		m_goInputLock.SetActive(true);
		
		
		// remove block and slide other block
		// ========================
		if(bNeedJudge)
		{
			m_fxMgr.Break(list, sequentialGap);
		}
		else
		{
			m_fxMgr.Bomb(list, sequentialGap, defaultGap);
		}
		
		UpdateRemainCount();

		// The sound is chosen by size: more than 10 blocks, 6 to 10 blocks, or 5 or fewer.
		if(numToRemove > 10) { Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BLOCK_BREAK_2); }
		else if(numToRemove > 5) { Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BLOCK_BREAK_1); }
		else { Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BLOCK_BREAK_0); }
	}

	/// <summary>
	/// Guests can never shuffle; other players can while item slot 2 has a positive count. The
	/// return value also gates OnReshuffle.
	/// </summary>
	public bool CheckShuffle()
	{
		if(m_global.m_bGuestLogin)
		{
			m_btnShuffle.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			return false;
		}

		if( m_myCharInfo.m_itemAsset.ITEM[2].m_count > 0 )
		{
			m_btnShuffle.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			return true;
		}
		else
		{
			m_btnShuffle.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			return false;
		}
	}

	public void OnReshuffle()
	{
		if( m_state != GAME_STATE.GAME_STATE_PROC_GAME ) return;

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		if(!CheckShuffle()) return;

		m_myCharInfo.m_itemAsset.ITEM[2].m_count--;
		Tools.PlayGameSound(GameSoundMgr.SOUND.LS_SHUFFLE);

		// tts
		Tools.PlayGameSound(GameSoundMgr.SOUND.LS_SHUFFLE_VOICE);

		// Reshuffles repeat until BlockMgr reports a playable board, so a shuffle never leaves a
		// dead board.
		do
		{
			m_blockMgr.Reshuffle();
		} while (!m_blockMgr.CanContinueable());

		// Reports the used item through ClientMgr after the local count has already been
		// decremented.
		m_client.DoUseItem(0, 0, 0, 1, null);
	}
	
	/// <summary>
	/// Runs every frame in PROC_END_GAME until the photo update reports done, then branches once: a
	/// perfect board goes to the result, a guest with blocks left goes to the result, and other
	/// players get the bomb offer and GAME_STATE_USE_BOMB.
	/// </summary>
	private bool ProcEndGame()
	{
		// Refreshed each frame, so it holds the count from when play ended; ClearRemainBlock later
		// zeroes m_remainCount but not this.
		m_remainWithoutBomb = m_remainCount;
		m_uiTimer.Stop();
		
		if(m_uiPhoto.DoUpdate(CurrentTime))
		{
			if(m_remainCount == 0)
			{
				m_perfectGame = 1;
				m_gameEndType = 2;
				m_uiPerfect.Show();
				Tools.PlayGameSound(GameSoundMgr.SOUND.LS_PERFECT);
				ShowResult();
			}
			else
			{
				Tools.PlayGameSound(GameSoundMgr.SOUND.LS_NOT_PERFECT);

				if(m_global.m_bGuestLogin)
				{
					ShowResult();
				}
				else
				{
					m_gameEndType = 1;
					m_popupUseItem.Show(m_remainCount, m_texPhoto);
					SetState(GAME_STATE.GAME_STATE_USE_BOMB);
				}
			}

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Hides the heart and the game UI and fades in the photo, returning true on every path, so
	/// END_GAME always advances after one frame. Mode 0 marks the play as finished and may show an
	/// interstitial; modes 1 and 2 only mark it.
	/// </summary>
	public bool EndGame()
	{
		m_uiPhoto.HideHeart();
		m_uiPhoto.FadeIn ();
		FadeInPhoto ();
		m_uiGame.gameObject.SetActive(false);

		if (m_gameInfo.m_gameMode == 0) {
			// start_Interstitial (exit)
			
			m_global.m_gameInfo.m_b_GamePlayAndEnd = true;
			
			if(!Get_CashBuy())
			{   
				// m_BannerPercent is rolled once in Start, so the ad decision is fixed for the
				// whole round.
				if(m_BannerPercent <= 25)
				{
					CGoogleMobileAdsManager.Interstitial_Show();
					return true;
				}
			}
			else if(Get_CashBuy())
			{
				return true;
			}
		}
		else if (m_gameInfo.m_gameMode == 1 || m_gameInfo.m_gameMode == 2){
			
			m_global.m_gameInfo.m_b_GamePlayAndEnd = true;
			
		}

		return true;
	}

	public void FadeInPhoto()
	{
		m_uiPhoto.FadeIn();
	}

	public void ShowResult()
	{
		// m_remainCount == 0 tells the popup whether the board was cleared, by play or by bomb.
		m_popupResult.ShowPopup(m_global.GetGameScore(), m_judge, m_gameEndType, m_perfectGame, m_remainWithoutBomb, m_remainCount == 0, m_gameInfo.m_gameMode);
		SetState(GAME_STATE.GAME_STATE_RESULT);
	}

	public void TimeOver()
	{
		SetState(GAME_STATE.GAME_STATE_END_GAME);
		m_goInputLock.SetActive(true);
	}

	/// <summary>
	/// Lets play go on only while BlockMgr still has a move; otherwise it ends the game and keeps
	/// input locked.
	/// </summary>
	public void ContinueGame()
	{
		bool bAbleToContinue = m_blockMgr.CanContinueable();

		if( bAbleToContinue )
		{
			m_blockMgr.SetClickable(true);
			m_goInputLock.SetActive(false);
		}
		else
		{
			SetState(GAME_STATE.GAME_STATE_END_GAME);
			m_blockMgr.SetClickable(false);
			m_goInputLock.SetActive(true);
		}
	}

	/// <summary>
	/// Marks the round as cleared at once, so ShowResult later reports zero blocks left, while
	/// clearBlock removes the blocks over time.
	/// </summary>
	public void ClearRemainBlock()
	{
		m_gameEndType = 2;
		m_remainCount = 0;

		StartCoroutine(clearBlock());
	}

	private bool ProcResult()
	{
		m_uiPhoto.DoUpdate(CurrentTime);

		return false;
	}

	/// <summary>
	/// After a one-second pause it removes the remaining blocks, waits the time BlockMgr returns
	/// plus half a second, then shows the result; with a 2-second gap the result appears about 3.5
	/// seconds after ClearRemainBlock.
	/// </summary>
	private IEnumerator clearBlock()
	{
		yield return new WaitForSeconds(1.0f);

		float gapTime = m_blockMgr.ClearRemainBlock();
		
		yield return new WaitForSeconds(gapTime + 0.5f);

		Tools.PlayGameSound(GameSoundMgr.SOUND.LS_BOMB_USE);

		ShowResult();
	}
}
