/*
 * Runs the friends screen. Start caches global user state, registers the popup and wires the mode
 * selector, which calls OnSelect to switch on one of three list panels and its manager. The chosen
 * mode is kept in a static field, so a later visit reopens the same tab. Edit presses go to the
 * manager that matches the current mode. Update refreshes two friend-count labels from the shared
 * character info at most every half second.
 */
using UnityEngine;

public class UIFriend : UIPopup {
	public const int MAX_PAGE_COUNT = 20;
	public GameObject[] m_uiGo = new GameObject[MAX_MODE_COUNT];
	public const int MODE_FRIEND = 0;
	public const int MODE_INVITED = 1;
	public const int MODE_INVITE = 2;
	public const int MAX_MODE_COUNT = 3;
	public UIFriendModeSelector m_modeSelector;
	public UIFriendListMgr m_friendListMgr;
	public UIInvitedListMgr m_invitedListMgr;
	public UIInviteListMgr m_inviteListMgr;
	public PackedSprite m_listTitle;
	public SpriteText m_txtFriendItemCount_0;
	public SpriteText m_txtFriendItemCount_1;
	float m_lastUpdateTime;
	public Transform m_layerProfile;
	GlobalMgr	m_global;
	UserInfo	m_myInfo;
	private ClientMgr m_client;
	CharacterInfo	m_myCharInfo;
	/// <summary>
	/// Static, so it outlives this component, and Start restores the last tab shown.
	/// </summary>
	private	static int m_lastMode = MODE_FRIEND;
	public int m_mode;
	public UIThumbNail m_myPhoto;
	public SpriteText m_txtMyName;
	
	public static bool m_bShowFriend;
	// Use this for initialization
	void Start () 
	{
		m_global = GlobalMgr.instance;
		m_myInfo = m_global.m_myInfo;
		m_myCharInfo =  m_global.m_myCharInfo;
		m_client = m_global.GetClientMgr();
 		m_global.AddPopup(this);
		
		// Init must run first, because OnSelect calls back into this object through the selector's
		// stored reference.
		m_modeSelector.Init(this);
		m_modeSelector.OnSelect( m_lastMode );
		
		m_myPhoto.Set(m_myInfo.GetPhotoURL( PhotoInfo.PHOTO_TYPE.PHOTO_SMALL ), 
					  m_myInfo.GetPhotoURL( PhotoInfo.PHOTO_TYPE.PHOTO_MIDDLE  ) );		
		m_txtMyName.Text = m_myInfo.m_name;

		if(CFaceBookManager.Instance.FBLogin_Check_Call ())
		{
			Tools.ShowPopupFaceBookInvitationStatus( transform, 99.0f, false );	
		}			
	}
	public void OnMyProfile()
	{	
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		m_global.m_showProfile.m_no = m_global.m_myInfo.m_no;
		m_global.GoScene("Profile");
	}
	
	public void OnSelect( int mode )
	{
		Tools.ClearMemory();
		m_mode = mode;
		m_lastMode = m_mode;
		m_listTitle.PlayAnim(mode);
		
		// Only the panel whose index equals mode stays active. For example, mode 1 turns on
		// m_uiGo[1] and turns off 0 and 2.
		for( int i = 0; i < MAX_MODE_COUNT; i++ )
		{
			m_uiGo[i].SetActive( mode == i );
		}
		
		switch( m_mode )
		{
			case MODE_FRIEND:
				m_friendListMgr.Show( m_layerProfile );
				break;
			case MODE_INVITED:
				m_invitedListMgr.Show( m_layerProfile );
				break;
			case MODE_INVITE:
				m_inviteListMgr.Show( m_layerProfile );
				break;
		}
	}

	public void OnEditMode()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		switch( m_mode )
		{
			case MODE_FRIEND:
				m_friendListMgr.OnEditMode();
				break;
			case MODE_INVITED:
				m_invitedListMgr.OnEditMode();
				break;
			case MODE_INVITE:
				m_inviteListMgr.OnEditMode();
				break;
		}
	}
	
	public override void OnEscape()
	{
		OnBack();	
	}
	
	public void OnBack()
	{	
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		m_global.GoPrevScene();
	}
	
	void Update()
	{
		SetAcceptCount();	
			
	}
	
	/// <summary>
	/// Refreshes at most once per 0.5 s of Time.time. While period item slot 4 is held, the labels
	/// show its remaining time, plus the accept count when that is above zero. Once that time has
	/// passed, the count is set to 0 on the shared character info and the labels are blank for that
	/// tick. The next refresh, 0.5 s later, shows the plain accept count.
	/// </summary>
	void SetAcceptCount()
	{
		float fTime = Time.time;
		float fGap =  fTime-m_lastUpdateTime;
		if( fGap < 0.5f )
		{
			return;
		}	
		CodeTable ct = m_global.m_codeTable;	
		m_lastUpdateTime = Time.time;		
		string period = string.Empty;	
		if( m_myCharInfo.m_itemAsset.ITEM_PERIOD[4].m_count > 0 )
		{
			System.TimeSpan ts = m_myCharInfo.m_itemAsset.ITEM_PERIOD[4].m_periodEndTime - System.DateTime.Now;
			if( ts.TotalSeconds < 0 )
			{
				m_myCharInfo.m_itemAsset.ITEM_PERIOD[4].m_count = 0;
			}else if(  m_myCharInfo.m_assetInfo.m_accept > 0 ){
				period = Tools.GetRemainTime( ts ) + "(+" + m_myCharInfo.m_assetInfo.m_accept + "Teman)";				
			}else{
				period = Tools.GetRemainTime( ts );
			}
		}else{
			period = m_myCharInfo.m_assetInfo.m_accept.ToString() + "  Teman";
		}
		m_txtFriendItemCount_0.Text = period;
		m_txtFriendItemCount_1.Text = period;
	}
	
}
