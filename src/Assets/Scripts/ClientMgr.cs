/*
 * Wraps each HTTP call to the game's web service in one MonoBehaviour, and a single pattern
 * repeats through the class. A Do... method fetches the downloader from GlobalMgr and gets a page
 * URL from ServerInfo. It registers the caller's delReturn under a new sequence number with
 * AddDel, fills a WWWForm and hands URL, form, result handler and number to Download. When the
 * reply arrives, the matching On... handler gets the delegate back with GetDel and turns the body
 * into a string with Tools.GetPacket. It passes that string to the XmlParser from Init and reports
 * success or failure to the delegate, with zero from the parser meaning success in nearly every
 * handler. Shared state is the sequence counter, the pending-delegate table and the GlobalMgr
 * singleton, whose user, character, list and chat data feed most forms.
 */
using UnityEngine;
using System;
using System.Text;

public class ClientMgr : MonoBehaviour 
{
	/// <summary>
	/// Enum with a single member whose value is pinned to 0.
	/// </summary>
	public enum FriendUpdateType { UPDATE_TYPE_UNBLOCK = 0 }
	/// <summary>
	/// Cached GlobalMgr singleton; GetGlobalMgr fills it lazily, so code should read it through
	/// that method rather than directly.
	/// </summary>
	private GlobalMgr 		m_global;
	/// <summary>
	/// Downloader that sends every request. Each Do method reloads it from GlobalMgr before use, so
	/// it always holds the manager's current downloader rather than one captured once.
	/// </summary>
	private DownLoader 		m_downLoader;
	/// <summary>
	/// Reply parser, set only in Init. Every result handler dereferences it, so Init must run
	/// before any reply comes back.
	/// </summary>
	private XmlParser 		m_parser;
	/// <summary>
	/// Last sequence number handed out by AddDel. It only ever grows and is never reset, so each
	/// request made during the object's lifetime gets its own key.
	/// </summary>
	private int 			m_delSeq;
	/// <summary>
	/// Pending result delegates keyed by sequence number; AddDel stores into it and GetDel reads
	/// back out of it.
	/// </summary>
	private DelegateQueue 	m_del = new DelegateQueue();
	
	/// <summary>
	/// Result callback given to every request. The string holds an error code, a message from the
	/// parser, an empty string, or, for cash orders, an "orderNo,totalMoney" pair, depending on the
	/// handler.
	/// </summary>
	public delegate void delReturn( bool bSuccess, string strError );

	//////////////////////////////////////////////////////////////////////////
	// return 데리게이트 관련
	//////////////////////////////////////////////////////////////////////////

	// 데리게이트 추가
	int AddDel( delReturn del )
	{
		// Pre-increment, so the first key handed out is 1 and the value returned is always the one
		// just stored.
		m_delSeq++;
		// A null delegate is stored like any other; handlers that check for null then simply
		// notify nobody.
		m_del.Add(m_delSeq, del);
		// The caller passes this number to Download so the result handler can find the delegate
		// again.
		return m_delSeq;
	}
	
	// 데리게이트 얻어오기
	delReturn GetDel( int delSeq )
	{
		// Logs the sequence number on every lookup, whatever the outcome of the request.
		Debug.Log("RETURN ERROR :" + delSeq);
		// Each result handler calls this once with the number it was given; the return may be null
		// when the request was registered with AddDel(null).
		return m_del.Pop(delSeq);
	}
	
	// 초기화
	public void Init()
	{
		// 이 오브젝트는 파괴되지 않는다.
		DontDestroyOnLoad(gameObject);

		//
		m_global 			= GlobalMgr.instance;
		// Handlers rely on this parser, so this assignment is what makes reply handling possible;
		// it goes through GetGlobalMgr, which would also fill m_global if it were still empty.
		m_parser			= GetGlobalMgr().GetXmlParser();
	}

	public GlobalMgr GetGlobalMgr()
	{
		// Lazy fill lets methods work even when called before Init has set m_global.
		if ( m_global == null )	{m_global = GlobalMgr.instance;}
		// Returns the cached reference, so a later change of GlobalMgr.instance is not seen once
		// m_global is set.
		return m_global;
	}

	//////////////////////////////////////////////////////////////////////////
	// 서버정보 URL 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoGetServerInfo( delReturn del )
	{
		// Refreshing the downloader on each call keeps it in step with whatever GlobalMgr
		// currently holds.
		m_downLoader = GetGlobalMgr().GetDownloader();

		// The server-info page is requested before login, so the form carries no user number or
		// auth code.
		string	pageUrl			= ServerInfo.GetServerInfoPage();
		// The delegate is registered before Download is called so the key already exists when the
		// handler looks it up.
		int 	delSeq			= AddDel(del);

		WWWForm www = new WWWForm();
		// The only field is the service_sort tag "A", which almost every form in this class also
		// sends.
		Tools.AddParam( www, "service_sort",		"A"				);
		
		// Download calls OnServerInfoResult with a success flag, the WWW object and this same
		// delSeq.
		m_downLoader.Download( pageUrl, OnServerInfoResult, www, delSeq);
	}

	public void OnServerInfoResult( bool bSuccss, WWW www, int delSeq)
	{
		// Starts at 0, so a transport failure reports "0" together with false. A parser result of
		// 3 would instead report false with "3"; callers must read the bool, not the code, to tell
		// success.
		int				error			= 0;
		// Looked up first so the delegate is available on every path below.
		delReturn		del				= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// The parser decides success: only a return of 0 counts as success; any other value
			// becomes the reported error code.
			error = m_parser.OnServerInfoResult(receiveString);
			
			if ( error == 0 )
			{
				// The null check makes AddDel(null) requests safe to complete here.
				if( del != null )
					del( true, error.ToString() );
				// Returning early keeps the success path from falling through to the failure call
				// below.
				return;
			}
		}

