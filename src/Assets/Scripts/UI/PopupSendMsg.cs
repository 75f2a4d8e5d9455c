using System.Collections;
using System.Collections.Generic;
using UnityEngine; 

/// <summary>
/// Popup send msg.
/// </summary>
public class PopupSendMsg : UIPopup 
{
	// Member 2
	public GameObject m_goPopup;					/// 팝업창
	
	// Member 3
	public SpriteText m_txtPrice;					/// 가격
	
	// Member 4
	public UIButton m_btnOK;						/// 확인 버튼
	public UIButton m_btnCancel;					/// 취소 버튼
	
	// Member 5
	public SimpleSprite m_textArea;					/// 텍스트 위치 잡기
	
	/// rect
	private Rect m_rcTextArea = new Rect();
	
	// GUI Skin
	private GUISkin m_guiSkin;						/// GUI 스킨
	
	/// 스트링
	private string m_inputString = string.Empty;
	
	/// <summary>
	/// Gates OnGUI, so the text area is drawn only while this is true. It is off while a small
	/// popup or the close animation is up, and comes back 0.3 s after a reply.
	/// </summary>
	private bool m_bShowInput;						/// 입력창 보여줄건지
	/// <summary>
	/// Makes OnClose run once, so PopPopup and the destroy coroutine never repeat.
	/// </summary>
	private bool m_bClosing;						/// 닫는 중
	private GlobalMgr m_global;
	private ClientMgr m_client;
	private Config m_config;
	
	private long m_targetUserNo;
	
	// 초대창의 오브젝트
	private PopupInviteFriendfinished m_parent;		/// 부모창

	// 숨김 여캐 스프라이트
	public PackedSprite m_imgFemaleFree;			/// 숨김 여캐 
	
	/// 시작
	private void Start()
	{
		// 팝업 창을 우선 축소
		m_goPopup.transform.localScale = new Vector3(0f, 0f, 1f);
		
		// init
		Init();
		
		// OPen
		StartCoroutine(coOpen());
	}
	
	/// 보여줄 준비
	public void Show(long targetUserNo, PopupInviteFriendfinished parent, Transform transParent, float zDelta)
	{
		// 초기화
		m_targetUserNo = targetUserNo;
		
		// set parent
		m_parent = parent;
		
		// transform
		this.transform.position = new Vector3(0f, 0f, transParent.position.z + zDelta);
	}
	
	/// Init
	private void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_config = Config.instance;
		
		// GUI
		GUISkinManager skinMgr = GUISkinManager.GetMgr();
		m_guiSkin = skinMgr.m_skinInput;
	
		// 금액 Sale 일 때
		int memo_price = 0;
		
		// Sets the displayed price only; the sale price applies when SEND_MEMO_IN_SALE is set.
		if(m_config.SEND_MEMO_IN_SALE)
		{
			memo_price = m_config.SEND_MEMO_SALED_PRICE;
		}
		else
		{
			memo_price = m_config.SEND_MEMO_PRICE;
		}
		
		// 가격
		m_txtPrice.Text = memo_price.ToString();
		
		// delegate
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnCancel.scriptWithMethodToInvoke = this;
		
		// method Name
		m_btnOK.methodToInvoke = "OnOK";
		m_btnCancel.methodToInvoke = "OnCancel";
		
		// 여캐?
		m_imgFemaleFree.Hide(m_global.m_myInfo.m_gender == 0);
		
		m_global.AddPopup(this);
	}
	
	/// 확인 버튼
	public void OnOK()
	{
		// 입력 문자가 없으면...
		if(m_inputString.Length <= 0)
		{
			// Empty input sends nothing. The error reply brings the text area back after 0.3 s.
			m_bShowInput = false;
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(2900101), 
				new UICommonPopupSmall.OnReply(OnErrorReply), transform, -5f);
			return;
		}
		
		// show input = false
		m_bShowInput =  false;
		
		// 송출
		Tools.ShowPopupLoading(transform, -5f);
		// Show must have set m_targetUserNo and m_parent beforehand, because the success path
		// calls m_parent.
		m_client.DoSendMemo(m_global.m_myInfo, m_global.m_myCharInfo, m_targetUserNo, m_inputString, new ClientMgr.delReturn(OnSendMemoResult));
	}

	/// 쪽지 송출
	public void OnSendMemoResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		// 성공이면...
		if(bSuccess)
		{
			// 부모창에서 쪽지보내기 성공시 창 열가
			m_parent.OnSendMsgSuccess();
			
			// 보냈다는 창을 생성하라
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2019000), null, transform, -5f);
			
			// close
			OnClose();
		}
		else
		{
			// 하트없음이면... 상점열기 버튼 생성
			switch(strError)
			{
			// Only this code gets a yes/no. Both cases reply to OnGoShopReply, where any answer
			// but PAT_YES restores the input.
			case "-2019101":
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, 
					Tools.GetErrorMsg(strError), new UICommonPopupSmall.OnReply(OnGoShopReply), transform, -5f);
				break;
			default:
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, 
					Tools.GetErrorMsg(strError), new UICommonPopupSmall.OnReply(OnGoShopReply), transform, -5f);
				break;
			}
		}
	}
	
	/// 상점 열기
	public void OnGoShopReply(UICommonPopupSmall.POPUP_ANSWER_TYPE type)
	{
		switch(type)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			Tools.ShowShopPopup(2, transform, -5f, null);
			
			// close
			OnClose();
			break;
		default:
			// show input 재 설정
			StartCoroutine(coShowGUI());
			break;
		}
	}
	
	/// 에러 밭음
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		StartCoroutine(coShowGUI());
	}
	
	/// show gui
	private IEnumerator coShowGUI()
	{
		yield return new WaitForSeconds(0.3f);
		m_bShowInput = true;
	}
	
	/// 취소 버튼
	public void OnCancel()
	{
		OnClose();
	}
	
	/// close
	private void OnClose()
	{
		if(m_bClosing) return;
		m_bClosing = true;
		m_bShowInput = false;
		m_global.PopPopup();
		StartCoroutine(coClose());
	}
	
	/// GUI
	private void OnGUI()
	{
		if(m_bShowInput == false)
		{
			return;
		}
		
		GUI.skin = m_guiSkin;
		// Input is capped at 300 characters.
		m_inputString = GUI.TextArea(m_rcTextArea, m_inputString, 300);
	}

	/// open 시키는 코루틴
	private IEnumerator coOpen()
	{
		// 팝업창 연출
		m_goPopup.animation.Play("Appear4Way");
		
		// 대기
		yield return new WaitForSeconds(0.5f);
		
		// rect 설정
		m_rcTextArea = Tools.GetSpriteGUIRect(m_textArea);
		
		// The rect is taken after the 0.5 s appear animation, once the popup is no longer at the
		// zero scale set in Start. Input is enabled only then.
		m_bShowInput = true;
	}
	
	/// Close팝업
	private IEnumerator coClose()
	{
		m_goPopup.animation.Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		
		// Destroyed only after the 0.5 s disappear animation has played.
		DestroyImmediate(this.gameObject);
	}
	
	/// 탈출 버튼
	public override void OnEscape()
	{
		OnClose();
	}
}
