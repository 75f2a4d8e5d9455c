/*
 * Holds app-wide state in a lazily created singleton that is not a MonoBehaviour. Session data
 * such as the user, friends, game scores, shop and notices lives in public fields. Helper methods
 * reach into the scene for the CameraMgr on "Main Camera" and for persistent objects found or
 * created by name. Scene navigation keeps a stack of visited scenes so GoPrevScene can return to
 * them. GetDownloader and GetClientMgr cache their component after the first lookup and
 * instantiate a prefab from Resources only when no object with the expected name exists. It also
 * wraps calls into the Android activity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class GlobalMgr{
	
	private static GlobalMgr		m_instance		=	null;
	
	public static GlobalMgr	instance
	{
		get
		{
			// Init runs once here, so the XmlParser and the two VIP condition entries exist before
			// any caller sees the instance.
			if(m_instance == null)
			{
				m_instance	=	new GlobalMgr();
				m_instance.Init ();
			}
			return	m_instance;
		}
	}

	public GameInfo m_gameInfo				= new GameInfo();
	public Setting m_gameSetting			= new Setting();
	public AddressDB m_address				= new AddressDB();
	public CodeTable m_codeTable			= new CodeTable();
	public ServerMaintenanceInfo m_serverMaintenanceInfo = new ServerMaintenanceInfo();
	public bool m_bFirstLobby				= false;

	public List<int> m_gameScoreAry			= new List<int>();
	public int		m_gameScore				= 0;
	public int		m_rewardCoin			=0;
	
	public GameLoadingImageMgr m_gameloadingMgr = new GameLoadingImageMgr();
	public EventInfoList m_eventList		= new EventInfoList();
	public	PremiumConditionInfoList m_goldCondition		= new PremiumConditionInfoList();
	public	PremiumConditionInfoList m_vipCondition		= new PremiumConditionInfoList();

	public string m_gameNo = string.Empty;
	public BannerInfoList m_bannerInfo		= new BannerInfoList();
	public AdInfoList m_adInfoList			= new AdInfoList();
	public UserInfo m_targetUser			= new UserInfo();
	public ChatRoom m_chatRoom				= new ChatRoom();
	public ChatRoomList m_chatRoomList		= new ChatRoomList();
	public ItemShopInfo m_itemShopInfo		= new ItemShopInfo();
	public CandyGoodsList m_candyGoodsInfo	= new CandyGoodsList();

	public bool m_directJoin				= false;
	public List<UserInfo> m_rateUserList	= new List<UserInfo>();

	public FriendList m_friendList			= new FriendList();
	public FriendList m_blockedList			= new FriendList();
	public FriendList m_invitedList			= new FriendList();
	public FriendList m_inviteList			= new FriendList();

	public UserInfo m_myInfo				= new UserInfo();
	public CharacterInfo m_myCharInfo		= new CharacterInfo();
	public Profile m_showProfile			= new Profile();
	public MessageBoxInfoList m_msgBoxList	= new MessageBoxInfoList();
	public MessageInfo m_messageInfo		= new MessageInfo();
	
	public int m_itemTimeUseCount			= 0;

	public NoticeInfoList m_systemNoticeList		= new NoticeInfoList();
	public NoticeInfoList m_noticeList		= new NoticeInfoList();
	
	public FaQInfoList m_faqList			= new FaQInfoList();
	/// <summary>
	/// These names are both what created objects are renamed to and what GameObject.Find searches
	/// for, so the two uses stay in step.
	/// </summary>
	public static readonly string FOOTER_NAME 		= "UI_FOOTER";
	public static readonly string TOP_NAME 			= "UI_TOP";
	public static readonly string DOWNLOADER_NAME 	= "DOWNLOADER";
	public static readonly string CLIENTMGR_NAME 	= "CLIENTMGR";
	
	private GameObject m_prefFooter;
	private GameObject m_prefTop;
	
	public Stack<string> m_scene			= new Stack<string>();
	
	public enum UPLOAD_PIC_MODE {
		UPM_ALBUM	= 0,
		UPM_CAMERA,
	}
	public UPLOAD_PIC_MODE m_photoUploadMode = UPLOAD_PIC_MODE.UPM_ALBUM;
	
	private XmlParser m_xmlParser;
	public bool m_bGuestLogin				= false;
	public int m_guestTargetGender			= 0;
	public DownLoader m_downloader			= null;
	
	public XmlParser GetXmlParser()
	{
		return m_xmlParser;
	}
	
	public CameraMgr GetCameraMgr()
	{
		// Looked up by name on every call rather than cached; GoScene, popups and EnableInput all
		// go through it.
		GameObject go = GameObject.Find("Main Camera");
		CameraMgr camMgr = go.transform.GetComponent<CameraMgr>();
		
		return camMgr;
	}
	
	public void EnableInput(bool enable)
	{
		CameraMgr camMgr = GetCameraMgr();
		camMgr.GetUIManager().SetActive(enable);
	}

	public void ClearSceneHistory()
	{
		m_scene.Clear();
	}
	
	public void GoScene(string sceneName)
	{
		Tools.ClearMemory();
		// The two game scenes are never pushed, so GoPrevScene returns to the screen before the
		// game instead of back into it.
		switch(Application.loadedLevelName){
		   case "Game_block" :
		   case "Game_marble" :
		      break;
		   default :
		     m_scene.Push(Application.loadedLevelName);
		     break;
		}

		CameraMgr camMgr = GetCameraMgr();
		camMgr.ShowLoading();
		
		camMgr.GoScene(sceneName);
	}
	
	public void AddSceneName(string strName)
	{
		m_scene.Push(strName);
	}
	
	public void GoPrevScene()
	{
		// An empty history makes this a no-op. Unlike GoScene, it does not push the current scene,
		// clear memory or show loading.
		String sceneName = m_scene.Count > 0 ? m_scene.Pop() : null;
		
		if(sceneName != null)	
		{
			CameraMgr camMgr = GetCameraMgr();
			camMgr.GoScene(sceneName);
		}
	}
	
	public void AddPopup(UIPopup popup)
	{
		CameraMgr camMgr = GetCameraMgr();
		camMgr.PushPopup(popup);
	}

	public UIPopup PopPopup()
	{
		CameraMgr camMgr = GetCameraMgr();
		return camMgr.PopPopup();
	}
	
	public DownLoader GetDownloader()
	{
		if(null == m_downloader)
		{
			GameObject go = GameObject.Find(DOWNLOADER_NAME);
			// Created only when no object named DOWNLOADER_NAME exists; renaming the copy lets
			// later Find calls reuse it.
			if(null == go)
			{
				GameObject pref = (GameObject)Resources.Load("Common/pref/prefDownloader");
				go = (GameObject)MonoBehaviour.Instantiate(pref);
				go.name = DOWNLOADER_NAME;
				go.transform.position  = new Vector3(0,0,-100000f);
			}
			
			m_downloader = go.GetComponent<DownLoader>();
		}
		
		return m_downloader;
	}
	
	public static AndroidJavaObject _mainActivity;

	public static AndroidJavaObject UnityMainActivity {
		get {
			if (_mainActivity == null) {
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				_mainActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}

			return _mainActivity;
		}
	}
	
	public static void CallNativeFunc(string strMethod, params object[] objParams)
	{
		// Only the first argument is logged.
		Debug.Log("CallNativeFunc:" + strMethod + ",parmas:" + (objParams != null && objParams.Length > 0 ? objParams[0] : null));
		{
			// Invoked on the Android activity, which is fetched from UnityPlayer.currentActivity
			// on first use and then cached.
			UnityMainActivity.Call(strMethod, objParams);
		}
	}

	public static ReturnType CallNativeFunc<ReturnType>(string strMethod, params object[] objParams)
	{
		Debug.Log("CallNativeFunc<" + default(ReturnType) + ">:" + strMethod + ",parmas:" + objParams.ToString());
		ReturnType retVal;
		{
			retVal = UnityMainActivity.Call<ReturnType>(strMethod, objParams);
		}
		return retVal;
	}
	
	public	ClientMgr	m_client = null;
	
	public ClientMgr GetClientMgr()
	{

		if(m_client == null)
		{
			GameObject go = GameObject.Find(CLIENTMGR_NAME);
			// Init runs only on a freshly instantiated ClientMgr; one already in the scene is used
			// as it is.
			if(null == go)
			{
				GameObject pref = (GameObject)Resources.Load("Common/pref/prefClientMgr");
				go = (GameObject)MonoBehaviour.Instantiate(pref);
				go.name = CLIENTMGR_NAME;
				go.transform.position  = new Vector3(0,0,-100000f);
				
				m_client = go.GetComponent<ClientMgr>();
				m_client.Init ();
			}
			else
			{
				m_client = go.GetComponent<ClientMgr>();
			}
			
		}
		
		return m_client;
	}

	void Init()
	{	
		m_xmlParser		= new XmlParser();

		m_vipCondition.Clear();
		// Creates two VIP condition entries, indexed 0 and 1.
		for(int i = 0; i < 2; ++i)
		{
			PremiumConditionInfo condition = new PremiumConditionInfo();
			condition.m_index = i;
			
			m_vipCondition.Add (condition);
		}
		
	}
	
	public int GetGameScore()
	{
		// Sums the list entries only; the separate m_gameScore field is not included.
		int totalScore = 0;
		
		for(int i = 0; i < m_gameScoreAry.Count; ++i)
		{
			totalScore += m_gameScoreAry[i];
		}
		
		return totalScore;
	}
	
	//--------------------------------------------
	public void InitGameData()
	{
		// Resets both the single score and the list of scores.
		m_gameScore = 0;
		m_gameScoreAry.Clear();
	}
	
	public int GetMaxBlockCount()
	{
		// m_gameMode is used directly as an array index, so it must lie within LEVEL_BLOCK_COUNT's
		// bounds.
		return GameDefine.LEVEL_BLOCK_COUNT[m_gameInfo.m_gameMode];
	}

	public void CreateTop()
	{
		GameObject prefTop = GameObject.Find(TOP_NAME);
		// An existing UI_TOP object makes this a no-op, so repeated calls never duplicate it; the
		// prefab is loaded once and kept in m_prefTop.
		if(prefTop != null)
		{
			return;
		}
					
		if(m_prefTop == null)
		{
			m_prefTop = (GameObject)Resources.Load("Common/pref/UI/prefTop");
		}
		prefTop = (GameObject)MonoBehaviour.Instantiate(m_prefTop);
		prefTop.name = TOP_NAME;
	
	}
	
	public void CreateFooter()
	{
		// Same find-or-create rule as CreateTop, keyed on FOOTER_NAME.
		GameObject prefFooter = GameObject.Find(FOOTER_NAME);
		if(prefFooter != null)
		{
			return;
		}
		
		if(m_prefFooter == null)
		{
			m_prefFooter = (GameObject)Resources.Load("Common/pref/UI/prefFooter");
		}					

		prefFooter = (GameObject)MonoBehaviour.Instantiate(m_prefFooter);
		prefFooter.name = FOOTER_NAME;
	
	}

	public void Show_And_HideFooter(bool Show)
	{
		// Does nothing when no footer object is found.
		GameObject prefFooter = GameObject.Find(FOOTER_NAME);
		if(prefFooter != null)
		{
			prefFooter.SetActive(Show);
		}
	}
}