		// Reached on transport failure or any non-zero parser result.
		if( del != null )
			del( false, error.ToString() );
	}

	//////////////////////////////////////////////////////////////////////////
	// 문자 초대 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoSmsInvite( ContactInfo info, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		// This form reads the logged-in user and character from GlobalMgr, so it assumes m_myInfo
		// and m_myCharInfo are already filled.
		string	pageUrl			= ServerInfo.GetSmsInvitationPage();
		int 	delSeq			= AddDel(del);

		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_no", 			GetGlobalMgr().m_myInfo.m_no					);
		Tools.AddParam( www, "character_no", 		GetGlobalMgr().m_myCharInfo.m_characterNo		);
		// The recipient is the phone number taken from the contact.
		Tools.AddParam( www, "receive_user_hp",		info.m_strPhoneNo								);
		// sms_kind is sent as the integer 1 for this invitation.
		Tools.AddParam( www, "sms_kind",			1												);
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode				);
		Tools.AddParam( www, "service_sort",		"A"												);
		
		m_downLoader.Download( pageUrl, OnSmsInviteResult, www, delSeq);
	}

	public void OnSmsInviteResult( bool bSuccss, WWW www, int delSeq)
	{
		// Defaults to the UNKNOWN result code as text, so a transport failure reports that code
		// rather than an empty string.
		string			error			= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		delReturn		del				= GetDel(delSeq);
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnSimpleResult overwrites error through its out parameter whenever the reply is
			// parsed, so on parser failure the server's code replaces the UNKNOWN default.
			if ( m_parser.OnSimpleResult(receiveString, out error) == 0 )
			{
				if ( del != null )
					del( true, error );
				return;
			}
		}

		if ( del != null )
			del( false, error );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 튜토리얼 완료 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoSetTutorialNoShow()
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl			= ServerInfo.GetSetTutorialInfoPage();
		// Registered with a null delegate: nobody is told the outcome, and the handler's null
		// checks let it finish silently.
		int 	delSeq			= AddDel(null);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, 	"auth_code", 		GetGlobalMgr().m_myInfo.m_authCode				);
		Tools.AddParam( www, 	"user_no",			GetGlobalMgr().m_myInfo.m_no					);
		Tools.AddParam( www, 	"character_no", 	GetGlobalMgr().m_myCharInfo.m_characterNo		);
		// The tutorial flag is always sent as "N"; this method takes no argument to change it.
		Tools.AddParam( www, 	"tutorial_tag",		"N"												);
		Tools.AddParam( www, 	"service_sort",		"A"												);
		
		m_downLoader.Download( pageUrl, OnSetTutorialResult, www, delSeq);
	}
	
	public void OnSetTutorialResult( bool bSuccss, WWW www, int delSeq)
	{
		string			error			= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		// Returns null here because DoSetTutorialNoShow registered no delegate.
		delReturn		del				= GetDel(delSeq);
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnSimpleResult(receiveString, out error) == 0 )
			{
				if ( del != null )
					del( true, error );
				return;
			}
		}

		if ( del != null )
			del( false, error );
	}

	//////////////////////////////////////////////////////////////////////////
	// 회원가입 요청 1
	//////////////////////////////////////////////////////////////////////////
	
	public void DoJoin1( UserInfo user, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		// Setting supplies the device identifier sent as user_udid.
		Setting setting = Setting.instance;

		string	pageUrl			= ServerInfo.GetJoin1Page();
		int 	delSeq			= AddDel(del);
		
		WWWForm www = new WWWForm();
		// Both join steps send an empty auth_code.
		Tools.AddParam( www, "auth_code", 			string.Empty			);		
		Tools.AddParam( www, "user_id", 			user.m_ID				);
		Tools.AddParam( www, "user_password", 		user.m_Pwd				);
		Tools.AddParam( www, "user_udid", 			setting.m_deviceID		);
		Tools.AddParam( www, "service_sort",		"A"						);
		
		m_downLoader.Download( pageUrl, OnJoin1Result, www, delSeq);

		// These logs run after Download has only been queued, so they describe what was sent, not
		// the reply.
		Debug.Log("ID :"+user.m_ID);
		Debug.Log("DEVICE :"+setting.m_deviceID);
		Debug.Log("SERVICE :A");
	}
	
	public void OnJoin1Result( bool bSuccss, WWW www, int delSeq)
	{
		string			error			= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		delReturn 		del				= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Unlike most parser calls, OnJoinResult returns a bool; true alone counts as success,
			// and error carries whatever code or text the parser wrote.
			if ( m_parser.OnJoinResult(receiveString, out error) == true )
			{
				if ( del != null )
				{
					del( true, error );
					// Logged only when a delegate exists, so requests without one leave no trace
					// here.
					Debug.Log("join1true :"+error);
				}
				return;
			}
		}

		if ( del != null )
		{
			del( false, error );			
			Debug.Log("join1false :"+error);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 회원가입 요청 2
	//////////////////////////////////////////////////////////////////////////
	
	public void DoJoin2( UserInfo user, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		// Second registration step, sending the profile details for the user number held in the
		// passed UserInfo.
		string	pageUrl			= ServerInfo.GetJoin2Page();
		int 	delSeq			= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code", 			string.Empty					);
		Tools.AddParam( www, "user_name", 			user.m_name					);
		// Gender and birthday go through UserInfo's code helpers instead of raw fields, so the
		// server gets its own encodings.
		Tools.AddParam( www, "user_gender", 		user.GetGenderCode()			);
		Tools.AddParam( www, "user_birthdate", 		user.GetBirthdayCode()			);
		// Address fields and user number are turned into strings here before being added.
		Tools.AddParam( www, "user_addr_1", 		user.m_addr1.ToString()			);
		Tools.AddParam( www, "user_addr_2", 		user.m_addr2.ToString()			);
		Tools.AddParam( www, "user_no", 			user.m_no.ToString()			);
		Tools.AddParam( www, "service_sort",		"A"								);

		m_downLoader.Download( pageUrl, OnJoin2Result, www, delSeq);

		Debug.Log("user_name :" + user.m_name);
		Debug.Log("user_gender :" + user.GetGenderCode());
		Debug.Log("user_birthdate :" + user.GetBirthdayCode());
		Debug.Log("user_addr_1 :" + user.m_addr1.ToString());
		Debug.Log("user_addr_2 :" + user.m_addr2.ToString());
		Debug.Log("user_no :" + user.m_no.ToString());
		Debug.Log("service_sort :" + user.m_no.ToString());
	}
	
	public void OnJoin2Result( bool bSuccss, WWW www, int delSeq)
	{
		string 			error			= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		delReturn 		del				= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Shares OnJoinResult with step one, so both steps follow the same bool-based success
			// rule.
			if ( m_parser.OnJoinResult(receiveString, out error) == true )
			{
				if ( del != null )
				{
					del( true, error );
					Debug.Log("join2true :"+error);
				}
				return;
			}
		}

		if ( del != null )
		{
			del( false, error );
			Debug.Log("join2false :"+error);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 회원가입  sms 인증요청 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoRequestSms( UserInfo user, string strPhoneNumber, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		// Asks the server to send an SMS verification code to the given phone number for this
		// user.
		string	pageUrl			= ServerInfo.GetRequestSMSPage();
		int 	delSeq			= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, 	"auth_code", 		string.Empty					);
		Tools.AddParam( www, 	"user_no", 			user.m_no.ToString()		);
		// The phone number comes from the caller, not from the UserInfo passed in.
		Tools.AddParam( www, 	"user_hp", 			strPhoneNumber				);
		Tools.AddParam( www, 	"service_sort",		"A"							);
		
		m_downLoader.Download( pageUrl, OnRequestSmsResult, www, delSeq);
	}
	
	public void OnRequestSmsResult( bool bSuccss, WWW www, int delSeq)
	{
		string		error			= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		delReturn del				= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnSimpleResult(receiveString, out error) == 0 )
			{
				if ( del != null )
					del( true, error );
				return;
			}
		}

		if ( del != null )
			del( false, error );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 회원가입  sms 인증확인 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoSmsCertificate( UserInfo user, string strPhoneNumber, string strCertificateNo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		// Verification reuses the join-3 page, sending phone number and the code the user typed.
		string	pageUrl			= ServerInfo.GetJoin3Page();
		int 	delSeq			= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, 	"auth_code",			string.Empty					);
		Tools.AddParam( www, 	"user_no", 				user.m_no.ToString()		);
		Tools.AddParam( www, 	"user_hp", 				strPhoneNumber				);
		// The code typed by the user is sent as given, with no check on the client.
		Tools.AddParam( www, 	"user_hp_certify_no", 	strCertificateNo			);
		Tools.AddParam( www, 	"service_sort",			"A"							);

		m_downLoader.Download( pageUrl, OnSmsCertificateResult, www, delSeq);
	}
	
	public void OnSmsCertificateResult( bool bSuccss, WWW www, int delSeq)
	{
		string		error			= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		delReturn del				= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Both SMS steps use OnSimpleResult; 0 alone is success, and error then carries the
			// parser's text to the caller.
			if ( m_parser.OnSimpleResult(receiveString, out error) == 0 )
			{
				if ( del != null )
					del( true, error );
				return;
			}
		}

		if ( del != null )
			del( false, error );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 최근 로그인 캐릭터 정보
	//////////////////////////////////////////////////////////////////////////
	
	public void DoRefreshCharInfo( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		// Reloads the current character's data for the logged-in user, identified by user number,
		// character number and auth code.
		string	pageUrl			= ServerInfo.GetCharInfoPage();
		int 	delSeq			= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo	);
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode			);
		Tools.AddParam( www, "service_sort",	"A"											);

		m_downLoader.Download( pageUrl, OnRefreshCharInfoResult, www, delSeq);
	}
	
	public void OnRefreshCharInfoResult( bool bSuccss, WWW www, int delSeq)
	{
		// Starts at 0, so a transport failure reports false with "0", just as in
		// OnServerInfoResult.
		int				error			= 0;
		delReturn del				= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// The parser gets the raw reply text; the handler only reads back the int result code
			// it returns.
			error = m_parser.OnCharInfoResult(receiveString);
			
			if ( error == 0 )
			{
				if ( del != null )
					del( true, error.ToString() );
				return;
			}
		}

		if ( del != null )
			del( false, error.ToString() );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 로그인 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoLogin( string user_id, string user_password, string strGCMRegID, delReturn del )
	{		
		// 만약 GCM 아이디가 존재하지 않는다면 "NODATA" 부여
		if( strGCMRegID == string.Empty || strGCMRegID.Length <= 0 )
		{
			strGCMRegID = "NODATA";	
		}
	
		m_downLoader = GetGlobalMgr().GetDownloader();

		string	pageUrl		= ServerInfo.GetLoginPage();

		Setting setting 	= Setting.instance;

		// Registered after the form inputs are read from Setting, but before Download, as in every
		// other request.
		int 	delSeq		= AddDel(del);
	
		WWWForm www = new WWWForm();
		// Login sends a fixed auth_code literal, not a code stored on UserInfo.
		Tools.AddParam( www, "auth_code",		"1111"	  		);
		Tools.AddParam( www, "user_id", 		user_id			);
		Tools.AddParam( www, "user_password", 	user_password	);
		// The phone number comes from Setting, not from the arguments.
		Tools.AddParam( www, "phone",			setting.m_PhoneNum	);
		// Carries either the caller's registration id or the "NODATA" placeholder set above.
		Tools.AddParam( www, "registration_id", strGCMRegID		);
		Tools.AddParam( www, "service_sort",	"A"				);

		m_downLoader.Download( pageUrl, OnLoginResult, www, delSeq);
		
		// These log lines run right after the request is queued.
		Debug.Log("Loin_auth_code :1111");
		Debug.Log("user_id :"+user_id);
		Debug.Log("registration_id :"+strGCMRegID);
		Debug.Log("service_sort :A");
		Debug.Log("PHONE_NUM :"+setting.m_PhoneNum);
	}
	
	public void OnLoginResult( bool bSuccss, WWW www, int delSeq )
	{
		int				error			= 0;
		delReturn		del				= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// A return of 0 from OnLoginResult is the only success; any other value is passed on
			// as text.
			error = m_parser.OnLoginResult(receiveString);
			
			if ( error == 0 )
			{
				if ( del != null )
				{
					del( true, error.ToString() );
					// Log only; the delegate has already been told of success at this point.
					Debug.Log("lointrue :"+error);
				}
				return;
			}
		}

		if ( del != null )
		{
			// Reports "0" on transport failure because error was never assigned.
			del( false, error.ToString() );	
			Debug.Log("loinfalse :"+error);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 로그아웃 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoLogout( )
	{
		// Reads GlobalMgr.instance directly for the form values while the downloader still comes
		// through GetGlobalMgr.
		GlobalMgr		global		= GlobalMgr.instance;
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetLogoutPage();
		// Logout is fire-and-forget: no delegate is registered, so the handler below completes
		// silently.
		int 	delSeq		= AddDel(null);
		
		WWWForm www = new WWWForm();
		// The form needs the auth code, user number and character number currently held, so call
		// this before clearing any local session data.
		Tools.AddParam( www, "auth_code",		global.m_myInfo.m_authCode			);
		Tools.AddParam( www, "user_no", 		global.m_myInfo.m_no				);
		Tools.AddParam( www, "character_no", 	global.m_myCharInfo.m_characterNo	);
		Tools.AddParam( www, "service_sort",	"A"									);

		m_downLoader.Download( pageUrl, OnLogoutResult, www, delSeq);
	}
	
	public void OnLogoutResult( bool bSuccss, WWW www, int delSeq )
	{
		// Holds the parser's int result, but what gets reported is the strError text, not this
		// number.
		int				error			= 0;
		string 			strError		= string.Empty;
		delReturn		del				= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// strError is filled by the parser; on transport failure it stays empty.
			error = m_parser.OnSimpleResult(receiveString, out strError);
			
			if ( error == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 아이템 마스터 정보 요청
	//////////////////////////////////////////////////////////////////////////
	public void DoGetItemMasterInfo(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		// Item master data is asked for with only the auth code and service tag, not the user
		// number.
		string pageUrl	= ServerInfo.GetItemMasterInfoPage();
		int delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam(www, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam(www, "service_sort",	"A");
		
		// Logs the page URL and the service tag, not the reply.
		Debug.Log(pageUrl);
		Debug.Log("A");
		
		m_downLoader.Download(pageUrl, OnGetItemMasterInfoResult, www, delSeq);
	}

	public void OnGetItemMasterInfoResult(bool bSuccss, WWW www, int delSeq)
	{
		// Receives the parser's text, but both outcomes below report string.Empty, so callers
		// learn only the bool.
		string			error			= string.Empty;
		delReturn		del				= GetDel(delSeq);
		if(bSuccss == true)
		{
			string receiveString = Tools.GetPacket(www);
			// A return of 0 means the parser accepted the item master reply.
			if(m_parser.OnGetItemMasterInfoResult(receiveString, out error) == 0)
			{
				if(del != null)
					del(true, string.Empty);
				return;
			}
		}

		if(del != null) 
			del(false, string.Empty);
	}
	
	//////////////////////////////////////////////////////////////////////////
	// ID 찾기 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoSearchID( UserInfo user, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		// Account lookup by name and phone number; the form carries a fixed auth_code literal
		// because no user is logged in.
		string	pageUrl		= ServerInfo.GetGetSearchMemberIDPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_name",		user.m_name			);
		Tools.AddParam( www, "user_hp", 		user.m_phoneNo		);
		Tools.AddParam( www, "auth_code",		"1111"				);
		Tools.AddParam( www, "service_sort",	"A"					);
		
		// ID and password lookups share OnSearchResult, so both report through the same parser
		// call.
		m_downLoader.Download( pageUrl, OnSearchResult, www, delSeq);
	}

	//////////////////////////////////////////////////////////////////////////
	// 비밀번호 찾기 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoSearchPWD( UserInfo user, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetGetSearchMemberPasswordPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		// The password search keys on the login ID instead of the name used by the ID search.
		Tools.AddParam( www, "user_id",			user.m_ID			);
		Tools.AddParam( www, "user_hp", 		user.m_phoneNo		);
		Tools.AddParam( www, "auth_code",		"1111"				);
		Tools.AddParam( www, "service_sort",	"A"					);
		
		m_downLoader.Download( pageUrl, OnSearchResult, www, delSeq);
	}

	//////////////////////////////////////////////////////////////////////////
	// ID 찾기  비밀번호 찾기 요청 결과
	//////////////////////////////////////////////////////////////////////////
	
	public void OnSearchResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// strError is whatever OnSearchResult writes; on success it is passed to the caller
			// too.
			if ( m_parser.OnSearchResult(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 비밀번호 변경 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoChangePwd( UserInfo user, string strPwdOld, string strPwdNew, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		// Old and new passwords are both sent; the auth code comes from the UserInfo passed in,
		// not from GlobalMgr.
		string	pageUrl		= ServerInfo.GetChangePwdPage();
		int 	delSeq		= AddDel(del);

		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_no",				user.m_no			);
		// Field order is irrelevant to the server; only the field names matter in a form post.
		Tools.AddParam( www, "now_user_password",	strPwdOld			);
		Tools.AddParam( www, "new_user_password",	strPwdNew			);
		Tools.AddParam( www, "auth_code",			user.m_authCode		);
		Tools.AddParam( www, "service_sort",		"A"					);
		
		m_downLoader.Download( pageUrl, OnChangePwdResult, www, delSeq);
	}
	
	public void OnChangePwdResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnChangePwdResult returns 0 on success, and its text is passed to the caller either
			// way.
			if ( m_parser.OnChangePwdResult(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}

	//////////////////////////////////////////////////////////////////////////
	// 파일 업로드 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoUploadPhoto( string strID, byte[] photo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		// Photo upload posts to its own URL with different field names from the rest of this
		// class.
		string	pageUrl		= ServerInfo.GetPhotoUploadURL();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		// Only the user ID and the image bytes are sent: there is no auth code or service_sort in
		// this form.
		Tools.AddParam( www, "cUserID",		strID			);
		// The raw bytes go in as a binary form field named cPhotoFile, which makes this a
		// multipart post.
		www.AddBinaryData( "cPhotoFile", photo );
		
		Debug.Log("UploadPhoto : " + pageUrl);
		
		m_downLoader.Download( pageUrl, OnUploadPhotoResult, www, delSeq);
	}
	
	public void OnUploadPhotoResult( bool bSuccss, WWW www, int delSeq)
	{
		// Text and error are logged before the success flag is checked, so they show up in both
		// outcomes.
		Debug.Log(www.text);
		Debug.Log(www.error);
	
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);

		if ( bSuccss == true )
		{
			Debug.Log("Photo Upload Success");
			
			string receiveString = Tools.GetPacket(www);
			// The int result is kept because the failure branch below reports it instead of
			// strError.
			int nResult = m_parser.OnUploadPhotoResult(receiveString, out strError);
			
			if ( nResult == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
			else
			{
				if ( del != null )
					del( false, nResult.ToString() );
				return;
			}
		}
		else
		{
			// Logged only; control falls through to the failure call below.
			Debug.Log("Photo Upload Failed");
		}
		
		// Reached only on transport failure; strError is still empty here.
		if ( del != null )
			del( false, strError );
	}
    
	//////////////////////////////////////////////////////////////////////////
	// 프로필 보기 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoGetProfile( long myUserNo, long profileUserNo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
	
		// Both user numbers arrive as longs and are sent as decimal strings.
		int delSeq		= AddDel(del);
		
		string pageUrl	= ServerInfo.GetGetProfilePage();
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);
		// myUserNo is the viewer and profileUserNo the profile being read.
		Tools.AddParam( www, "user_no", 			myUserNo.ToString()					);
		Tools.AddParam( www, "profile_user_no",		profileUserNo.ToString()			);
		Tools.AddParam( www, "service_sort",		"A"									);
		
		m_downLoader.Download( pageUrl, OnGetProfileResult, www, delSeq);
	}
	
	public void OnGetProfileResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnGetProfileResult returns 0 on success; its text goes to the caller in both
			// outcomes.
			if ( m_parser.OnGetProfileResult(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}

	//자기소개 업데이트
	public void DoUpdateProfileETC( Profile profile, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetUpdateProfileETCPage();
		// Logs the introduction text about to be sent.
		Debug.Log(profile.m_etc);
		WWWForm www = new WWWForm();
		// The user number comes from the Profile object passed in, not from the logged-in user.
		Tools.AddParam( www, "user_no",			profile.m_no							);
		Tools.AddParam( www, "user_introduce",	profile.m_etc							);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);

		// The reply is handled by OnGetProfileResult, so it is parsed as a profile reply.
		m_downLoader.Download( pageUrl, OnGetProfileResult, www, delSeq);
	}

	// 평점주기
	public void DoProfileGiveGrade( Profile profile, int grade, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetGiveGradePage();
		
		WWWForm www = new WWWForm();
		// The rater is the logged-in user; the rated user comes from the Profile passed in.
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "rating_user_no",	profile.m_no							);
		// The grade is sent as given, with no range check on the client.
		Tools.AddParam( www, "rating_point",	grade									);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);

		m_downLoader.Download( pageUrl, OnGiveGradeResult, www, delSeq);
	}

	public void OnGiveGradeResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// This parser call also takes the character data from the reply, and 0 alone means
			// success.
			if ( m_parser.OnSimpleResultWithCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}	

	
	//프로필 평점 목록 요청
	public void DoProfileGradeUserList( delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetGradeListPage();
		
		WWWForm www = new WWWForm();
		// Lists the users who gave grades to the logged-in user.
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);

		m_downLoader.Download( pageUrl, OnGradeUserListResult, www, delSeq);
	}

	public void OnGradeUserListResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnGradeUserListResult returns 0 on success; its text is passed along either way.
			if ( m_parser.OnGradeUserListResult(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}	

	//나의 프로필 업데이트
	public void DoUpdateProfile( Profile profile, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
	
		string 		pageUrl	= ServerInfo.GetUpdateProfilePage();

		WWWForm www = new WWWForm();
		// Every value below comes from the Profile passed in, apart from the auth code.
		Tools.AddParam( www, "user_no",			profile.m_no					);
		Tools.AddParam( www, "user_addr_1",		profile.m_addr1					);
		Tools.AddParam( www, "user_addr_2",		profile.m_addr2					);
		// m_basicCode is indexed [category, slot]. Rows 0 to 4 send only slot 0, rows 5 to 7 send
		// slots 0 and 1, so the array needs at least 8 rows and 2 columns or this throws
		// IndexOutOfRangeException.
		Tools.AddParam( www, "user_blood",		profile.m_basicCode[0,0]		);
		Tools.AddParam( www, "user_religion",	profile.m_basicCode[1,0]		);
		Tools.AddParam( www, "user_job",		profile.m_basicCode[2,0]		);
		Tools.AddParam( www, "user_school",		profile.m_basicCode[3,0]		);
		Tools.AddParam( www, "user_height",		profile.m_basicCode[4,0]		);
		Tools.AddParam( www, "user_favorite_1",	profile.m_basicCode[5,0]		);
		// Second slot of the favorite row; the ideal and proud rows below follow the same two-slot
		// pattern.
		Tools.AddParam( www, "user_favorite_2",	profile.m_basicCode[5,1]		);
		Tools.AddParam( www, "user_ideal_1",	profile.m_basicCode[6,0]		);
		Tools.AddParam( www, "user_ideal_2",	profile.m_basicCode[6,1]		);
		Tools.AddParam( www, "user_proud_1",	profile.m_basicCode[7,0]		);
		Tools.AddParam( www, "user_proud_2",	profile.m_basicCode[7,1]		);

		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam( www, "service_sort",	"A"								);
		
		m_downLoader.Download( pageUrl, OnUpdateProfileResult, www, delSeq);
	}
	
	public void OnUpdateProfileResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnUpdateProfileResult returns 0 on success, and its text is passed along either way.
			if ( m_parser.OnUpdateProfileResult(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	//나의 키워드 프로필 업데이트
	public void DoUpdateKeywordProfile( int questionIndex, KeywordInfo keyword, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);

		string pageUrl	= ServerInfo.GetUpdateKeywordProfilePage();
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code", 			GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam( www, "user_no", 			GetGlobalMgr().m_myInfo.m_no				);
		// questionIndex is sent as given as question_no.
		Tools.AddParam( www, "question_no",			questionIndex								);
		// Exactly four answers are sent, so keyword.m_answer needs at least four entries; a
		// shorter array throws before the request is made.
		Tools.AddParam( www, "question_answer_1", 	keyword.m_answer[0]							);
		Tools.AddParam( www, "question_answer_2", 	keyword.m_answer[1]							);
		Tools.AddParam( www, "question_answer_3", 	keyword.m_answer[2]							);
		Tools.AddParam( www, "question_answer_4", 	keyword.m_answer[3]							);

		Tools.AddParam( www, "service_sort",		"A"											);
		m_downLoader.Download( pageUrl, OnUpdateKeywordProfileResult, www, delSeq);
	}
	
	public void OnUpdateKeywordProfileResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Keyword updates go through the same OnUpdateProfileResult parser call as the basic
			// profile update.
			if ( m_parser.OnUpdateProfileResult(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}

	//파일 업로드 정보 요청
	public void DoSendtoUploadPhotoInfo( string strFile, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);

		// Sends only the photo file name for the logged-in user; the image bytes themselves are
		// posted by DoUploadPhoto.
		string pageUrl	= ServerInfo.GetSendtoUploadPhotoInfoPage();
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code", 			GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam( www, "user_no", 			GetGlobalMgr().m_myInfo.m_no				);
		Tools.AddParam( www, "photo_file_name",		strFile										);
		Tools.AddParam( www, "service_sort",		"A"											);
		m_downLoader.Download( pageUrl, OnSendtoUploadPhotoInfoResult, www, delSeq);
	}
	
	public void OnSendtoUploadPhotoInfoResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// The raw reply is logged before parsing.
			Debug.Log(receiveString);
			if ( m_parser.OnSimpleResult(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	
	// 파일 정보 갱신
	public void DoUpdatePhotoStatus( string strFile, int status, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
	
		string pageUrl	= ServerInfo.GetMemberProfilePhotoUpdatePage();
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code", 			GetGlobalMgr().m_myInfo.m_authCode			);
		Tools.AddParam( www, "user_no", 			GetGlobalMgr().m_myInfo.m_no				);
		Tools.AddParam( www, "photo_file_name",		strFile										);
		// status is sent as given as photo_status, with no check on the client.
		Tools.AddParam( www, "photo_status",		status										);
		Tools.AddParam( www, "service_sort",		"A"											);
		
		m_downLoader.Download( pageUrl, OnUpdatePhotoStatusResult, www, delSeq);
	}
	
	public void OnUpdatePhotoStatusResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// A plain OnSimpleResult check; 0 alone is success.
			if ( m_parser.OnSimpleResult(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}

	//////////////////////////////////////////////////////////////////////////
	// 친구 목록 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void GetFriendList( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		// Friends, sent invites, received invites and blocked users all come from this one page;
		// only friend_state differs.
		string	pageUrl		= ServerInfo.GetFriendListPage();
		int 	delSeq		= AddDel(del);

		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no		);
		// The INVITE enum value is sent as its integer to choose the friend list.
		Tools.AddParam( www, "friend_state",	(int) GameDefine.INVITE.FRIEND		);
		Tools.AddParam( www, "service_sort",	"A"									);
		
		m_downLoader.Download( pageUrl, OnFriendListResult, www, delSeq);
	}
	
	public void OnFriendListResult( bool bSuccss, WWW www, int delSeq)
	{	
		// The delegate is called below without a null check, so callers must pass a real one.
		delReturn del	= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// The parser writes the entries into GlobalMgr's friend list, which is the list passed
			// in; the handler reads only the result code.
			int error = m_parser.OnFriendListResult(receiveString, GetGlobalMgr().m_friendList);
			
			if ( error == 0 )
			{
				// Sorted by name, ascending, only after a successful parse, so callers see the
				// list in order when their delegate runs.
				GetGlobalMgr().m_friendList.SortByNameAsc();
				del( true, string.Empty );
			}
			else
			{
				// Parser failure sends the numeric code as text, while transport failure sends an
				// empty string.
				del( false, error.ToString() );
			}
		}
		else
		{				
			del( false, string.Empty );
		}
	}

	// 초대메일 조회
	public void GetInviteList( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetFriendListPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no		);
		// INVITE value picks the invitations this user has sent.
		Tools.AddParam( www, "friend_state",	(int) GameDefine.INVITE.INVITE		);
		Tools.AddParam( www, "service_sort",	"A"									);
		
		m_downLoader.Download( pageUrl, OnInviteListResult, www, delSeq);
	}
	
	public void OnInviteListResult( bool bSuccss, WWW www, int delSeq)
	{	
		delReturn del	= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Same parser call as the friend list but targeting m_inviteList.
			int error = m_parser.OnFriendListResult(receiveString, GetGlobalMgr().m_inviteList);
			
			if ( error == 0 )
			{
				// Invite lists are sorted newest first, by date, not by name.
				GetGlobalMgr().m_inviteList.SortByDateDesc();
				del( true, string.Empty );
			}
			else
			{
				del( false, error.ToString() );
			}
		}
		else
		{				
			del( false, string.Empty );
		}
	}

		// 초대메일 조회
	public void GetInvitedList( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetFriendListPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no		);
		// INVITED value picks the invitations received by this user.
		Tools.AddParam( www, "friend_state",	(int) GameDefine.INVITE.INVITED		);
		Tools.AddParam( www, "service_sort",	"A"									);
		
		m_downLoader.Download( pageUrl, OnInvitedListResult, www, delSeq);
	}
	
	public void OnInvitedListResult( bool bSuccss, WWW www, int delSeq)
	{	
		delReturn del	= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Filled into m_invitedList, then sorted by date, newest first.
			int error = m_parser.OnFriendListResult(receiveString, GetGlobalMgr().m_invitedList);
			
			if ( error == 0 )
			{
				GetGlobalMgr().m_invitedList.SortByDateDesc();
				del( true, string.Empty );
			}
			else
			{
				del( false, error.ToString() );
			}
		}
		else
		{				
			del( false, string.Empty );
		}
	}
	
	// 차단목록 조회
	public void GetBlockedList( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetFriendListPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no		);
		// BLOCKED value picks the users this user has blocked.
		Tools.AddParam( www, "friend_state",	(int) GameDefine.INVITE.BLOCKED		);
		Tools.AddParam( www, "service_sort",	"A"									);
		
		m_downLoader.Download( pageUrl, OnBlockedListResult, www, delSeq);
	}
	
	public void OnBlockedListResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn del	= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Filled into m_blockedList; like the other list handlers it calls del without a null
			// check.
			int error = m_parser.OnFriendListResult(receiveString, GetGlobalMgr().m_blockedList);
			
			if ( error == 0 )
			{
				// Sorted by date, newest first, on success only.
				GetGlobalMgr().m_blockedList.SortByDateDesc();
				del( true, string.Empty );
				return;
			}
			del( false, error.ToString() );
			return;
		}

		del( false, string.Empty );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 초대 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoInviteFriend( long targetUserNo, string inviteSort, string inviteType, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string	pageUrl		= ServerInfo.GetInvitePage();
		int		delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode		);		
		Tools.AddParam( www, "user_no", 			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no", 		GetGlobalMgr().m_myCharInfo.m_characterNo	);
		// Target user number goes as a string; the two sort values are passed through unchanged
		// from the caller.
		Tools.AddParam( www, "invite_user_no", 		targetUserNo.ToString()					);
		Tools.AddParam( www, "invite_sort",			inviteSort								);
		// The inviteType argument is sent under the invite_item_sort name.
		Tools.AddParam( www, "invite_item_sort",	inviteType								);
		Tools.AddParam( www, "service_sort",		"A"										);
		
		m_downLoader.Download( pageUrl, OnInviteFriendResult, www, delSeq);
	}
	
	public void OnInviteFriendResult( bool bSuccss, WWW www, int delSeq)
	{	
		// Here too del is called without a null check.
		delReturn del	= GetDel(delSeq);
		string			strError = string.Empty;
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnInviteFriendResult(receiveString, out strError) == 0 )
			{
				// Success reports an empty string, dropping whatever text the parser put in
				// strError.
				del( true, string.Empty );
				return;
			}
		}
		
		// Failure passes the parser's text, or an empty string on transport failure.
		del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 초대 수락/거절 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoUpdateInvite( long otherUserNo, int inviteState, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetUpdateInvitePage();
		int		delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);		
		Tools.AddParam( www, "user_no", 			GetGlobalMgr().m_myInfo.m_no		);
		// Accept or decline is expressed by inviteState, sent as given.
		Tools.AddParam( www, "invite_user_no", 		otherUserNo							);
		Tools.AddParam( www, "invite_state",		inviteState							);
		Tools.AddParam( www, "service_sort",		"A"									);
		
		m_downLoader.Download( pageUrl, OnUpdateInviteResult, www, delSeq);
	}
	
	public void OnUpdateInviteResult( bool bSuccss, WWW www, int delSeq)
	{	
		delReturn del	= GetDel(delSeq);
		string				strError = string.Empty;		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnUpdateInviteResult(receiveString, out strError) == 0 )
			{
				// Success passes the parser's text through, unlike OnInviteFriendResult.
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}

	//////////////////////////////////////////////////////////////////////////
	// 친구 차단/차단해제 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoUpdateFriendBlockStatus( int blockStatus, long friendNo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetFriendUpdateBlockPage();
		int		delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);		
		Tools.AddParam( www, "user_no", 			GetGlobalMgr().m_myInfo.m_no		);
		// The same request blocks or unblocks; which one depends only on blockStatus.
		Tools.AddParam( www, "block_user_no", 		friendNo							);
		Tools.AddParam( www, "block_status",		blockStatus							);
		Tools.AddParam( www, "service_sort",		"A"									);
		
		m_downLoader.Download( pageUrl, OnUpdateFriendBlockStatusResult, www, delSeq);
	}
	
	public void OnUpdateFriendBlockStatusResult( bool bSuccss, WWW www, int delSeq)
	{	
		delReturn del	= GetDel(delSeq);
		string				strError = string.Empty;		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// A plain result check; del is called without a null check.
			if ( m_parser.OnSimpleResult(receiveString, out strError) == 0 )
			{
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}
		
		//////////////////////////////////////////////////////////////////////////
	// 채팅 신고하기 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoReportChat( long friendNo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetChattingReportPage();
		int		delSeq		= AddDel(del);

		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);		
		Tools.AddParam( www, "user_no", 			GetGlobalMgr().m_myInfo.m_no		);
		// Reports the chat partner given by friendNo.
		Tools.AddParam( www, "report_user_no", 		friendNo							);
		Tools.AddParam( www, "service_sort",		"A"									);

		m_downLoader.Download( pageUrl, OnReportChatResult, www, delSeq);
	}
	
	public void OnReportChatResult( bool bSuccss, WWW www, int delSeq)
	{	
		delReturn del	= GetDel(delSeq);
		string				strError = string.Empty;		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// The raw reply is logged before parsing.
			Debug.Log(receiveString);
			if ( m_parser.OnSimpleResult(receiveString, out strError) == 0 )
			{
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}

	//////////////////////////////////////////////////////////////////////////
	// 비회원으로 게임 시작 요청
	//////////////////////////////////////////////////////////////////////////	
	public void DoGuestGame( int mode, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		// userInfo and charInfo are read but the guest form below uses none of their values.
		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;
			
		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetStartGamePage();
		
		WWWForm www = new WWWForm();
		// Guest play sends an empty auth code, user number "0" and an empty character number.
		Tools.AddParam( www, "auth_code",			string.Empty						);
		Tools.AddParam( www, "user_no", 			"0"									);
		Tools.AddParam( www, "character_no",		string.Empty						);
		// In guest mode the mode is sent raw; DoStartGame instead maps it through
		// GameDefine.MODE_INDEX.
		Tools.AddParam( www, "game_mode", 			mode								);
		Tools.AddParam( www, "use_type", 			string.Empty						);
		Tools.AddParam( www, "use_value", 			"0"									);
		Tools.AddParam( www, "user_gender",			"0"									);
		Tools.AddParam( www, "area_code",			"0"									);
		Tools.AddParam( www, "age_code",			"0"									);
		Tools.AddParam( www, "rank_code",			"0"									);
		Tools.AddParam( www, "activity_code",		"0"									);
		
		// Ten item counters are always sent. Because i stays below 10, the names come out as two
		// digits, item_00_count to item_09_count (i = 3 gives item_03_count).
		for( int i = 0; i < 10; ++i )
		{
			string bind = "item_0" + i + "_count";
			switch(i)
			{
			// Slots 1 and 3 are the ones DoStartGame fills with real counts; here they send the
			// int 0 instead of the string "0".
			case(1):    
				Tools.AddParam( www, bind, 0 );
				break;
			case(3):
				Tools.AddParam( www, bind, 0 );
				break;
			default:
				Tools.AddParam( www, bind, "0" );
				break;
			}
		}
		
		// All five gem fields are zero for a guest.
		Tools.AddParam( www, "gold_mode_00_gem",	0	);
		Tools.AddParam( www, "gold_mode_01_gem",	0	);
		Tools.AddParam( www, "gold_mode_02_gem",	0	);
		Tools.AddParam( www, "gold_mode_03_gem",	0	);
		Tools.AddParam( www, "gold_mode_04_gem",	0 	);
		Tools.AddParam( www, "service_sort",		"A"	);
		
		// Guest and member games share OnStartGameResult.
		m_downLoader.Download( pageUrl, OnStartGameResult, www, delSeq);
	}

	//////////////////////////////////////////////////////////////////////////
	// 게임 시작 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoStartGame( int mode, int gemCount_0, int gemCount_1, int vipCount, int timeItemUseCount, 
		int areaCode, int ageCode, int rankCode, int activityCode, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;
			
		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetStartGamePage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no", 			userInfo.m_no.ToString()			);
		Tools.AddParam( www, "character_no",		charInfo.m_characterNo.ToString()	);
		// mode is an index into both MODE_INDEX and MODE_HEART_PRICE, so it must be within both
		// arrays or this throws.
		Tools.AddParam( www, "game_mode", 			GameDefine.MODE_INDEX[mode]			);
		// The use type is the fixed letter "L", and use_value is the heart price of the chosen
		// mode.
		Tools.AddParam( www, "use_type", 			"L"									);
		Tools.AddParam( www, "use_value", 			GameDefine.MODE_HEART_PRICE[mode]	);
		Tools.AddParam( www, "user_gender",			userInfo.GetGenderCode()			);
		Tools.AddParam( www, "user_birthdate",		userInfo.GetBirthdayCode()			);
		Tools.AddParam( www, "user_addr_1", 		userInfo.m_addr1.ToString()			);
		Tools.AddParam( www, "user_addr_2", 		userInfo.m_addr2.ToString()			);
		// The four filter codes are passed through from the caller unchanged.
		Tools.AddParam( www, "area_code",			areaCode							);
		Tools.AddParam( www, "age_code",			ageCode								);
		Tools.AddParam( www, "rank_code",			rankCode							);
		Tools.AddParam( www, "activity_code",		activityCode						);
		
		// Same ten two-digit counter names as in DoGuestGame; only slots 1 and 3 carry values.
		for( int i = 0; i < 10; ++i )
		{
			string bind = "item_0" + i + "_count";
			switch(i)
			{
			case(1):    
				// Slot 1 carries the number of time items to use.
				Tools.AddParam( www, bind, timeItemUseCount.ToString() );
				break;
			case(3):
				// Slot 3 carries the VIP count.
				Tools.AddParam( www, bind, vipCount );
				break;
			default:
				Tools.AddParam( www, bind, "0" );
				break;
			}
		}
		
		// Only the first two gem fields come from arguments; the rest are always zero.
		Tools.AddParam( www, "gold_mode_00_gem",	gemCount_0		);
		Tools.AddParam( www, "gold_mode_01_gem",	gemCount_1		);
		Tools.AddParam( www, "gold_mode_02_gem",	0				);
		Tools.AddParam( www, "gold_mode_03_gem",	0				);
		Tools.AddParam( www, "gold_mode_04_gem",	0				);
		Tools.AddParam( www, "service_sort",		"A"				);

		m_downLoader.Download( pageUrl, OnStartGameResult, www, delSeq);
	}
	
	public void OnStartGameResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		// UNKNOWN is the default so a transport failure reports that code instead of "0".
		int error				= (int)(GameDefine.RESULT_CODE.UNKNOWN);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnStartGameResult returns 0 on success; any other value is reported as text.
			error = m_parser.OnStartGameResult(receiveString);
			if ( error == 0 )
			{
				if ( del != null )
					del( true, error.ToString() );
				return;
			}
		}
		
		if ( del != null )
			del( false, error.ToString() );
	}

	//////////////////////////////////////////////////////////////////////////
	// 게임 중 아이템 사용 요청
	//////////////////////////////////////////////////////////////////////////

	public void DoUseItem( int coin, int timeCount, int bombCount, int shuffleCount, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;

		string pageUrl				= ServerInfo.GetUseItemPage();
		int delSeq					= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",				GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no", 				userInfo.m_no.ToString()			);
		Tools.AddParam( www, "character_no",			charInfo.m_characterNo.ToString()	);
		Tools.AddParam( www, "user_gender",				userInfo.GetGenderCode()			);
		// Ties the item use to the game session number held in GlobalMgr.
		Tools.AddParam( www, "game_connection_no", 		GetGlobalMgr().m_gameNo				);
		// The coin amount is sent as pay_value, and pay_type is fixed to the coin value of the
		// enum.
		Tools.AddParam( www, "pay_value",				coin								);
		Tools.AddParam( www, "pay_type",				(int)(GameDefine.CHARGED_COIN.COIN)	); // 게임 중 사용하는 파라메터는 코인으로 고정.
		
		for( int i = 0; i < 10; ++i )
		{
			string bind = "item_0" + i + "_count";

			// Each slot index is matched against the GAME_ITEM_GROUP values, so bomb, time and
			// shuffle counts land at the positions those enum values name; every other slot sends
			// "0".
			switch( i )
			{
			// Case labels must be distinct compile-time constants, so two item groups with the
			// same value would not compile.
			case (int)GameDefine.GAME_ITEM_GROUP.BOMB:
				Tools.AddParam( www, bind, bombCount.ToString() );
				break;
			case (int)GameDefine.GAME_ITEM_GROUP.TIME:
				Tools.AddParam( www, bind, timeCount.ToString() );
				break;
			case (int)GameDefine.GAME_ITEM_GROUP.SHUFFLE:
				// The shuffle count is added as an int; the bomb and time counts are turned into
				// strings first.
				Tools.AddParam( www, bind, shuffleCount );
				break;
			default:
				Tools.AddParam( www, bind, "0" );
				break;
			}
		}

		Tools.AddParam( www, "service_sort",			"A"									);

		m_downLoader.Download( pageUrl, OnUseItemResult, www, delSeq);
	}
	
	public void OnUseItemResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		int				error	= (int)(GameDefine.RESULT_CODE.UNKNOWN);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnUseItemResult returns 0 on success; a transport failure reports UNKNOWN.
			error = m_parser.OnUseItemResult(receiveString);
			if ( error == 0 )
			{
				if ( del != null )
					del( true, error.ToString() );
				return;
			}
		}
		
		if ( del != null )
			del( false, error.ToString() );
	}
	//////////////////////////////////////////////////////////////////////////
	// 게임 종료 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoEndGame( int score, Judge judge, int gameEndType, int perfectGame, int remainBlock, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;

		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetEndGamePage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",				GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no", 				userInfo.m_no.ToString()			);
		Tools.AddParam( www, "character_no",			charInfo.m_characterNo.ToString()	);

		Tools.AddParam( www, "character_score",			score.ToString()					);
		// Sends the same game session number as DoUseItem.
		Tools.AddParam( www, "game_connection_no", 		GetGlobalMgr().m_gameNo				);
		Tools.AddParam( www, "remain_block",			remainBlock							);
		// The mode comes from GlobalMgr's current game info, not from an argument, and goes
		// through MODE_INDEX.
		Tools.AddParam( www, "game_mode",				GameDefine.MODE_INDEX[GetGlobalMgr().m_gameInfo.m_gameMode]	);
		Tools.AddParam( www, "service_sort",			"A"									);

		// judge.m_count must hold at least four entries; they are sent as judge_00_count to
		// judge_03_count.
		for( int i = 0; i < 4; ++i )
		{
			string bind = "judge_0" + i + "_count";
			Tools.AddParam( www, bind,	judge.m_count[i]	);
		}
		// The fifth judge counter is always sent as 0.
		Tools.AddParam( www, "judge_04_count", 0 );
		
		// End type and perfect-game flag are passed through unchanged.
		Tools.AddParam( www, "game_end_type",	gameEndType		);
		Tools.AddParam( www, "perfect_game",	perfectGame		);

		m_downLoader.Download( pageUrl, OnEndGameResult, www, delSeq);
	}
	
	public void OnEndGameResult( bool bSuccss, WWW www, int delSeq)
	{
		int				error	= (int)(GameDefine.RESULT_CODE.UNKNOWN);
		delReturn		del		= GetDel(delSeq);

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnEndGameResult returns 0 on success; the code is reported as text either way.
			error = m_parser.OnEndGameResult(receiveString);
			if ( error == 0 )
			{
				if ( del != null )
					del( true, error.ToString() );
				return;
			}
		}
		
		if ( del != null )
			del( false, error.ToString() );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 아스테로이드 결제 상품 구입
	//////////////////////////////////////////////////////////////////////////
	
	public void DoBuyGem( string signature, string json, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;
		
		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetBuyGemPage();
		
		WWWForm www = new WWWForm();
		// The gem purchase uses the auth code, user number and character number from GlobalMgr's
		// current objects.
		Tools.AddParam( www, "auth_code",			userInfo.m_authCode		);
		Tools.AddParam( www, "user_no",				userInfo.m_no			);
		Tools.AddParam( www, "character_no",		charInfo.m_characterNo	);
		// Signature and JSON are added with AddField and UTF-8 directly rather than through
		// Tools.AddParam.
		www.AddField("signature",	signature, System.Text.Encoding.UTF8);
		www.AddField("json_data",	json, System.Text.Encoding.UTF8);
		Tools.AddParam( www, "service_sort",		"A"										);
		
		// The reply goes to OnBuyResult, shared with the coin, heart and item purchases.
		m_downLoader.Download( pageUrl, OnBuyResult, www, delSeq);
	}

	//////////////////////////////////////////////////////////////////////////
	// 캐시 구매 선입금 정보 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoBuyCashPreOrder( ItemInfo item, string strChannel, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		UserInfo		userInfo	= GetGlobalMgr().m_myInfo;
		CharacterInfo	charInfo	= GetGlobalMgr().m_myCharInfo;
			
		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetBuyGemPreOrderPage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			userInfo.m_authCode			);
		Tools.AddParam( www, "user_no",				userInfo.m_no				);
		Tools.AddParam( www, "character_no", 		charInfo.m_characterNo		);
		// The item's index and price are sent together with the purchase channel named by the
		// caller.
		Tools.AddParam( www, "item_index", 			item.m_index				);
		Tools.AddParam( www, "item_price",			item.m_price				);
		Tools.AddParam( www, "purchase_channel",	strChannel					);
		Tools.AddParam( www, "service_sort",		"A"							);

		// Pre-order, order, order finish and gem recovery all share OnCashOrderResult.
		m_downLoader.Download( pageUrl, OnCashOrderResult, www, delSeq);
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 캐시 구매 확정 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoBuyCashOrder( string signature, string json, string orderNo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;
		
		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetBuyGemOrderPage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, 	"auth_code",			userInfo.m_authCode			);
		Tools.AddParam( www, 	"user_no",				userInfo.m_no				);
		Tools.AddParam( www, 	"character_no",			charInfo.m_characterNo		);
		// The order number links this confirmation to a pre-order.
		Tools.AddParam( www, 	"order_no",				orderNo						);
		Tools.AddParam( www, 	"service_sort",			"A"							);
		// Signature and JSON are added after the other fields through AddField with UTF-8.
		www.AddField("signature",	signature, System.Text.Encoding.UTF8);
		www.AddField("json_data",	json, System.Text.Encoding.UTF8);
		// The receipt field is always sent as an empty string.
		www.AddField( "receipt",		string.Empty, System.Text.Encoding.UTF8 );
		m_downLoader.Download( pageUrl, OnCashOrderResult, www, delSeq);
	}
	
	
	//////------------------------------------------
	//PayLetter를 위해 추가된 캐쉬 구매 완료 요청
	///------------------------------------------
	public void DoBuyCashOrderFinish( string orderNo, string strSuccess, string recoveryFlag, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;
		
		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetBuyGemOrderFinishPage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			userInfo.m_authCode			);
		Tools.AddParam( www, "user_no",				userInfo.m_no				);
		Tools.AddParam( www, "character_no",		charInfo.m_characterNo		);
		Tools.AddParam( www, "order_no",			orderNo						);
		// success_tag is passed through from the caller as given.
		Tools.AddParam( www, "success_tag",			strSuccess					); 																			
		Tools.AddParam( www, "service_sort",		"A"							);
		
		m_downLoader.Download( pageUrl, OnCashOrderResult, www, delSeq);
	}

	public void DoRecoverGem( string orderNo, string strSuccess, string recoveryFlag, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;
		
		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetRecoverGemPage();
		
		WWWForm www = new WWWForm();
		// Recovery sends the same fields as the order finish plus recovery_flag.
		Tools.AddParam( www, "user_no",				userInfo.m_no				);
		Tools.AddParam( www, "character_no",		charInfo.m_characterNo		);
		Tools.AddParam( www, "auth_code",			userInfo.m_authCode			);
		Tools.AddParam( www, "order_no",			orderNo						);
		Tools.AddParam( www, "success_tag",			strSuccess					); 																			
		Tools.AddParam( www, "service_sort",		"A"							);
		// Only this request among the cash calls sends recoveryFlag.
		Tools.AddParam( www, "recovery_flag",		recoveryFlag				);

		m_downLoader.Download( pageUrl, OnCashOrderResult, www, delSeq);
	}
	
	public void OnCashOrderResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		int				error	= (int)(GameDefine.RESULT_CODE.UNKNOWN);
		// Order number and total amount are filled by the parser through out parameters.
		string			strOrderNo		= string.Empty;
		string			strTotalMoney	= string.Empty;

		// Logs the flag and any transport error before branching.
		Debug.Log(bSuccss + " : " + www.error);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnCashOrderResult returns 0 on success and fills both out strings.
			error = m_parser.OnCashOrderResult(receiveString, out strOrderNo, out strTotalMoney);
			if ( error == 0 )
			{
				if ( del != null )
					del( true, strOrderNo + "," + strTotalMoney );
				return;
			}
		}
		
		if ( del != null )
			del( false, error.ToString() );
	}

	//////////////////////////////////////////////////////////////////////////
	// 젬(하트) 구매 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoBuyCoin( ItemInfo item, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;

		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetBuyCoinPage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no",				userInfo.m_no.ToString()			);
		Tools.AddParam( www, "character_no",		charInfo.m_characterNo.ToString()	);
		Tools.AddParam( www, "gem_reason_no",		"1"									);	// 1:구매
		// gem and item_price are both taken from item.m_price, so they always carry the same
		// number.
		Tools.AddParam( www, "gem",					item.m_price						);	// 구매 대상 젬 갯수
		Tools.AddParam( www, "coin_reason_no",		"0"									);	// 0:결제
		// The coin amount received is the item's count.
		Tools.AddParam( www, "coin",				item.m_count						);	// 획득 코인 갯수		
		Tools.AddParam( www, "item_index",			item.m_index						);	// 구매 아이템 인덱스
		Tools.AddParam( www, "item_price",			item.m_price						);	// 구매 아이템 가격
		Tools.AddParam( www, "service_sort",		"A"									);

		m_downLoader.Download( pageUrl, OnBuyResult, www, delSeq);
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 라이프 구매 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoBuyHeart( ItemInfo item, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;
	
		int delSeq					= AddDel(del);
		string pageUrl				= ServerInfo.GetBuyLifePage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no", 			userInfo.m_no.ToString()			);
		Tools.AddParam( www, "character_no",		charInfo.m_characterNo.ToString()	);
		Tools.AddParam( www, "gem_reason_no",		"1"									);	// 1:구매
		// As with coins, gem and item_price share item.m_price, and the life amount is
		// item.m_count.
		Tools.AddParam( www, "gem",					item.m_price						);	// 구매 대상 젬 갯수
		Tools.AddParam( www, "life_reason_no",		"0"									);	// 0:결제
		Tools.AddParam( www, "life",				item.m_count						);	// 획득 라이프 갯수	
		Tools.AddParam( www, "item_index",			item.m_index						);	// 구매 아이템 인덱스
		Tools.AddParam( www, "item_price",			item.m_price						);	// 구매 아이템 가격
		Tools.AddParam( www, "service_sort",		"A"									);

		m_downLoader.Download( pageUrl, OnBuyResult, www, delSeq);
	}

	//////////////////////////////////////////////////////////////////////////
	// 게임 아이템 구매 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoBuyGameItem( ItemInfo item, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;

		string pageUrl				= ServerInfo.GetBuyItemPage();
		int delSeq					= AddDel(del);
		
		WWWForm www = new WWWForm();

		Tools.AddParam( www, "auth_code",			userInfo.m_authCode									);
		Tools.AddParam( www, "user_no", 			userInfo.m_no.ToString()							);
		Tools.AddParam( www, "character_no",		charInfo.m_characterNo.ToString()					);

		// Ten counters named item_00_count to item_09_count, the same names the game-start forms
		// use.
		for( int i = 0; i < 10; ++i )
		{
			// The "00" format gives two digits, so i = 4 yields item_04_count.
			string bind = "item_" + i.ToString("00") + "_count";
			// Only the slot equal to the item's group gets the count. A group of 2 with count 5
			// sends 5 in item_02_count and 0 elsewhere; a group outside 0 to 9 leaves every slot
			// at 0.
			if( item.m_gameItemGroup == i )
			{
				// 구매 아이템 갯수 바인딩
				Tools.AddParam( www, bind, item.m_count											);
			}
			else
			{
				Tools.AddParam( www, bind, 0													);
			}
		}

		Tools.AddParam( www, "item_index", 			item.m_index						);
		Tools.AddParam( www, "pay_value",			item.m_price						);
		// Payment type comes from the item, not from a fixed constant as in DoUseItem.
		Tools.AddParam( www, "pay_type",			item.m_payType						);
		Tools.AddParam( www, "service_sort",		"A"									);

		m_downLoader.Download( pageUrl, OnBuyResult, www, delSeq);
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 프리미엄 팩 구매 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoBuyVipPack( ItemInfo item, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		UserInfo userInfo			= GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo		= GetGlobalMgr().m_myCharInfo;

		string pageUrl				= ServerInfo.GetBuyItemPage();
		int delSeq					= AddDel(del);
		
		WWWForm www = new WWWForm();

		Tools.AddParam( www, "auth_code",			userInfo.m_authCode					);
		Tools.AddParam( www, "user_no", 			userInfo.m_no.ToString()			);
		Tools.AddParam( www, "character_no",		charInfo.m_characterNo.ToString()	);

		// A VIP pack sends every item counter as 0; only index, price and pay type identify what
		// is bought.
		for( int i = 0; i < 10; ++i )
		{
			string bind = "item_" + i.ToString("00") + "_count";
				Tools.AddParam( www, bind, 0 );
		}

		Tools.AddParam( www, "item_index", 			item.m_index						);
		Tools.AddParam( www, "pay_value",			item.m_price						);
		Tools.AddParam( www, "pay_type",			item.m_payType						);	// 결제 수단 1: 아스테로이드일 때
		Tools.AddParam( www, "service_sort",		"A"									);

		m_downLoader.Download( pageUrl, OnBuyResult, www, delSeq);
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 아이템 구매 응답
	//////////////////////////////////////////////////////////////////////////
	
	public void OnBuyResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		int				error	= (int)(GameDefine.RESULT_CODE.UNKNOWN);
		
		// Logs the reply text before checking the success flag.
		Debug.Log(www.text);
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnBuyResult returns 0 on success; a transport failure keeps UNKNOWN.
			error = m_parser.OnBuyResult(receiveString);
			if ( error == 0 )
			{
				if ( del != null )
					del( true, error.ToString() );
				return;
			}
		}
		
		if ( del != null )
			del( false, error.ToString() );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 채팅 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoStartChat( long chatUserNo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		int delSeq		= AddDel(del);
		string pageUrl	= ServerInfo.GetRequestChatPage();
		// The local chat room is cleared and pointed at the new partner before the request is
		// sent, so this change stays even if the request fails.
		GetGlobalMgr().m_chatRoom.m_chatList.Clear();
		GetGlobalMgr().m_chatRoom.m_otherUser.m_no	= chatUserNo;
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no",				GetGlobalMgr().m_myInfo.m_no		);
		Tools.AddParam( www, "chatting_user_no",	chatUserNo							);
		Tools.AddParam( www, "service_sort",		"A"									);

		m_downLoader.Download( pageUrl, OnStartChatResult, www, delSeq);
	}
	
	public void OnStartChatResult( bool bSuccss, WWW www, int delSeq)
	{
		// del is called without a null check here.
		delReturn		del		= GetDel(delSeq);
		string			strError	= string.Empty;

		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Starting a chat is the only caller in this class that passes true as the first flag
			// to OnChatResult; sending and listing pass false, false.
			if ( m_parser.OnChatResult(receiveString, out strError, true, false) == 0 )
			{
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 채팅방 나가기 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoChatRoomOut( long chatUserNo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		int delSeq		= AddDel(del);
		string pageUrl	= ServerInfo.GetChatRoomOutPage();
		// Sets the partner number but, unlike DoStartChat, leaves the message list alone.
		GetGlobalMgr().m_chatRoom.m_otherUser.m_no	= chatUserNo;
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no",				GetGlobalMgr().m_myInfo.m_no		);
		Tools.AddParam( www, "chatting_user_no",	chatUserNo							);
		Tools.AddParam( www, "service_sort",		"A"									);

		m_downLoader.Download( pageUrl, OnChatRoomOutResult, www, delSeq);
	}
	
	public void OnChatRoomOutResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		string			strError	= string.Empty;

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// A plain result check; del is called without a null check.
			if ( m_parser.OnSimpleResult(receiveString, out strError) == 0 )
			{
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 채팅 전송 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoSendChat( long chatUserNo, string strChat, string chatterName, int lastMessageNo, int extraInfo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string pageUrl	= ServerInfo.GetSendChatPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_no", 				GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "chatting_user_no",		chatUserNo								);
		// Along with the message, the partner's name, extra info and the last message number the
		// client holds are sent.
		Tools.AddParam( www, "chatting_user_name", 		chatterName								);
		Tools.AddParam( www, "message",					strChat									);
		Tools.AddParam( www, "extra_info",				extraInfo								);
		// lastMessageNo is sent so the reply can be placed after messages the client already has.
		Tools.AddParam( www, "last_message_seq_no",		lastMessageNo							);
		Tools.AddParam( www, "auth_code",				GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",			"A"										);

		m_downLoader.Download( pageUrl, OnSendChatResult, www, delSeq);
	}
	
	public void OnSendChatResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		string			strError	= string.Empty;

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			
			// Sending shares the OnChatResult call with list fetches, with both flags false.
			if( m_parser.OnChatResult(receiveString, out strError, false, false) == 0 )
			{
				// This handler does check del for null, unlike the other chat handlers.
				if( del != null )
					del( true, strError );
				return;
			}

		}
		
		if( del != null )
			del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 채팅방 리스트 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoGetChatRoomList( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetChatRoomListPage();
		int 	delSeq		= AddDel(del);

		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no		);
		Tools.AddParam( www, "service_sort",	"A"									);

		m_downLoader.Download( pageUrl, OnGetChatRoomListResult, www, delSeq);
	}
	
	public void OnGetChatRoomListResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		string			strError	= string.Empty;

		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Both branches call del without a null check; parser failure passes the parser's
			// text.
			if ( m_parser.OnGetChatRoomListResult(receiveString, out strError) == 0  )
			{
				del( true, strError );
				return;
			}
			else
			{
				del( false, strError );
				return;
			}
		}
		
		// Transport failure reports an empty string.
		del( false, strError );
	}
	
	// 채팅 목록 요청
	public void DoGetChattingListInfo(int roomNo, int lastSeq, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetChattingListInfoPage();
		int 	delSeq		= AddDel(del);

		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no",				GetGlobalMgr().m_myInfo.m_no		);
		// The chatting status is fixed to the CHAT enum value.
		Tools.AddParam( www, "chatting_status",		(int)GameDefine.CHATTING.CHAT		);
		Tools.AddParam( www, "room_seq_no",			roomNo								);
		// The same lastSeq value is sent as both request_count and message_seq_no.
		Tools.AddParam( www, "request_count",		lastSeq								);
		Tools.AddParam( www, "message_seq_no",		lastSeq								);
		Tools.AddParam( www, "service_sort",		"A"									);
		
		m_downLoader.Download( pageUrl, OnGetChattingListInfo, www, delSeq);
	}
	
	public void OnGetChattingListInfo( bool bSuccss, WWW www, int delSeq )
	{
		delReturn		del		= GetDel(delSeq);
		string			strError	= string.Empty;
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Parsed with OnChatResult and both flags false, as in OnSendChatResult.
			if ( m_parser.OnChatResult(receiveString, out strError, false, false) == 0  )
			{
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 공지 정보 요청
	//////////////////////////////////////////////////////////////////////////	
	public void DoGetNoticeInfo( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string	pageUrl		= ServerInfo.GetGetNoticeInfoPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		// Notices need no login, so only the service tag is sent.
		Tools.AddParam( www, "service_sort",		"A"								);
		
		m_downLoader.Download( pageUrl, OnGetNoticeInfoResult, www, delSeq);
	}
	
	public void OnGetNoticeInfoResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		string			strError	= string.Empty;
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnGetNoticeInfoResult returns 0 on success, and its text is passed on either way.
			if ( m_parser.OnGetNoticeInfoResult(receiveString, out strError) == 0  )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}
		
		if ( del != null )
			del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// FAQ 정보 요청
	//////////////////////////////////////////////////////////////////////////	
	public void DoGetFaQInfo( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string	pageUrl		= ServerInfo.GetGetFaQInfoPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		// FAQ data, like notices, is asked for without user fields.
		Tools.AddParam( www, "service_sort",		"A"								);
		
		m_downLoader.Download( pageUrl, OnGetFaQInfoResult, www, delSeq);
	}
	
	public void OnGetFaQInfoResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		string			strError	= string.Empty;
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnGetFaQInfoResult(receiveString, out strError) == 0  )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}
		
		if ( del != null )
			del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 하트비트 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoHeartBeat( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string	pageUrl		= ServerInfo.GetHeartBeatPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		// Only auth code and user number are sent; the request carries no other payload.
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode	);
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no		);
		Tools.AddParam( www, "service_sort",	"A"									);
		
		m_downLoader.Download( pageUrl, OnHeartBeatResult, www, delSeq);
	}
	
	public void OnHeartBeatResult( bool bSuccss, WWW www, int delSeq)
	{
		delReturn		del		= GetDel(delSeq);
		string			strError	= string.Empty;
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnHeartBeatResult returns 0 on success, with its text passed to del.
			if ( m_parser.OnHeartBeatResult(receiveString, out strError) == 0  )
			{
				// del is called without a null check, so callers must pass a delegate.
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}

	//////////////////////////////////////////////////////////////////////////
	// 회원가입 탈퇴 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoWithdraw( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string pageUrl				= ServerInfo.GetWithdrawPage();
		int delSeq					= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode			);
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no				);
		// Account removal sends user, character and auth code.
		Tools.AddParam( www, "character_no", 	GetGlobalMgr().m_myCharInfo.m_characterNo	);
		Tools.AddParam( www, "service_sort",	"A"											);
		
		// The reply is handled by OnHeartBeatResult, so its delegate is called without a null
		// check.
		m_downLoader.Download( pageUrl, OnHeartBeatResult, www, delSeq);
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 광고 배너 정보 요청
	//////////////////////////////////////////////////////////////////////////	
	public void DoADBannerInfo( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetADBannerInfoPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		// Banner data needs only the service tag.
		Tools.AddParam( www, "service_sort",		"A"								);
		
		m_downLoader.Download( pageUrl, OnGetADBannerInfoResult, www, delSeq);
	}
	
	public void OnGetADBannerInfoResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError	= string.Empty;
		delReturn		del			= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnGetADBannerInfoResult(receiveString, out strError) == 0  )
			{
				// Both outcomes report string.Empty; only the bool tells success apart.
				if ( del != null )
					del( true, string.Empty );
				return;
			}
		}
		
		if ( del != null )
			del( false, string.Empty );
	}

	//////////////////////////////////////////////////////////////////////////
	// 선물 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoGetGiftList( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string pageUrl				= ServerInfo.GetGiftListPage();
		int delSeq					= AddDel(del);
		
		WWWForm www = new WWWForm();
		
		// The gift list in GlobalMgr is cleared when the request is sent, so it stays empty if the
		// reply fails.
		GetGlobalMgr().m_msgBoxList.Clear();
			
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode			);
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no				);
		Tools.AddParam( www, "character_no", 	GetGlobalMgr().m_myCharInfo.m_characterNo	);
		Tools.AddParam( www, "service_sort",	"A"											);
		
		m_downLoader.Download( pageUrl, OnGetGiftListResult, www, delSeq);
	}
	
	public void OnGetGiftListResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError	= string.Empty;
		delReturn		del			= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnGetGiftListResult returns 0 on success; its text is passed along.
			if ( m_parser.OnGetGiftListResult(receiveString, out strError) == 0  )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}
		
		if ( del != null )
			del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 선물 받기 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoReceiveGift( MessageBoxInfo info, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string pageUrl				= ServerInfo.GetReceiveGiftPage();
		int delSeq					= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",		GetGlobalMgr().m_myInfo.m_authCode			);
		Tools.AddParam( www, "user_no", 		GetGlobalMgr().m_myInfo.m_no				);
		Tools.AddParam( www, "character_no", 	GetGlobalMgr().m_myCharInfo.m_characterNo	);
		// Identifies the gift by the message box entry's key.
		Tools.AddParam( www, "message_no",		info.m_key									);
		Tools.AddParam( www, "service_sort",	"A"											);
		
		m_downLoader.Download( pageUrl, OnReceiveGiftResult, www, delSeq);
	}
	
	public void OnReceiveGiftResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError	= string.Empty;
		delReturn		del			= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// OnReceiveGiftResult returns 0 on success, and its text goes to the caller.
			if ( m_parser.OnReceiveGiftResult(receiveString, out strError) == 0  )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}
		
		if ( del != null )
			del( false, strError );
	}

	//////////////////////////////////////////////////////////////////////////
	// 문의 하기 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoRegistQnA( QnAInfo info, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string pageUrl				= ServerInfo.GetRegistQnAPage();
		int delSeq					= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "auth_code",			GetGlobalMgr().m_myInfo.m_authCode			);
		Tools.AddParam( www, "user_no", 			GetGlobalMgr().m_myInfo.m_no				);
		// Question category, title and body come from the QnAInfo as given.
		Tools.AddParam( www, "question_kind",		info.m_code									);
		Tools.AddParam( www, "question_title",		info.m_strTitle								);
		Tools.AddParam( www, "question_content",	info.m_strContent							);
		Tools.AddParam( www, "service_sort",		"A"											);
		
		m_downLoader.Download( pageUrl, OnRegistQnAResult, www, delSeq);
	}
	
	public void OnRegistQnAResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError	= string.Empty;
		delReturn		del			= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnSimpleResult(receiveString, out strError) == 0  )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}
		
		if ( del != null )
			del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 이벤트 리스트 정보 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoGetEventList( UserInfo myInfo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetEventListPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		// The gender code is sent under the name user_sex, not user_gender as in other forms.
		Tools.AddParam( www, "user_sex",		myInfo.GetGenderCode() );
		Tools.AddParam( www, "service_sort",	"A"								);
		
		m_downLoader.Download( pageUrl, OnEventListResult, www, delSeq);
	}
	
	public void OnEventListResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError	= string.Empty;
		delReturn		del			= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnGetEventListResult(receiveString, out strError) == 0  )
			{
				// del is called without a null check in this handler and the two event handlers
				// after it.
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 이벤트 상세 정보 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoGetEventDetail( UserInfo myInfo, EventInfo eventInfo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetEventDetailPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_no",			myInfo.m_no );
		Tools.AddParam( www, "auth_code",		myInfo.m_authCode );
		// The event is identified by its key.
		Tools.AddParam( www, "event_no",		eventInfo.m_key );
		Tools.AddParam( www, "service_sort",	"A"				 );
		
		m_downLoader.Download( pageUrl, OnEventDetailResult, www, delSeq);
	}
	
	public void OnEventDetailResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError	= string.Empty;
		delReturn		del			= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnGetEventDetailResult(receiveString, out strError) == 0  )
			{
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 이벤트 참여 요청
	//////////////////////////////////////////////////////////////////////////
	
	public void DoSubscriptEvent( UserInfo myInfo, EventInfo eventInfo, EventSubscriptInfo subsInfo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetSubscriptEventPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_no",			myInfo.m_no );
		Tools.AddParam( www, "auth_code",		myInfo.m_authCode );
		Tools.AddParam( www, "event_no",		eventInfo.m_key );
		// Joining an event sends both the event key and the chosen entry's key.
		Tools.AddParam( www, "event_seq_no",	subsInfo.m_key );
		Tools.AddParam( www, "service_sort",	"A"				);
		
		m_downLoader.Download( pageUrl, OnSubscriptEventResult, www, delSeq);
	}
	
	public void OnSubscriptEventResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError	= string.Empty;
		delReturn		del			= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnSimpleResult(receiveString, out strError) == 0  )
			{
				del( true, strError );
				return;
			}
		}
		
		del( false, strError );
	}
	
	
	//설정 - 알림 변경
	public void DoUpdateMsgSetting( UserInfo myInfo, CharacterInfo myCharInfo,Setting setting, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetUpdateMsgSettingPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, 	"auth_code",		myInfo.m_authCode );
		Tools.AddParam( www, 	"user_no",			myInfo.m_no.ToString() );
		Tools.AddParam( www, 	"character_no",		myCharInfo.m_characterNo );
		// A flag of exactly 1 sends "Y"; any other value, 0 or 2 for example, sends "N". The chat
		// push flag follows the same rule.
		Tools.AddParam( www, 	"push_tag",			setting.m_messageAll == 1 ? "Y" : "N"	);
		Tools.AddParam( www, 	"chat_push_tag",	setting.m_messageChat == 1 ? "Y" : "N"	);
		Tools.AddParam( www, 	"service_sort",		"A"									);
		
		m_downLoader.Download( pageUrl, OnRequestUpdateMsgSettingResult, www, delSeq);
	}
	
	public void OnRequestUpdateMsgSettingResult( bool bSuccss, WWW www, int delSeq)
	{
		string			error		= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		// The delegate is looked up through GetDel but never invoked on any path, so callers of
		// DoUpdateMsgSetting get no completion signal.
		delReturn		del			= GetDel(delSeq);
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// The parse result is read but nothing is done with it on either outcome.
			if ( m_parser.OnSimpleResult(receiveString, out error) == 0 )
			{
				// 클라이언트는 처리 하지 않는다.
			}
		}
	}

	public void DoGetReviewReward( UserInfo myInfo, CharacterInfo myCharInfo, delReturn del )
	{
		
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetSetReviewInfoPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, 	"auth_code",		myInfo.m_authCode );
		Tools.AddParam( www, 	"user_no",			myInfo.m_no.ToString() );
		Tools.AddParam( www, 	"character_no",		myCharInfo.m_characterNo );
		// The review flag is always sent as "N".
		Tools.AddParam( www, 	"review_tag",		"N"									);
		Tools.AddParam( www, 	"service_sort",		"A"									);
		
		m_downLoader.Download( pageUrl, OnGetReviewRewardResult, www, delSeq);
	}
	
	public void OnGetReviewRewardResult( bool bSuccss, WWW www, int delSeq)
	{
		string			error		= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		delReturn		del			= GetDel(delSeq);
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnSimpleResult(receiveString, out error) == 0 )
			{
				// del is called without a null check.
				del( true, error );
				return;
			}
		}

		del( false, error );
	}
	
	//친구 초대조회
	public void DoSuperInvite( UserInfo myInfo, CharacterInfo myCharInfo, int areaCode, int ageCode, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetSuperInvitePage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, 	"auth_code",		myInfo.m_authCode );
		Tools.AddParam( www, 	"user_no",			myInfo.m_no.ToString() );
		Tools.AddParam( www, 	"character_no",		myCharInfo.m_characterNo );
		// The area and age codes narrow down which users are found.
		Tools.AddParam( www, 	"area_code",		areaCode );
		Tools.AddParam( www, 	"age_code",			ageCode );
		Tools.AddParam( www, 	"service_sort",		"A"									);
		
		m_downLoader.Download( pageUrl, OnSuperinviteResult, www, delSeq);
	}
	
	public void OnSuperinviteResult( bool bSuccss, WWW www, int delSeq)
	{
		string			error		= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		delReturn		del			= GetDel(delSeq);
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// The raw reply is logged before parsing.
			Debug.Log(receiveString);
			if ( m_parser.OnSimpleResult(receiveString, out error) == 0 )
			{
				del( true, error );
				return;
			}
		}

		del( false, error );
	}
	
	//친구 메모 보내기
	public void DoSendMemo( UserInfo myInfo, CharacterInfo myCharInfo, long targetUserNo, string strMemo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string	pageUrl		= ServerInfo.GetSendMemoPage();
		int 	delSeq		= AddDel(del);
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, 	"auth_code",			myInfo.m_authCode );
		Tools.AddParam( www, 	"user_no",				myInfo.m_no.ToString() );
		Tools.AddParam( www, 	"character_no",			myCharInfo.m_characterNo );
		Tools.AddParam( www, 	"friend_user_no",		targetUserNo );
		// The memo text is sent as given to the friend named by targetUserNo.
		Tools.AddParam( www, 	"friend_invite_memo",	strMemo );
		Tools.AddParam( www, 	"service_sort",			"A"										);
		
		m_downLoader.Download( pageUrl, OnSendMemoResult, www, delSeq);
	}
	
	public void OnSendMemoResult( bool bSuccss, WWW www, int delSeq)
	{
		string			error		= ((int)(GameDefine.RESULT_CODE.UNKNOWN)).ToString();
		delReturn		del			= GetDel(delSeq);
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Parsed with the character-info variant of the simple result, so the reply carries
			// character data too.
			if ( m_parser.OnSimpleResultWithCharacterInfo(receiveString, out error) == 0 )
			{
				del( true, error );
				return;
			}
		}

		del( false, error );
	}
	
	//캔디 주기
	public void DoGiveCandy( UserInfo targetUserInfo, ItemInfo item, int count, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetGiveCandyPage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_no",				GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",		GetGlobalMgr().m_myCharInfo.m_characterNo);
		Tools.AddParam( www, "item_index",			item.m_index							);
		// count is how many of the item are bought for the target user.
		Tools.AddParam( www, "item_buy_count",		count									);
		// The recipient is the target UserInfo's user number.
		Tools.AddParam( www, "receive_user_no",		targetUserInfo.m_no						);
		Tools.AddParam( www, "auth_code", 			GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",		"A"										);

		m_downLoader.Download( pageUrl, OnGiveCandyResult, www, delSeq);
	}
	
	public void OnGiveCandyResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Same character-info parser call as the grade and memo replies.
			if ( m_parser.OnSimpleResultWithCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	
	//캔디 상품 리스트 획득
	public void DoGetCandyGoodsInfo( delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetCandyGoodsInfoPage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo				);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);

		m_downLoader.Download( pageUrl, OnGetCandyGoodsInfoResult, www, delSeq);
	}

	public void OnGetCandyGoodsInfoResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// The parser's text is dropped; both outcomes report string.Empty.
			if ( m_parser.OnGetCandyGoodsInfoResult(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, string.Empty );
				return;
			}
		}

		if ( del != null )
			del( false, string.Empty );
	}
	
	//캔디 상품구매요청
	public void DoBuyCandyGoods( CandyGoods goods, delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetBuyCandyGoodsPage();
		
		WWWForm www = new WWWForm();
		Tools.AddParam( www, "user_no",				GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",		GetGlobalMgr().m_myCharInfo.m_characterNo);
		// The goods index is sent as gifticon_no and the goods price as item_gifty_count.
		Tools.AddParam( www, "gifticon_no",			goods.m_index							);
		// The item index is always the candy item from GlobalMgr's item shop data, whatever the
		// goods.
		Tools.AddParam( www, "item_index",			GetGlobalMgr().m_itemShopInfo.CANDY_ITEM_INFO.m_index	);
		Tools.AddParam( www, "item_gifty_count",	goods.m_price							);
		Tools.AddParam( www, "auth_code", 			GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",		"A"										);

		m_downLoader.Download( pageUrl, OnBuyCandyGoodsResult, www, delSeq);
	}

	public void OnBuyCandyGoodsResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnSimpleResultWithCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	// TapJoy 연동
	//TapJoy 보상 받기 
	public void DoTapjoyReward( int rewarditemType,  int itemType, int count, delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetTapjoyRewardPage();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo				);
		// Both types index GameDefine tables, GH_TYPE for the reward item and TF_TYPE for the log
		// sort, so they must be within those arrays.
		Tools.AddParam( www, "item_sort",		GameDefine.GH_TYPE[rewarditemType]	);
		Tools.AddParam( www, "item_log_sort",	GameDefine.TF_TYPE[itemType]	);
		// count is passed through unchanged.
		Tools.AddParam( www, "count",			count	);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);

		m_downLoader.Download( pageUrl, OnTapjoyRewardResult, www, delSeq);
	}

	public void OnTapjoyRewardResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnSimpleResultWithCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	public void DoFaceBookInvite( int facebookType,  int invateType, int count, delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		// This page is shared with the reward, like and review requests.
		string 		pageUrl	= ServerInfo.GetTapjoyRewardPage();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo				);
		// Both arguments index the same FACEBOOK_TYPE table, one for item_sort and one for
		// item_log_sort.
		Tools.AddParam( www, "item_sort",		GameDefine.FACEBOOK_TYPE[facebookType]	);
		Tools.AddParam( www, "item_log_sort",	GameDefine.FACEBOOK_TYPE[invateType]	);
		Tools.AddParam( www, "count",			count	);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);

		m_downLoader.Download( pageUrl, OnFaceBookInviteResult, www, delSeq);
	}

	public void OnFaceBookInviteResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// The raw reply is logged with a label naming the request.
			Debug.Log("DoFaceBookInvite:"+receiveString);
			// Uses the FaceBook variant of the character-info parser call, which returns 0 on
			// success.
			if ( m_parser.OnSimpleResultWithFaceBookCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}

	/// <summary>
	/// Builds the same form as DoFaceBookInvite, to the same page; only the result handler and its
	/// log label differ.
	/// </summary>
	public void DoFaceBookInvite_Limit( int facebookType,  int invateType, int count, delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetTapjoyRewardPage();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo				);
		Tools.AddParam( www, "item_sort",		GameDefine.FACEBOOK_TYPE[facebookType]	);
		Tools.AddParam( www, "item_log_sort",	GameDefine.FACEBOOK_TYPE[invateType]	);
		Tools.AddParam( www, "count",			count	);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);

		m_downLoader.Download( pageUrl, OnFaceBookInviteLimitResult, www, delSeq);
	}
	
	public void OnFaceBookInviteLimitResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			Debug.Log("DoFaceBookInvite_Limit:"+receiveString);
			// Same FaceBook parser call as DoFaceBookInvite.
			if ( m_parser.OnSimpleResultWithFaceBookCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	// 친구추가현황
	public void DoFaceBookInviteTotalCount( int facebookType,  int invateType, int count, delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		// The count is read from the event info page, not the reward page.
		string 		pageUrl	= ServerInfo.GetEventInfoPage();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo				);
		// Only item_sort is sent here; there is no item_log_sort or count field.
		Tools.AddParam( www, "item_sort",		GameDefine.FACEBOOK_TYPE[facebookType]	);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);

		m_downLoader.Download( pageUrl, OnFaceBookTotalCountResult, www, delSeq);
	}
		public void OnFaceBookTotalCountResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			Debug.Log("DoFaceBookInviteTotalCount:"+receiveString);
			// The FaceBook parser call reads the reply.
			if ( m_parser.OnSimpleResultWithFaceBookCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}

	public void DoGoogleReview( int GoogleType,  int GoogleReType, int count, delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		// The review reward also goes to the shared reward page.
		string 		pageUrl	= ServerInfo.GetTapjoyRewardPage();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo);
		// Both values index GameDefine.GOOGLE_TYPE.
		Tools.AddParam( www, "item_sort",		GameDefine.GOOGLE_TYPE[GoogleType]	);
		Tools.AddParam( www, "item_log_sort",	GameDefine.GOOGLE_TYPE[GoogleReType]	);
		Tools.AddParam( www, "count",			count	);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);
		
		m_downLoader.Download( pageUrl, OnGoogleReviewResult, www, delSeq);
	}
	
	public void OnGoogleReviewResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// Parsed with the plain character-info variant rather than the FaceBook one.
			if ( m_parser.OnSimpleResultWithCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}

		public void DoFaceBookLike( int FaceBookType,  int FaceBookLikeType, int count, delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		// Likes are sent to the same reward page as invites and reviews.
		string 		pageUrl	= ServerInfo.GetTapjoyRewardPage();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo				);
		// Both values index FACEBOOK_TYPE, one for the sort and one for the log sort.
		Tools.AddParam( www, "item_sort",		GameDefine.FACEBOOK_TYPE[FaceBookType]	);
		Tools.AddParam( www, "item_log_sort",	GameDefine.FACEBOOK_TYPE[FaceBookLikeType]	);
		Tools.AddParam( www, "count",			count	);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);
		
		m_downLoader.Download( pageUrl, OnFaceBookLikeResult, www, delSeq);
	}
	
	public void OnFaceBookLikeResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			if ( m_parser.OnSimpleResultWithCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	
	// 페이스북 친구추천
	public void DoFriendsTotal( int FaceBookType, delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		// Same event info page as DoFaceBookInviteTotalCount.
		string 		pageUrl	= ServerInfo.GetEventInfoPage();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo				);
		// Only the type index is sent, through FACEBOOK_TYPE.
		Tools.AddParam( www, "item_sort",		GameDefine.FACEBOOK_TYPE[FaceBookType]	);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);
		
		m_downLoader.Download( pageUrl, OnFriendsTotalResult, www, delSeq);
	}
	
	public void OnFriendsTotalResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			Debug.Log("DoFriendsTotal:"+receiveString);
			// Parsed with the FaceBook character-info variant.
			if ( m_parser.OnSimpleResultWithFaceBookCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	
	public void DoMemberAttend( int MemberAttendType, delReturn del	)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetMemberAttendPage();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "user_no",			GetGlobalMgr().m_myInfo.m_no			);
		Tools.AddParam( www, "character_no",	GetGlobalMgr().m_myCharInfo.m_characterNo				);
		// The attendance type indexes GameDefine.MEMBER_ATTEND_TYPE, so it must be within that
		// array.
		Tools.AddParam( www, "attend_sort",		GameDefine.MEMBER_ATTEND_TYPE[MemberAttendType]	);
		Tools.AddParam( www, "auth_code", 		GetGlobalMgr().m_myInfo.m_authCode		);
		Tools.AddParam( www, "service_sort",	"A"										);
		
		m_downLoader.Download( pageUrl, OnMemberAttendResult, www, delSeq);
	}
	
	public void OnMemberAttendResult( bool bSuccss, WWW www, int delSeq)
	{
		string			strError		= string.Empty;
		delReturn 		del				= GetDel(delSeq);
		
		if ( bSuccss == true )
		{
			string receiveString = Tools.GetPacket(www);
			// A dedicated parser call for attendance replies; 0 means success.
			if ( m_parser.OnSimpleResultWithMemberAttendCharacterInfo(receiveString, out strError) == 0 )
			{
				if ( del != null )
					del( true, strError );
				return;
			}
		}

		if ( del != null )
			del( false, strError );
	}
	
	public void DoGetCashList(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetItemList();
		
		WWWForm www = new WWWForm();
		
		// These cash requests use upper-case field names and ask for XML. They send no
		// service_sort or auth_code, but carry a BILLPARAM hash instead.
		Tools.AddParam( www, "FORMAT",			"XML"				);
		Tools.AddParam( www, "GAMECODE",		GameDefine.PAY_LETTER_CODE	);
		// Asks for page 1 with a page size of 10.
		Tools.AddParam( www, "PAGESIZE",		10			);
		Tools.AddParam( www, "PAGENO", 			1			);
		// BILLPARAM is the SHA-256 of the code followed by the key, upper-cased. The later cash
		// requests send their hashes without ToUpper.
		Tools.AddParam( www, "BILLPARAM",	(Tools.SHA256(GameDefine.PAY_LETTER_CODE + GameDefine.PAY_LETTER_KEY)).ToUpper()			);
		
		m_downLoader.Download( pageUrl, OnGetCashList, www, delSeq);
		
	}
	
	public void OnGetCashList(bool bSuccess, WWW www, int delSeq)
	{
		string		strError		= string.Empty;
		delReturn del				= GetDel( delSeq );
		
		if(bSuccess == true)
		{
			string receiveString = Tools.GetPacket(www);
			// A non-zero parser result reaches the else branch below, which calls del without a
			// null check.
			if(m_parser.OnGetCashList(receiveString, out strError) == 0)
			{
				if(del != null)
					del(true, strError);
			}
			else
			{
				del(false, strError);
			}
		}
		else
		{
			if(del != null)
				del(false, strError);
		}
	}
	
	public void DoGetRemainCash(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.GetRemainCash();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "FORMAT",			"XML"				);
		// The user number doubles as the USERID.
		Tools.AddParam( www, "USERID",			GetGlobalMgr().m_myInfo.m_no	);
		// The hash covers the user number followed by the key, in that order, and is not
		// upper-cased.
		Tools.AddParam( www, "BILLPARAM",	(Tools.SHA256(GetGlobalMgr().m_myInfo.m_no + GameDefine.PAY_LETTER_KEY))	);
		
		m_downLoader.Download( pageUrl, onGetRemainCash, www, delSeq);
		
	}

	public void onGetRemainCash(bool bSuccess, WWW www, int delSeq)
	{
		string		strError		= string.Empty;
		delReturn del				= GetDel( delSeq );
		
		if(bSuccess == true)
		{
			string receiveString = Tools.GetPacket(www);
			// OnGetRemainCashResult returns 0 on success; its text goes to the caller either way.
			if(m_parser.OnGetRemainCashResult(receiveString, out strError) == 0)
			{
				if(del != null)
					del(true, strError);
			}
			else
			{
				del(false, strError);
			}
		}
		else
		{
			if(del != null)
				del(false, strError);
		}
	}
	
	public void DoItemPurchase(int itemID, int price, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.PurchaseItem();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "FORMAT",			"XML"				);
		Tools.AddParam( www, "USERID",			GetGlobalMgr().m_myInfo.m_no	);
		// The purchase sends the user's name and character number along with the item and price.
		Tools.AddParam( www, "USERNAME",		GetGlobalMgr().m_myInfo.m_name	);
		Tools.AddParam( www, "ITEMID",			itemID			);
		Tools.AddParam( www, "GAMECODE",		GameDefine.PAY_LETTER_CODE	);
		Tools.AddParam( www, "CHARGEMENT",		price			);
		Tools.AddParam( www, "CHARACTER", 		GetGlobalMgr().m_myCharInfo.m_characterNo	);
		Tools.AddParam( www, "GAMESERVERNAME",	"Indonesia"	);
		Tools.AddParam( www, "IPADDR",			"203.0.113.10"	);
		// The hash input is user number, item ID, code, price and key, joined in that order.
		// Changing the order or the string form of any part changes the hash the server compares.
		Tools.AddParam( www, "BILLPARAM",	(Tools.SHA256(GetGlobalMgr().m_myInfo.m_no + itemID.ToString() + GameDefine.PAY_LETTER_CODE + price.ToString() + GameDefine.PAY_LETTER_KEY))	);
		
		m_downLoader.Download( pageUrl, onPayLetterItemPurchase, www, delSeq);
	}
	
	public void onPayLetterItemPurchase(bool bSuccess, WWW www, int delSeq)
	{
		string		strError		= string.Empty;
		delReturn del				= GetDel( delSeq );
		
		if(bSuccess == true)
		{
			string receiveString = Tools.GetPacket(www);
			// The purchase reply is parsed with the same OnGetRemainCashResult call as the balance
			// query.
			if(m_parser.OnGetRemainCashResult(receiveString, out strError) == 0)
			{
				if(del != null)
					del(true, strError);
			}
			else
			{
				del(false, strError);
			}
		}
		else
		{
			if(del != null)
				del(false, strError);
		}
	}
	
	public void DoCanclePurchase(int chargeNum, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		int delSeq		= AddDel(del);
		
		string 		pageUrl	= ServerInfo.PurchaseItem();
		
		WWWForm www = new WWWForm();
		
		Tools.AddParam( www, "FORMAT",			"XML"				);
		Tools.AddParam( www, "USERID",			GetGlobalMgr().m_myInfo.m_no	);
		Tools.AddParam( www, "CHARGENO",		chargeNum	);
		// The hash input here is user number, charge number and key, in that order.
		Tools.AddParam( www, "BILLPARAM", (Tools.SHA256(GetGlobalMgr().m_myInfo.m_no.ToString() + chargeNum + GameDefine.PAY_LETTER_KEY)));
		
		m_downLoader.Download( pageUrl, onPayLetterItemPurchase, www, delSeq);
	}	
	
	/// <summary>
	/// Same shape as onPayLetterItemPurchase: parses the reply with OnGetRemainCashResult and
	/// reports its text.
	/// </summary>
	public void OnPayLetterPurchaseCancle(bool bSuccess, WWW www, int delSeq)
	{
		string		strError		= string.Empty;
		delReturn del				= GetDel( delSeq );
		
		if(bSuccess == true)
		{
			string receiveString = Tools.GetPacket(www);
			if(m_parser.OnGetRemainCashResult(receiveString, out strError) == 0)
			{
				if(del != null)
					del(true, strError);
			}
			else
			{
				del(false, strError);
			}
		}
		else
		{
			if(del != null)
				del(false, strError);
		}
	}
}
