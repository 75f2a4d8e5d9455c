/*
 * Bottom menu bar of six buttons, each loading a scene from GameDefine.MENU_SCENE_NAME by its
 * index. "New" badges for friends and chat are driven by Setting flags, polled every CHECK_TERM
 * seconds. Init wires children btn_0 to btn_5 and their glow sprites, disabling the button of the
 * scene already loaded. Button 4 instead opens a yes/no popup that starts Facebook login or, when
 * already logged in, asks the server for the invite limit.
 */
using UnityEngine;
using System.Collections;


public class UIFooter : MonoBehaviour
{
	private GlobalMgr	m_global;
	private ClientMgr	m_client;
	private CharacterInfo	m_myCharInfo;
	public Setting	m_setting;

	/// <summary>
	/// Index N matches child btn_N, its glow, m_iconNew[N] and MENU_SCENE_NAME[N].
	/// </summary>
	private UIButton[]		m_btn = new UIButton[6];
	private PackedSprite[]	m_glow = new PackedSprite[6];
	public PackedSprite[]	m_iconNew = new PackedSprite[6];
	
	private const float		CHECK_TERM = 10f;
	private float			m_lastCheckTime;
	
	
	public bool m_bFacebook_Login = false;

	/// <summary>
	/// Static, so the flag is shared by every footer instance and keeps its value across scene
	/// loads.
	/// </summary>
	public static bool m_Facebook_AppRequest = false;
	
	public static int m_FaceBookInvitateLimitResult = 0;
	
	//------------------------------
	
	private void Init()
	{
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;
		m_client = m_global.GetClientMgr();
		m_myCharInfo = m_global.m_myCharInfo;
		// Reset to 0 here; OnInviteLimitResult copies this field into the static result after a
		// successful server reply.
		m_myCharInfo.m_FaceBookInvitateResult = 0;
		
		string name, levelName = Application.loadedLevelName;

		for( int seq=0; seq < 6; seq++ )
		{
			name = "btn_" + seq;
			m_btn[ seq ] = transform.FindChild( name ).GetComponent< UIButton >();
			m_btn[ seq ].scriptWithMethodToInvoke = this;
			
			m_glow[ seq ] = m_btn[ seq ].transform.FindChild( "glow" ).GetComponent< PackedSprite >();
			
			// Comparing the loaded scene with each menu's scene name disables the button for the
			// screen the player is already on.
			if( levelName.Equals( GameDefine.MENU_SCENE_NAME[ seq ] ) )
			{
				m_btn[ seq ].SetControlState( UIButton.CONTROL_STATE.DISABLED );
			}
		}
		
		// UIButton calls these by method name on scriptWithMethodToInvoke, so renaming a handler
		// means changing the string too.
		m_btn[ 0 ].methodToInvoke = "OnLobby";
		m_btn[ 1 ].methodToInvoke = "OnProfile";
		m_btn[ 2 ].methodToInvoke = "OnFriend";
		m_btn[ 3 ].methodToInvoke = "OnChat";
		m_btn[ 4 ].methodToInvoke = "OnFaceBookLogin";
		m_btn[ 5 ].methodToInvoke = "OnMore";
		
		// Badges 2 and 3 are left to CheckNew; the others start hidden.
		m_iconNew[ 0 ].Hide( true );
		m_iconNew[ 1 ].Hide( true );
		m_iconNew[ 4 ].Hide( true );
		m_iconNew[ 5 ].Hide( true );
	}
	
	void Start()
	{
		Init();
		CheckNew();
		m_lastCheckTime = Time.time;
		
		FaceBook_Init();
	}
	
	public void CheckNew()
	{
		m_iconNew[ 2 ].Hide( !m_setting.m_bCheckFriend );
		if( m_setting.m_bCheckFriend )
		{
			m_iconNew[ 2 ].PlayAnim( 0 );
		}
		
		m_iconNew[ 3 ].Hide( !m_setting.m_bCheckChat );
		if( m_setting.m_bCheckChat )
		{
			m_iconNew[ 3 ].PlayAnim( 0 );
		}
	}
	
	private void FaceBook_Init()
	{
		CFaceBookManager.Instance.FBInit_Call();
		// Login state is stored in PlayerPrefs as an int, where any value above 0 means logged in.
		m_bFacebook_Login = (PlayerPrefs.GetInt("Facebook_Login",0)>0)? true:false;
	}

