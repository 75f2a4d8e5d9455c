using System.IO;
using System.Xml;
using System;
using System.Globalization;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Tools 
{
    private const string						POPUP_LOADING = "POPUP_LOADING";
    static private HeartBeat HEART_BEATER;
    static private GameObject					m_prefPopupLoading = null;

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Tools
    //
	private static string BGM_NAME = "BGM Manager";
	private static string COMMON_SOUND_NAME = "Common Sound Manager";
	private static string GAME_SOUND_NAME = "Game Sound Manager";
    
    /// 2d 스프라이트를 GUI상에 영역 을 계산해 준다.
    public static Rect GetSpriteGUIRect( SpriteRoot sprite)
    {
        Rect rt = new Rect();
        Camera cam = Camera.mainCamera;
        Vector3 vertex_bl = cam.WorldToScreenPoint(sprite.TopLeft);
        Vector3 vertex_tr = cam.WorldToScreenPoint(sprite.BottomRight);
        Vector3 vertex_ct = cam.WorldToScreenPoint(sprite.transform.position);
        float width = vertex_tr.x - vertex_bl.x;
        float height = vertex_bl.y - vertex_tr.y;
        rt.Set(vertex_ct.x - width * 0.5f, (Screen.height - (vertex_ct.y + height * 0.5f)), width, height);
        return rt;
    }

    public static void AddParam(WWWForm form, string paramName, int param)
    {
        AddParam(form, paramName, param.ToString());
    }

    public static void AddParam(WWWForm form, string paramName, short param)
    {
        AddParam(form, paramName, param.ToString());
    }

    public static void AddParam(WWWForm form, string paramName, long param)
    {
        AddParam(form, paramName, param.ToString());
    }

    public static void AddParam(WWWForm form, string paramName, string param)
    {
        // UTF-8
        form.AddField(paramName, WWW.EscapeURL(param), Encoding.UTF8);
    }    

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //  GCMEvent Listner  
    //
    /// <summary>
    /// GCMEvent Listner  찾는다. 
    /// </summary>
    public static GoogleCloudMessagingEventListener GetGCMEventListener()
    {
        GameObject listener = GameObject.Find("GCMEventListener");
        
        if( listener == null )
        {
            GameObject prefGCMEventListener = (GameObject)Resources.Load("Common/pref/prefGCMEventListner");	
            
            listener = (GameObject)GameObject.Instantiate( prefGCMEventListener );
            listener.name = "GCMEventListener";
        }

        return listener.GetComponent<GoogleCloudMessagingEventListener>();
    }

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	UIManager  
    //
    /// <summary>
    /// 실행중인 UI Manger 찾는다. 
    /// </summary>
    public static UIManager DisableInput()
    {
        UIManager mgr = GameObject.Find("UIManager").GetComponent<UIManager>();
        
        mgr.gameObject.SetActive(false);
        
        return mgr;
    }
    
    /// <summary>
    /// 
    /// </summary>
    public static void EnableInput(UIManager mgr)
    {
        if (mgr == null) return;
        
        mgr.gameObject.SetActive(true);
    }
	
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Sms Receive
    //
    /// <summary>
    /// 실행중인 신청한 sms 받아서. 
    /// </summary>
    public static void StartSmsReceive(BB_SMSReciver.delOnMessage del)
    {
        GameObject objSmsReceiver = GameObject.Find("BB_SMSReciver");

        if (objSmsReceiver == null)
        {
            GameObject prefSmsReceiver = (GameObject)Resources.Load("Common/pref/prefBB_SMSReciver");

            objSmsReceiver = (GameObject)GameObject.Instantiate(prefSmsReceiver);
            objSmsReceiver.name = "BB_SMSReciver";
        }

        BB_SMSReciver instanceSms = objSmsReceiver.GetComponent<BB_SMSReciver>();

        instanceSms.StartService(del);
    }

    public static void EndSmsReceive()
    {
        GameObject objSmsReceiver = GameObject.Find("BB_SMSReciver");

        if (objSmsReceiver == null)
        {
            return;
        }

        BB_SMSReciver instanceSms = objSmsReceiver.GetComponent<BB_SMSReciver>();
        instanceSms.EndService();
    }

    /// <summary>
    /// 
    /// </summary>
    public static string GetSMSCertNo(string strMsg)
    {
        int nIndexBegin = strMsg.IndexOf("[");
        if( nIndexBegin < 0 )
        {
            return string.Empty;
        }

        int nIndexEnd = strMsg.IndexOf("]", nIndexBegin);
        if( nIndexEnd < 0 )
        {
            return string.Empty;
        }

        int nLength = nIndexEnd - nIndexBegin - 1;

        return strMsg.Substring(nIndexBegin + 1 , nLength );        
    }

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Folder
    //
    public static FileStream SafeOpenFile( string strFile )
    {
		strFile = strFile.Replace("\\","/");
		
		CheckDirectory( strFile );

        if( File.Exists( strFile ) )
        {
            File.Delete( strFile );
        }

        FileStream fileStream = new FileStream( strFile , FileMode.Create );

        return fileStream;
    }

    public static void CheckDirectory( string strFile )
    {
		int slashLoc = strFile.LastIndexOf("/");
		int slashLoc1 = strFile.LastIndexOf("\\");
		
		int nIndexLastSlash = slashLoc1;
		
		if(slashLoc > slashLoc1)
			nIndexLastSlash = slashLoc;
		
		string strDir = strFile.Substring( 0 , nIndexLastSlash );

        if (!File.Exists(strDir))
        {
            System.IO.Directory.CreateDirectory(strDir);        
        }                
    }    

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	UI
    //
    ///<summary>
    ///
    ///</summary>
    public static void SetText(SpriteText ctrl, string text)
    {
        if (text == null)
        {
            ctrl.Text = string.Empty;
        }
        else
        {
            ctrl.Text = text;
        }
    }

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    // HeartBeat
    //
    ///<summary>
    ///
    ///</summary>
    public static HeartBeat GetHeartBeater()
    {
        if ( HEART_BEATER == null )
        {
            GameObject prefHeartBeat = (GameObject)Resources.Load("Common/pref/prefHeartBeat");
            GameObject instance = (GameObject)GameObject.Instantiate(prefHeartBeat);

            instance.name = HeartBeat.GO_NAME;
            HEART_BEATER = instance.GetComponent<HeartBeat>();
        }

        return HEART_BEATER;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	BGM
    //
	/// <summary>
	/// 
	/// </summary>
	public static BGMMgr GetBGM()
	{
        GameObject objGameBGM = GameObject.Find(BGM_NAME);

        if (objGameBGM == null)
        {
            GameObject prefGameBGM = (GameObject)Resources.Load("Sound/pref/prefBGM");

            objGameBGM = (GameObject)GameObject.Instantiate(prefGameBGM);
            objGameBGM.name = BGM_NAME;
        }

        BGMMgr instanceBGM = objGameBGM.GetComponent<BGMMgr>();
        instanceBGM.Init();

        return instanceBGM;
	}

	public static void PlayBGM(int mode)
	{
		BGMMgr bgm = GetBGM();
		bgm.PlayBGM(mode);
	}

	public static void StopBGM()
	{
		BGMMgr bgm = GetBGM();
		bgm.StopBGM();
	}

	public static void SetBGM()
	{
		BGMMgr bgm = GetBGM();
		bgm.SetBGM();
	}
	
	//////////////////////////////////////////////////////////////////////////////////////////////
	//
	//	Game Sound
	//
	/// <summary>
	/// 
	/// </summary>
	public static void PrepareGameSound()
	{
		GetGameSoundMgr();
	}
	
	/// <summary>
	/// 
	/// </summary>
	public static void PrepareCommonSound()
	{
		GetCommonSoundMgr();
	}
	
	public static GameSoundMgr GetGameSoundMgr()
	{
        GameObject objGameSoundMgr = GameObject.Find(GAME_SOUND_NAME);
        if (objGameSoundMgr == null)
        {
            GameObject prefGameSoundMgr = (GameObject)Resources.Load("Sound/pref/prefGameSound");

            objGameSoundMgr = (GameObject)GameObject.Instantiate(prefGameSoundMgr);
            objGameSoundMgr.name = GAME_SOUND_NAME;
        }

        GameSoundMgr instanceSound = objGameSoundMgr.GetComponent<GameSoundMgr>();

        instanceSound.Init();

        return instanceSound;
	}
	
	public static void PlayGameSound(GameSoundMgr.SOUND sound)
	{
		GameSoundMgr soundMgr = GetGameSoundMgr();
		soundMgr.Play(sound);
	}
	
	public static CommonSoundMgr GetCommonSoundMgr()
	{
        GameObject objSoundMgr = GameObject.Find(COMMON_SOUND_NAME);
        if (objSoundMgr == null)
        {
            GameObject prefSoundMgr = (GameObject)Resources.Load("Sound/pref/prefCommonSound");

            objSoundMgr = (GameObject)GameObject.Instantiate(prefSoundMgr);
            objSoundMgr.name = COMMON_SOUND_NAME;
        }

        CommonSoundMgr instanceSound = objSoundMgr.GetComponent<CommonSoundMgr>();
        instanceSound.Init();

        return instanceSound;
	}

	public static void PlayCommonSound(CommonSoundMgr.SOUND sound)
	{
		CommonSoundMgr soundMgr = GetCommonSoundMgr();
		soundMgr.Play(sound);
	}
	
	//////////////////////////////////////////////////////////////////////////////////////////////
	//
	//	UDID
	//
	/// <summary>
	/// 
	/// </summary>
	public static string GetUDID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	//
	//	GameEnd
	//
	/// <summary>
	/// 
	/// </summary>
	public static void QuitApplication()
	{
		Application.Quit();
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	//
	//	UI
	//
	/// <summary>
	/// 
	/// </summary>
	public static void SetText(SpriteText ctrl, string strText, int maxLine)
	{
		bool bCutString = false;
		ctrl.Text = strText;
		
		while( ctrl.GetDisplayLineCount() > maxLine )
		{
			bCutString = true;
			strText = strText.Substring(0,strText.Length-1);
			ctrl.Text = strText;
		}
		
		if( bCutString == true )
		{
			strText = strText.Substring(0,strText.Length-2) + "...";
			ctrl.Text = strText;
		}
	}

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	GOOGLE INAPP ListNer
    //
    public static GoogleIABEventListener GetIAListener()
    {
        GameObject objPrefListner = GameObject.Find("GoogleIAEventListner");

        if (objPrefListner == null)
        {
            GameObject prefOb = (GameObject)Resources.Load("Common/pref/prefGoogleIAEventListner");

            objPrefListner = (GameObject)GameObject.Instantiate(prefOb);

            objPrefListner.name = "GoogleIAEventListner";
        }

        GoogleIABEventListener listnerScript = objPrefListner.GetComponent<GoogleIABEventListener>();

        return listnerScript;
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Item
    //
	/// <summary>
	/// 
	/// </summary>
	public static void ShowItemAddAni(Transform trans, float xDelta, float yDelta, float zDelta)
	{
		GameObject prefItemAddAni = (GameObject)Resources.Load("Common/pref/prefItemAddAni");
		GameObject obj = (GameObject)GameObject.Instantiate(prefItemAddAni);
		
		PackedSprite imgItem = obj.GetComponent<PackedSprite>();
		
		obj.transform.parent = trans ;
		obj.transform.localPosition = new Vector3(xDelta,yDelta,zDelta);
		imgItem.PlayAnim(0);
	}

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	UI Login Popup
    //
	/// <summary>
	/// 
	/// </summary>
	public static UILogin ShowPopupLogin(IntroMgr introMgr, Transform transParent, float zDelta)
	{
		GameObject prefPopupLogin = (GameObject)Resources.Load("Intro/pref/Popup/prefPopupLogin");		
		GameObject obj = (GameObject)GameObject.Instantiate(prefPopupLogin);
		UILogin popupLogin = obj.GetComponent<UILogin>();
		
		popupLogin.ShowPopup( introMgr , transParent , zDelta );
		
		return popupLogin;
	}
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    // 
    //	Terms pop
    //
    /// <summary>
    /// 
    /// </summary>
    public static void ShowTerms(IntroMgr introMgr ,int state, Transform parentTrans, float zDelta)
    {
        GameObject prefob = (GameObject)Resources.Load("Common/pref/prefTerm");
        GameObject objTmp = (GameObject)GameObject.Instantiate(prefob);
        UITerm popupTerm = objTmp.GetComponent<UITerm>();
		
	    popupTerm.ShowPopup( introMgr, state, parentTrans, zDelta );
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    // 
    //	Join pop
    //
    /// <summary>
    /// 
    /// </summary>
    public static UIJoin ShowPopupJoin(IntroMgr introMgr, int step, Transform transParent, float zDelta, UserInfo user)
    {
        GameObject prefPopupJoin = (GameObject)Resources.Load("Intro/pref/Popup/prefPopupJoin");
        GameObject obj = (GameObject)GameObject.Instantiate(prefPopupJoin);
        UIJoin popupJoin = obj.GetComponent<UIJoin>();

		popupJoin.ShowPopup( introMgr, step ,transParent, zDelta , user);
		
		return popupJoin;
    }
     
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	PopSelectGender
    //
	/// <summary>
	/// 
	/// </summary>
	public static void ShowPopupSelectGender(Transform transParent, float zDelta)
	{
		GameObject prefPopupSelectGender = (GameObject)Resources.Load("Intro/pref/Popup/prefPopupSelectGender");		
		GameObject obj = (GameObject)GameObject.Instantiate(prefPopupSelectGender);
		PopupSelectGender popupSelect = obj.GetComponent<PopupSelectGender>();
		
		popupSelect.ShowPopup( transParent , zDelta );
	}
     
    //////////////////////////////////////////////////////////////////////////////////////////////
    // 
    //	UIAccount
    //
    /// <summary>
    /// 
    /// </summary>
    public static UIAccount ShowPopupAccount(Transform transParent, float zDelta)
    {
		GameObject prefPopupTemp = (GameObject)Resources.Load("Common/pref/prefUIAccount");		
		GameObject obj = (GameObject)GameObject.Instantiate(prefPopupTemp);
		UIAccount popupChangeAccount = obj.GetComponent<UIAccount>();
		
		popupChangeAccount.ShowPopup(transParent , zDelta );
		
		return popupChangeAccount;
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    // 
    //	PopupWaitPhoto
    //
    /// <summary>
    /// 
    /// </summary>
    public static PopupWaitPhoto ShowPopupWaitPhoto(Transform transParent, float y, float zPos)
    {           
        GameObject prefob = (GameObject)Resources.Load("Common/pref/Popup/prefPopupWaitPhoto");
        GameObject objTmp = (GameObject)GameObject.Instantiate(prefob);        
        PopupWaitPhoto popupWaitPhoto = objTmp.GetComponent<PopupWaitPhoto>();
        
        popupWaitPhoto.ShowPopup(transParent, y, zPos );
        
		return popupWaitPhoto;
    }

    /// <summary>
	/// 
	/// </summary>
	public static PopupWithdraw ShowPopupWithdraw(Transform transParent, float zPos)
	{
		GameObject prefPopupWithdraw = (GameObject)Resources.Load("Profile/pref/popup/prefPopupWithdraw");		
		GameObject objWithdraw = (GameObject)GameObject.Instantiate(prefPopupWithdraw);
		PopupWithdraw popupWithdraw = objWithdraw.GetComponent<PopupWithdraw>();
		
		popupWithdraw.ShowPopup(transParent , zPos );

		return popupWithdraw;
	}
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    // 
    //	Candy
    //
    /// <summary>
    /// 
    /// </summary>
    public static PopupGiveCandy ShowPopupGiveCandy(UserInfo targetUser , Transform transParent, float zDelta ,PopupGiveCandy.delOnPopupClose delClose )
    {
        GameObject prefTemp = (GameObject)Resources.Load("Common/pref/PopupCandy/prefPopupGiveCandy");
        GameObject objTmp = (GameObject)GameObject.Instantiate(prefTemp);
        PopupGiveCandy popupScript = objTmp.GetComponent<PopupGiveCandy>();

        popupScript.ShowPopup(targetUser, transParent, zDelta, delClose);
        
		return popupScript;
    }

	public static PopupCandyShop ShowPopupCandyShop(Transform transParent, float zPos)
	{
		GameObject prefTemp = (GameObject)Resources.Load("Common/pref/PopupCandy/prefPopupCandyShop");
		GameObject objTmp = (GameObject)GameObject.Instantiate(prefTemp);
		PopupCandyShop popupScript = objTmp.GetComponent<PopupCandyShop>();
		
		popupScript.ShowPopup(transParent, zPos);
		
		return popupScript;
	} 

    ////////////////////////////////////
	/// <summary>
	/// 
	/// </summary>
	public static GameObject ShowPopupLoading(Transform transParent, float zPos)
	{	
		ClosePopupLoading();
		
        if( m_prefPopupLoading == null )
        {
            m_prefPopupLoading = (GameObject)Resources.Load("Common/pref/prefLoading");
        }
		GameObject obj = (GameObject)GameObject.Instantiate(m_prefPopupLoading);
		
		obj.name = POPUP_LOADING;
		obj.transform.position = new Vector3( 0.0f , 0.0f , transParent.position.z + zPos );
		PopupLoading popup = obj.GetComponent<PopupLoading>();
		popup.Open();
		
		return obj;
	}
    
    ////////////////////////////////////
	/// <summary>
	/// 
	/// </summary>
	public static void ClosePopupLoading()
	{	
        GameObject objLoading = GameObject.Find(POPUP_LOADING);

        if (objLoading == null)
        {
            return;
        }

		PopupLoading popup = objLoading.GetComponent<PopupLoading>();
		popup.Close();
	}
    
	/// <summary>
	/// 
	/// </summary>
	public static UIProfile ShowPopupProfile(Transform transParent, float zDelta)
	{
		GameObject prefPopupTemp = (GameObject)Resources.Load("Profile/pref/prefUIProfile");		
		GameObject obj = (GameObject)GameObject.Instantiate(prefPopupTemp);
		UIProfile popupProfile = obj.GetComponent<UIProfile>();
		
        popupProfile.SetProfileMode(transParent , zDelta );
		
		return popupProfile;
	}
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Chat pop
    //
    public static ChatUI ShowPopupChat(ChatRoom room, UIChatRoomList roomList, Transform transParent, float zDelta)
    {
		GameObject prefChat = (GameObject)Resources.Load("Chat/pref/prefChatUI");
		GameObject obj = (GameObject)GameObject.Instantiate(prefChat);
		ChatUI chatUI = obj.GetComponent<ChatUI>();

        chatUI.ShowChatUI(room, roomList, transParent, zDelta);

		return chatUI;
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	PopupADSmsInvite
    //
    public static void ShowPopupADSmsInvite(Transform transParent, float zPos)
    {
		GameObject pref = (GameObject)Resources.Load("Common/pref/UI/prefPopupADSmsInvite");		
		GameObject obj = (GameObject)GameObject.Instantiate(pref);
		PopupADSmsInvite popup = obj.GetComponent<PopupADSmsInvite>();
		
		popup.ShowPopup(transParent , zPos);
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	PopupSmsInvitationStatus
    //
    public static PopupSMSInvitationStatus ShowPopupSmsInvitationStatus(Transform transParent, float zPos , bool bShowSmsPopup)
    {
		GameObject pref = (GameObject)Resources.Load("Common/pref/UI/prefPopupSMSInvitationStatus");		
		GameObject obj = (GameObject)GameObject.Instantiate(pref);
		PopupSMSInvitationStatus popup = obj.GetComponent<PopupSMSInvitationStatus>();
		
		popup.ShowPopup(transParent , zPos, bShowSmsPopup);
		
		return popup;
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	PopupFaceBookInvitationStatus
    //
    public static PopupFaceBookInvitationStatus ShowPopupFaceBookInvitationStatus(Transform transParent, float zPos , bool bShowSmsPopup)
    {
        GameObject pref = (GameObject)Resources.Load("Common/pref/UI/prefPopupFaceBookInvitationStatus");
        GameObject obj = (GameObject)GameObject.Instantiate(pref);
        PopupFaceBookInvitationStatus popup = obj.GetComponent<PopupFaceBookInvitationStatus>();

        popup.ShowPopup_Invitation(transParent, zPos, bShowSmsPopup);

        return popup;
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	PopupSMSInvitation
    //
    public static PopupSMSInvitation ShowPopupSmsInvitation(Transform transParent, float zPos)
    {
		GameObject pref = (GameObject)Resources.Load("Common/pref/UI/prefPopupSMSInvitation");		
		GameObject obj = (GameObject)GameObject.Instantiate(pref);
		PopupSMSInvitation popup = obj.GetComponent<PopupSMSInvitation>();
		
		popup.ShowPopup(transParent , zPos);
		
		return popup;
    }
     
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	PopupConfirmDesc
    //
    public static void ShowPopupConfirmDesc(Transform transParent, float zPos)
    {
		GameObject pref = (GameObject)Resources.Load("Profile/pref/prefPopupConfirmDesc");		
		GameObject obj = (GameObject)GameObject.Instantiate(pref);
		PopupConfirmDesc popup = obj.GetComponent<PopupConfirmDesc>();
		
		popup.ShowPopup(transParent , zPos);
    }     

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Invite popu
    //
    public static bool ShowSuperInvite(Transform transParent, float zPos, LobbyMgr.delPopupClose del )
    {
		GameObject pref = (GameObject)Resources.Load("Common/pref/Popup/prefPopupSuperInviteFriend");		
		GameObject obj = (GameObject)GameObject.Instantiate(pref);
		PopupSuperInviteFriend popup = obj.GetComponent<PopupSuperInviteFriend>();
        return popup.ShowPopup(transParent, zPos, del);		
    }    

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    // Tutorial Group
    //
    /// <summary>
    /// 
    /// </summary>
    public static TutorialMgr ShowTutorial()
    {
		GameObject pref = (GameObject)Resources.Load("Common/pref/prefTutorial");		
		GameObject obj = (GameObject)GameObject.Instantiate(pref);
		TutorialMgr tutorial = obj.GetComponent<TutorialMgr>();			
		
		return tutorial;
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	PopupEventDetail
    //
    /// <summary>
    /// 
    /// </summary>
    public static PopupEventDetail ShowEventDetailPopup(EventInfo info , Transform trans, float zPos)
    {
		GameObject pref = (GameObject)Resources.Load("Event/pref/prefPopupEventDetail");		
		GameObject obj = (GameObject)GameObject.Instantiate(pref);
		obj.name = "EventDetailPopup";
		
		PopupEventDetail script = obj.GetComponent<PopupEventDetail>();
		script.ShowPopup( info , trans, zPos);
		
		return script;
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	ShopPopup
    //
    public static void PreloadShopPopup()
    {
        GameObject objPopup = GameObject.Find("PopupShop");
        if (objPopup == null)
        {
            GameObject pref = (GameObject)Resources.Load("Common/pref/Shop/prefPopupShop");
            objPopup = (GameObject)GameObject.Instantiate(pref);
            objPopup.name = "PopupShop";
        }
		
        PopupShop popupShop = objPopup.GetComponent<PopupShop>();			
        popupShop.Hide();
    }
    
    public static void EscapeShopPopup()
    {
        GameObject objPopup = GameObject.Find("PopupShop");

        if (objPopup == null)
        {
            GameObject pref = (GameObject)Resources.Load("Common/pref/Shop/prefPopupShop");
            objPopup = (GameObject)GameObject.Instantiate(pref);
            objPopup.name = "PopupShop";
        }

        PopupShop popupShop = objPopup.GetComponent<PopupShop>();
        popupShop.OnEscape();
    }

    public static PopupShop ShowShopPopup(int shopType , Transform trans, float zPos, PopupShop.delReturn del = null)
    {
        GameObject objPopup = GameObject.Find("PopupShop");

        if (objPopup == null)
        {
            GameObject pref = (GameObject)Resources.Load("Common/pref/Shop/prefPopupShop");
            objPopup = (GameObject)GameObject.Instantiate(pref);
            objPopup.name = "PopupShop";
        }

        PopupShop popupShop = objPopup.GetComponent<PopupShop>();
        popupShop.ShowPopup(shopType, trans , zPos, del );
		
		return popupShop;
    }

    public static PopupPhoto ShowPhotoPopup( UIProfile parent , Transform trans, float zPos , string[] strURL , bool bMine , bool bRepresent , string strKey)
    {
        GameObject prefob = (GameObject)Resources.Load("Common/pref/Popup/prefPopupPhoto");
        GameObject obj = (GameObject)GameObject.Instantiate(prefob);
        PopupPhoto popup = obj.GetComponent<PopupPhoto>();
		popup.name = "PopupPhoto";
        popup.Show( parent , trans, zPos , strURL , bMine , bRepresent , strKey );
        return popup;
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	UI Common Popup
    //
    public static UICommonPopup ShowCommonPopup()
    {
		GameObject prefPopupCommon = (GameObject)Resources.Load("Common/pref/prefUICommonPopup");		
		GameObject obj = (GameObject)GameObject.Instantiate(prefPopupCommon);
		UICommonPopup popupCommon = obj.GetComponent<UICommonPopup>();
		
		return popupCommon;
    }
    
    public static UICommonPopupSmall ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE type, string strText, UICommonPopupSmall.OnReply del , Transform transParent, float zPos)
    {
		GameObject prefPopup = (GameObject)Resources.Load("Common/pref/prefUIPopupCommomSmall");        
		GameObject obj = (GameObject)GameObject.Instantiate(prefPopup);
		UICommonPopupSmall popupScript = obj.GetComponent<UICommonPopupSmall>();
		popupScript.ShowPopup( type, strText, del, transParent, zPos );
		
		return popupScript;
    }
    
    public static UICommonPopupSmall ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE type, int text, UICommonPopupSmall.OnReply del , Transform transParent, float zPos)
    {
		GameObject prefPopup = (GameObject)Resources.Load("Common/pref/prefUIPopupCommomSmall");        
		GameObject obj = (GameObject)GameObject.Instantiate(prefPopup);
		UICommonPopupSmall popupScript = obj.GetComponent<UICommonPopupSmall>();
		popupScript.ShowPopup( type, text, del, transParent, zPos );
		
		return popupScript;
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Account Manager More
    //
    public static UIAccountMgr ShowMoreAccount()
    {
        GameObject pref = (GameObject)Resources.Load("More/pref/prefMoreAccount");
        GameObject obj = (GameObject)GameObject.Instantiate(pref);
        UIAccountMgr script = obj.GetComponent<UIAccountMgr>();

        script.Show(true);

        return script;
    }
    
    public static void ShowSystemAlert(string strTitle, string strMsg, string strBtnOK)
    {
#if !USE_STORE_UPDATE
        EtceteraAndroid.showAlert(strTitle, strMsg, strBtnOK);
#endif
    }
    
    public static UIScrollSelector ShowSelector()
    {
        GameObject pref = (GameObject)Resources.Load("Common/pref/prefUIScrollSelector");
        GameObject obj = (GameObject)GameObject.Instantiate(pref);
        obj.name = "Selector";
        UIScrollSelector script = obj.GetComponent<UIScrollSelector>();

        return script;
    }
    
    public static EtceteraAndroidEventListener GetEtcEventListner()
    {
        string strName = "EtcEventListner";
        GameObject objPrefListner = GameObject.Find(strName);

        if (objPrefListner == null)
        {
            GameObject prefOb = (GameObject)Resources.Load("Common/pref/prefEtcEventListner");

            objPrefListner = (GameObject)GameObject.Instantiate(prefOb);

            objPrefListner.name = strName;
        }

        EtceteraAndroidEventListener listnerScript = objPrefListner.GetComponent<EtceteraAndroidEventListener>();

        return listnerScript;	
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	WWW packet
    //
    public static string GetPacket(WWW www)
    {
        string strResult = "";

        strResult = www.text.Trim();

        return strResult;
    }
    
    public static void Logout()
    {
        HeartBeat heartBeat = GetHeartBeater();
        heartBeat.PauseBeat();

        Setting setting = Setting.instance;
        setting.Clear();
        setting.Save();

        BannerHidden dailyBanner = new BannerHidden();
        dailyBanner.Clear();
        dailyBanner.Save();

		GlobalMgr.instance.m_bannerInfo.Clear();

		ClientMgr clientMgr = GlobalMgr.instance.GetClientMgr() ;    		
		clientMgr.DoLogout();
	}

	/// <summary>
	/// 
	/// </summary>
	public static Vector3 GetUICenterPos(float z)
	{
		return new Vector3(0 , 0 , z);
	}
	
	/// <summary>
	/// 
	/// </summary>
	public static Vector3 GetUIRightPos(float z)
	{
		return new Vector3( 6.4f , 0 , z);
	}
	
	/// <summary>
	/// 
	/// </summary>
	public static Vector3 GetUILeftPos(float z)
	{
		return new Vector3( -6.4f , 0 , z);
	}

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	ErrorMsg
    //
	/// <summary>
	/// 
	/// </summary>
	public static string GetErrorMsg(int error)
	{
		return GetErrorMsg(error.ToString());
	}
	
	//
	// String table url의 값을 읽어서 메시지 정보를 셋팅한다. 
	//
	public static string GetErrorMsg(string strError)
	{
        ErrorMsg errorMgr = ErrorMsg.instance;
        string strDesc = errorMgr.GetMsg(strError);

		return strDesc;
	}

	//
	// String table url의 값을 읽어서 메시지 정보를 셋팅한다. 
	//
	public static string GetCodeDesc(CodeTable.CODE_TYPE type, int code)
	{
        return GlobalMgr.instance.m_codeTable.GetDesc(type , code );
	}
    
	public static void DrawSpriteNum(int num , int maxCipher , PackedSprite [] img ,bool bDrawZero)
	{
        bool bDraw = bDrawZero;

        for (int i = maxCipher - 1; i >= 0; i--)
        {
            int nValue = (int)GetCipherNum(num, i);

            if (nValue != 0)
            {
                bDraw = true;
            }

            img[i].Hide(!bDraw);
            img[i].PlayAnim(0, nValue);
        }

        // 0을 찍어야 될경우 - 0이 1자리가 넘어가면 의미 없음  
        if (bDraw == false)
        {
            img[0].Hide(false);
            img[0].PlayAnim(0, 0);
        }
	}    

    public static string FormatPhoneNumber(string val)
    {
        if (val == null || val.Length <= 8)
        {
            return val;
        }

        val = val.Replace("-", string.Empty);

        int totalLength = val.Length;
        int lengthOfMidle = totalLength - 7;

        string strFormat = val.Substring(0, 3) + "-" + val.Substring(3, lengthOfMidle) + "-" + val.Substring(3 + lengthOfMidle, 4);

        return strFormat;
    }
    public static string FormatNumber(int val)
    {
        CultureInfo cultureInfoUS = new CultureInfo("en-us");
        return val.ToString("N0", cultureInfoUS);
    }
    public static string GetDetailDateFormat(DateTime dateTime)
    {
        GlobalMgr global = GlobalMgr.instance;
        string strDate = dateTime.Year + "/ " + dateTime.Month + "/ " + dateTime.Day + " ";

        switch (dateTime.DayOfWeek)
        {
            case DayOfWeek.Monday:
                strDate += global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 100);
                break;
            case DayOfWeek.Tuesday:
                strDate += global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 101);
                break;
            case DayOfWeek.Wednesday:
                strDate += global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 102);
                break;
            case DayOfWeek.Thursday:
                strDate += global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 103);
                break;
            case DayOfWeek.Friday:
                strDate += global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 104);
                break;
            case DayOfWeek.Saturday:
                strDate += global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 105);
                break;
            case DayOfWeek.Sunday:
                strDate += global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 106);
                break;
        }

        return strDate;
    }

    //
    // 시간 스트링 
    //
    public static string GetTimeString(DateTime dateTime)
    {
        string strTime = string.Empty;

        GlobalMgr global = GlobalMgr.instance;

        if (dateTime.Hour < 12)
        {
            strTime = global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 10);
        }
        else
        {
            strTime = global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 11);
        }

        if (dateTime.Hour == 0 || dateTime.Hour == 12)
        {
            strTime += "12:" + dateTime.Minute.ToString("00");
        }
        else
        {
            strTime += (dateTime.Hour % 12).ToString() + ":" + dateTime.Minute.ToString("00");
        }

        return strTime;
    }

    //
    // 나이 
    //
    public static int GetAge(DateTime birthDay)
    {
        DateTime now = System.DateTime.Now;
        int age = 0;

        if (birthDay.Month < now.Month)
        {
            age = now.Year - birthDay.Year;
        }
        else if (birthDay.Month == now.Month)
        {
            if (birthDay.Day <= now.Day)
            {
                age = now.Year - birthDay.Year;
            }
            else
            {
                age = now.Year - birthDay.Year - 1;
            }
        }
        else
        {
            age = now.Year - birthDay.Year - 1;
        }

        return age;
    }

    //
    // 남은 시간을 구한다. 
    //
    public static string GetRemainTime(TimeSpan gap)
    {
        GlobalMgr global = GlobalMgr.instance;
        CodeTable tb = global.m_codeTable;

        System.Text.StringBuilder strTime = new StringBuilder();

        int day = (int)gap.TotalDays;
        int hour = (int)(gap.TotalHours % 24);
        int minute = (int)(gap.TotalMinutes % 60);
        int secend = (int)(gap.TotalSeconds % 60);

        if (gap.TotalDays > 1)
        {
            strTime.Append(day).Append(tb.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 20)).Append(" ");

            if (hour > 0)
            {
                strTime.Append(hour).Append(tb.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 21)).Append(" ");
            }

            if (minute > 0)
            {
                strTime.Append(minute).Append(tb.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 22)).Append(" ");
            }

            strTime.Append(tb.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 24));
        }
        else
        {
            if (hour > 0)
            {
                strTime.Append(hour).Append(tb.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 21)).Append(" ");
            }

            if (minute > 0)
            {
                strTime.Append(minute).Append(tb.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 22)).Append(" ");
            }

            strTime.Append(secend).Append(tb.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 23)).Append(" ");
            strTime.Append(tb.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 24));
        }

        return strTime.ToString();
    }

    /// <summary>
    /// 파일 이름을 얻어온다.
    /// </summary>
    public static string GetFileName( string strFullPath )
    {
        string strFile = strFullPath.Replace("/" , "\\");        
        int nIndex = strFile.LastIndexOf("\\");

        if (nIndex <= 0)
        {
            return strFile;
        }

        string strName = strFile.Substring(nIndex + 1);

        return strName;
    }

    /// <summary>
    /// 날짜를 리턴한다.
    /// </summary>
    public static string GetDateFormat( DateTime dateTime )
    {                        
        string strResult = string.Format( "{0:0000}/{1:00}/{2:00}" , dateTime.Year , dateTime.Month , dateTime.Day );

        return strResult;
    }

    /// <summary>
    /// 날짜를 리턴한다.
    /// </summary>
    public static string GetDateFormat(string strYYYYMMDD)
    {
        string strResult = strYYYYMMDD.Substring(0, 4) + "-" + strYYYYMMDD.Substring(4, 2) + "-" + strYYYYMMDD.Substring(6, 2);

        return strResult;
    }
    
    /// <summary>
    /// 풀 날짜 타임을 가져온다. 
    /// </summary>	
    public static string GetFullDateTimeFormat(DateTime dateTime)
    {
        string str = GetDateFormat( dateTime ) + " " + GetTimeString( dateTime );

        return str;
    }

    /// <summary>
    /// 날짜나 시간을 가져온다. 
    /// </summary>	
    public static string GetDateTimeFormat(DateTime dateTime)
    {
        DateTime dateTimeNow = DateTime.Now;

        if (dateTime.Year == dateTimeNow.Year && dateTime.Month == dateTimeNow.Month && dateTime.Day == dateTimeNow.Day)
        {
            return GetTimeString(dateTime);
        }

        return GetDateFormat(dateTime);
    }

    /// <summary>
    /// 자릿수의 숫자를 가져온다.
    /// </summary>
    public static int GetCipherNum(int val, int cipher)
    {
        if (cipher < 0)
        {
            return 0;
        }

        int num = (int)(val / Math.Pow(10, cipher));
        int tmp = (int)(val / Math.Pow(10, cipher + 1)) * 10;

        return num - tmp;
    }

    /// <summary>
    /// 몇자리 숫자인지 구해온다.
    /// </summary>
    public static int GetMaxCipher( int val)
    {
        int maxCipher = 0 ;

        for( int i = 10 ; i >= 0 ; i -- )
        {
            int nNum = GetCipherNum(val , i);
         
            if( nNum != 0 )
            {
                maxCipher = i ; 
                break ;
            }
        }
        
        return maxCipher;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Value
    //
    /// <summary>
	/// 
	/// </summary>
	public static int GetIntVal(string strVal, int defaultValue = 0)
	{
		int intResult = 0 ;
		float floatResult = 0 ;

        if (int.TryParse(strVal, out intResult))
        {
            return intResult;
        }
        else
        {
            if (float.TryParse(strVal, out floatResult))
            {
                return System.Convert.ToInt32(floatResult);
            }
        }

        return defaultValue;
	}

    /// <summary>
    /// 스트링을 int 16으로 바꾼다.
    /// </summary>
    public static Int16 GetIntVal16(string strVal)
    {
        Int16 result = 0;

        if (Int16.TryParse(strVal, out result))
        {
            return result;
        }

        return 0;
    }

    public static float GetFloatVal(string strVal)
    {
        float result = 0;

        if (float.TryParse(strVal, out result))
        {
            return result;
        }

        return 0;
    }	

	/// <summary>
	/// 
	/// </summary>
	public static Int64 GetInt64Val(string strVal)
	{		
		Int64 intResult = 0 ;
		float floatResult = 0 ;
        if (Int64.TryParse(strVal, out intResult))
        {
            return intResult;
        }
        else
        {
            if (float.TryParse(strVal, out floatResult))
            {
                return System.Convert.ToInt64(floatResult);
            }
        }
		
		return 0 ;
	}
	 
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Attribute value
    //			
	/// <summary>
	/// 
	/// </summary>
	public static int GetIntVal(XmlAttribute attribute, int defaultValue = 0)
	{
		if( attribute == null )
		{
			return defaultValue ;
		}

        return GetIntVal(attribute.InnerText.Trim(), defaultValue );
	}
	
	/// <summary>
	/// 
	/// </summary>
	public static Int64 GetInt64Val(XmlAttribute attribute)
	{
		if( attribute == null )
		{
			return 0 ;
		}
        
		return GetInt64Val(attribute.InnerText.Trim());
	}
	
	/// <summary>
	/// 
	/// </summary>
	public static float GetFloatVal(XmlAttribute attribute)
	{
        if (attribute == null)
        {
            return 0;
        }

		return GetFloatVal(attribute.InnerText.Trim());
	}
	
	/// <summary>
	/// 
	/// </summary>
	public static string GetStringVal(XmlAttribute attribute)
	{
		if( attribute == null )
		{
			return string.Empty;
		}
        
		return attribute.InnerText.ToString().Trim(); 
	}
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Node value
    //	
    /// <summary>
    /// 
    /// </summary>
    public static int GetIntVal(XmlNode node, int defaultValue = 0)
    {
        if (node == null)
        {
            return defaultValue;
        }
        return GetIntVal(node.InnerText.Trim(), defaultValue);
    }

    /// <summary>
    /// 
    /// </summary>
    public static Int16 GetIntVal16(XmlNode node)
    {
        if (node == null)
        {
            return 0;
        }
        return GetIntVal16(node.InnerText.Trim());
    }
	
	/// <summary>
	/// 
	/// </summary>
	public static Int64 GetInt64Val(XmlNode node)
	{
		if( node == null )
		{
			return 0 ;
		}
        
		return GetInt64Val(node.InnerText.Trim());			
	}
	
	/// <summary>
	/// 
	/// </summary>
	public static float GetFloatVal(XmlNode node)
	{
        if (node == null)
        {
            return 0;
        }

		return GetFloatVal( node.InnerText.Trim());
	}
	
	/// <summary>
	/// 
	/// </summary>
	public static string GetStringVal(XmlNode node)
	{
		if( node == null )
		{
			return string.Empty;
		}
        
		return node.InnerText.ToString().Trim(); 
	}
	
    //////////////////////////////////////////////////////////////////////////////////////////////
	//
	//	폴더 
	//
	/// <summary>
	/// 
	/// </summary>
	public static string GetDefaultLocalPath()
	{
        return Application.persistentDataPath;
	}
	
	
	// Android 
	// 폴더에 숨김파일 
	/// <summary>
	/// 
	/// </summary>
	public static void HideMediaFile()
	{
		string localDir = GetDefaultLocalPath();
		
		localDir += "/" + ".nomedia";

        if (File.Exists(localDir))
        {
            return;
        }

		CheckDirectory(localDir);		
		
		FileStream stream = SafeOpenFile(localDir);
		stream.Flush();
		stream.Close();
	}
    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Resize 텍스쳐 
    //
    /// <summary>
    /// 
    /// </summary>
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);

        Color[] rpixels = result.GetPixels(0);

        float incX = (1.0f / (float)targetWidth);
        float incY = (1.0f / (float)targetHeight);

        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor((float)px / targetWidth));
        }

        result.SetPixels(rpixels, 0);
        result.Apply();

        return result;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	암호 
    //	
    /// <summary>
    /// 
    /// </summary>
    public static string SHA256(string _str)
    {
        byte[] SHA256Data = Encoding.ASCII.GetBytes(_str);
        SHA256Managed Sha256 = new SHA256Managed();

        string result = string.Empty;
        byte[] Hash = Sha256.ComputeHash(SHA256Data);
        foreach (byte bit in Hash)
        {
            result += string.Format("{0:x2}",bit);
        }

        return result;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	Local File
    //	
    /// <summary>
    /// 
    /// </summary>
    public static string GetLocalPath(string subPath)
    {
        string fileName = "file:///" + GetDefaultLocalPath() + subPath;
        fileName = fileName.Replace("\\", "/");

        return fileName;
    }

	public static string GetMacAddress()
	{
		string result = string.Empty;
		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.hh.unityplugin.UnityPlugin"))
		{
			result = jc.CallStatic<string>("GetMac");
		}
		
		Debug.Log ("================" + result);
		return result;
	}
	
	public static void ClearMemory()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	    
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	진동 
    //	
    public static void Vibrate()
    {
        if( Setting.instance.m_vibrate == 0 )
        {
            return;
        }

        Handheld.Vibrate();
    }

    public static void AdbrixSession(bool bConnect)
    {
        if (bConnect)
        {
            AdpopcornPluginAOS.GetInstance().AdbrixStartSession();     
        }
        else
        {
            AdpopcornPluginAOS.GetInstance().AdbrixEndSession();                                
        }        
    }
	public static UITextField MakeInputField(SpriteText txt , UIButton btn , bool bPassword)
	{
		GameObject prefIField = (GameObject)Resources.Load("Common/pref/prefInputField");		
		GameObject obj = (GameObject)GameObject.Instantiate(prefIField);
		obj.transform.parent = btn.transform;
		obj.transform.localPosition = new Vector3(0 , 0 , -0.1f);
		
		UITextField script = obj.GetComponent<UITextField>();		
		script.password = bPassword;		
		
		script.SetSize( btn.width , btn.height );		
		script.spriteText = txt;
		
		return script;
	}
	
    //////////////////////////////////////////////////////////////////////////////////////////////
    //
    //	TEMP
    //
	public static void DrawText(string text, int width, int height , int size)
	{
	}

}
