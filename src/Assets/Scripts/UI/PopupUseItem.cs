/*
 * Offers to clear the remaining stone blocks after a game, using owned items and paying coins for
 * any shortfall. Show activates the object, runs Init to find and wire the child buttons and cache
 * the global managers, then runs Set to compute and display the item and coin cost. OnUse sends
 * that cost through ClientMgr.DoUseItem; on success the popup closes and GameMgr clears the
 * blocks. OnCancel closes the popup and asks GameMgr for the result screen. A failed purchase can
 * lead to the gold shop, and OnShopClosed recomputes the cost afterward.
 */
using UnityEngine;

/// <summary>
/// 남은 돌블록 폭파 아이템 사용 팝업
/// </summary>
public class PopupUseItem : MonoBehaviour 
{
	/// <summary>
	/// Surcharge factor applied to the price of each block that owned items do not cover.
	/// </summary>
	private const float MULTI_RATE = 1.1f;
	
	public SpriteText m_txtMybombCount; 		/// 재고 수정
	public SpriteText m_txtMyCoin;				/// 보유 코인
	public SpriteText m_txtRemainBlockCount;	/// 남은 돌갯수
	public SpriteText m_txtNeedCoin;			/// 모두 폭파에 필요한 코인
	
	public UIThumbNail m_uiThumbNail;
	
	public UIButton m_btnCancel;
	public UIButton m_btnUse;
	public UIButton m_btnViewEvent;
	
	public GameMgr m_gameMgr;
	private GlobalMgr m_global;
	private ClientMgr m_client;
	private UserInfo m_myInfo;
	private CharacterInfo m_myCharInfo;
	
	private int m_needCoin;						/// 필요 코인
	public int m_useItem;						/// 사용 아이템 수
	public int m_useCoin;						/// 사용 코인 수
	
	private string m_strError;					/// 에러메시지
	
	private int m_remainBlock;					/// 남은 돌블록
	
    /// <summary>
    /// Init
    /// </summary>
    private void Init()
	{
		// Find
		m_btnCancel = transform.FindChild("4_btnCancel").GetComponent<UIButton>();
		// Children are looked up by these exact object names on every Show; if one is renamed,
		// FindChild returns null and the GetComponent call throws.
		m_btnUse = transform.FindChild("5_btnUse").GetComponent<UIButton>();
		m_btnViewEvent = transform.FindChild("6_btnViewEventDetail").GetComponent<UIButton>();
		
		// delegate
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnUse.scriptWithMethodToInvoke = this;
		m_btnViewEvent.scriptWithMethodToInvoke = this;
		
		// method Name
		m_btnCancel.methodToInvoke = "OnCancel";
		m_btnUse.methodToInvoke = "OnUse";
		m_btnViewEvent.methodToInvoke = "OnViewEventDetail";
		
		// reference
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_myInfo = m_global.m_myInfo;
		m_myCharInfo = m_global.m_myCharInfo;
	}
	
	/// Start
	private void Start()
	{
		// The popup starts collapsed on Y and inactive; Show reactivates it.
		transform.localScale = new Vector3(1f, 0f, 1f);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Show
	/// </summary>
	public void Show(int remainBlock, Texture2D tex)
	{
		gameObject.SetActive(true);
		m_uiThumbNail.Set(tex);
		// Init runs after activation and before Set, because Set needs the cached m_global and
		// m_myCharInfo.
		Init();
		
		m_remainBlock = remainBlock;
		Set();
		Tools.ClearMemory();
		animation.Play();
	}

	/// <summary>
	/// Set
	/// </summary>
	public void Set()
	{
		// When the blocks outnumber the first ITEM entry's count, all owned items are used and the
		// rest is paid in coins. For example, 10 blocks, 4 items and a unit price of 100 give
		// m_needCoin = (int)(6 × 100 × 1.1) = 660 and m_useItem = 4. Otherwise m_useItem equals
		// the block count and no coin is needed.
		if(m_remainBlock > m_myCharInfo.m_itemAsset.ITEM[0].m_count)
		{
			ItemInfo item = m_global.m_itemShopInfo.GetItem(ItemShopInfo.SHOP_GROUP_ITEM, 0);
			m_needCoin = (int)((m_remainBlock - m_myCharInfo.m_itemAsset.ITEM[0].m_count) * item.m_unitPrice * MULTI_RATE);
			m_useItem = m_myCharInfo.m_itemAsset.ITEM[0].m_count;
			m_useCoin = m_needCoin;
		}
		else
		{
			m_useItem = m_remainBlock;
			m_useCoin = 0;
			m_needCoin = 0;
		}
		
		m_txtMybombCount.Text = Tools.FormatNumber(m_myCharInfo.m_itemAsset.ITEM[0].m_count);
		m_txtMyCoin.Text = Tools.FormatNumber(m_myCharInfo.m_assetInfo.m_coin);
		m_txtRemainBlockCount.Text = Tools.FormatNumber(m_remainBlock);
		m_txtNeedCoin.Text = Tools.FormatNumber(m_needCoin);
	}

	/// <summary>
	/// Close
	/// </summary>
	private void Close()
	{
		gameObject.SetActive(false);
	}
	
	/// Cancel Button
	public void OnCancel()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);	
		Close();
		m_gameMgr.ShowResult();
	}
	
	/// OnUse Button
	public void OnUse()
	{
		// play
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);	
		
		/// refresh
		Tools.ShowPopupLoading(transform, -10f);	
		// Sends the coin and item amounts computed by Set; the other two arguments are fixed at 0.
		m_client.DoUseItem(m_useCoin, 0, m_useItem, 0, new ClientMgr.delReturn(OnUseResult));	
	}
	
	/// Result of OnUse
	public void OnUseResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		
		// is success?
		if(bSuccess)
		{
			// 성공이면...
			Close ();
			// Only a successful request tells GameMgr to clear the blocks.
			m_gameMgr.ClearRemainBlock();
		}
		else
		{
			// 실패이면...
			m_strError = strError;
			string err = Tools.GetErrorMsg(strError);
			
			switch(m_strError)
			{
			// Only this error code gets a yes/no prompt; a YES in OnErrorReply opens the gold
			// shop.
			case "-2011501":
				// show popup
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, err, 
					new UICommonPopupSmall.OnReply(OnErrorReply), transform, -10f);
				break;
			default:
				// show popup
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, err, 
					new UICommonPopupSmall.OnReply(OnErrorReply), transform, -10f);
				break;
			}
		}
	}
	
	/// OnErrorReply
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			switch(m_strError)
			{
			case "-2011501":
				// show shop
				PopupShop shop = Tools.ShowShopPopup(UIShop.SHOP_TYPE.ST_GOLD, transform, -10f, new PopupShop.delReturn(OnShopClosed));
				break;
			}
			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}
	
	/// 사진 클릭시
	public void OnPhotoClick()
	{
		// 큰사진 다운받을건지 리턴
		UserInfo user = m_global.m_targetUser;
		// The target user's high quality URL comes first, then the big one.
		string[] strURLs = new string[2] { user.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_HIGH_QUALITY),
			user.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_BIG) };

		Tools.ShowPhotoPopup(null, transform, -15f, strURLs, false, false, string.Empty);
	}
	
	/// 이벤트 보기
	public void OnViewEventDetail()
	{
		Application.OpenURL("https://social.example/gamepage");
	}
	
	/// 상점이 닫혔을 때 호출된다.
	public void OnShopClosed()
	{
		// Reruns the cost calculation so the coin and item figures reflect any purchase made in
		// the shop.
		Set();
	}
}