	void Update()
	{
		float time = Time.time;
		float lastTerm = time - m_lastCheckTime;
		
		// With CHECK_TERM 10, a frame 10.5 seconds after the last check refreshes the badges;
		// exactly 10.0 does not, since the test is strict.
		if( CHECK_TERM < lastTerm )
		{
			m_lastCheckTime = time;
			CheckNew();
		}
	}
	//----------------------------------------
	// Component Click event handlers
	public void OnLobby()
	{
		OnSelect( 0 );
	}

	public void OnProfile()
	{
		m_global.m_showProfile.m_no = m_global.m_myInfo.m_no;
		OnSelect( 1 );
	}
	
	public void OnFriend()
	{
		// The friend badge flag is cleared at once, before the server reply; OnFriendsTotalResult
		// only shows a popup with the outcome.
		m_client.DoFriendsTotal( 1, new ClientMgr.delReturn( OnFriendsTotalResult ) );
		m_setting.m_bCheckFriend = false;
		OnSelect( 2 );
	}

	public void OnChat()
	{
		m_setting.m_bCheckChat = false;
		OnSelect( 3 );
	}
	
	public void OnFaceBookLogin()
	{
		Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO
																, "Kamu bisa mendapatkan 1 poin per harinya."
																, new UICommonPopupSmall.OnReply( OnFBLoginOK )
																, transform
																, -10f );
	}
	public void OnFBLoginOK( UICommonPopupSmall.POPUP_ANSWER_TYPE answer )
	{
		switch( answer )
		{
			
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			ShowRecommand(4);
			// If not yet logged in, only login is started and the app-request flag is cleared.
			// Otherwise the login state is saved and the server is asked for the invite limit,
			// passing the app request count from CFaceBookManager.
			if( !CFaceBookManager.Instance.FBLogin_Check_Call() )
			{
				CFaceBookManager.Instance.FBLogin_Call();
				m_Facebook_AppRequest = false;
			}
			else
			{
				m_Facebook_AppRequest = true;
				m_bFacebook_Login = true;
				PlayerPrefs.SetInt( "Facebook_Login", m_bFacebook_Login ? 1 : 0 );
				m_client.DoFaceBookInvite_Limit( 1, 1, CFaceBookManager.Instance.Get_AppRequestCount(), new ClientMgr.delReturn( OnInviteLimitResult ) );
			}
			
			break;
			
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}
	public void OnInviteLimitResult( bool bSuccess, string strError )
	{
		Tools.ClosePopupLoading();
		if( bSuccess )
		{
			// Copies the value that the server call left in the character info into the static
			// result.
			m_FaceBookInvitateLimitResult = m_myCharInfo.m_FaceBookInvitateResult;
		}
	}
	
	public void OnMore()
	{
		OnSelect( 5 );
	}

	public void OnSelect( int menu )
	{
		// Every selection hides badges 4 and 5 again, then marks the chosen button and shows the
		// loading screen before the scene changes.
		m_iconNew[ 4 ].Hide( true );
		m_iconNew[ 5 ].Hide( true );
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		ShowGlow( menu );
		
		CameraMgr c = m_global.GetCameraMgr();
		c.ShowLoading();
		m_global.GoScene( GameDefine.MENU_SCENE_NAME[ menu ] );
	}

	private void ShowGlow( int menu )
	{
		for( int seq=0; seq < 6; seq++ )
		{
			// The chosen button is disabled and glowing; all others return to normal with their
			// glow hidden.
			m_btn[ seq ].SetControlState( seq == menu ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL );
			m_glow[ seq ].Hide( seq != menu );
		}
	}
	
	private void ShowRecommand( int menu )
	{
		for( int seq=0; seq < 6; seq++ )
		{
			if( seq == menu ){
				m_btn[ seq ].SetControlState( seq == menu ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.ACTIVE );
				m_glow[ seq ].Hide( seq != menu );
			}
		}
	}
	
	
	
	
	private IEnumerator StartAni()
	{
		float aniGap = 0.5f;
		
		yield return new WaitForSeconds( aniGap );
		
		int seq = 0;
		
		while( seq < 6 )
		{
			m_btn[ seq ].animation.Play();
			
			seq++;
		}
	}
	
	public void OnFriendsTotalResult( bool bSuccess, string strError )
	{
		Tools.ClosePopupLoading();
		
		if( bSuccess )
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK
																, "Terimakasih"
																, null
																, transform
																, -1f );
		else
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK
																, Tools.GetErrorMsg( strError )
																, null
																, transform
																, -1f );
	}


	//----------------------------------------
}
