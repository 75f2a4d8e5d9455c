/*
 * Lets the player choose how much candy to give another user and shows what it costs in gems.
 * ShowPopup stores the target and the close callback and places the popup. Unity then runs Start,
 * which calls Init to read shared state from GlobalMgr, bind the buttons by method name and draw
 * the counters. The add buttons go through OnAdd, which changes the counts and redraws them.
 * OnGive sends the request, and OnGiveResult posts a chat message when it succeeds.
 */
using System.Collections;

using UnityEngine;

public class PopupGiveCandy : UIPopup {

	public const int MAX_GIVE_COUNT = 999999;
	public const int MAX_GIVE_CIPHER = 6;
	public const int MAX_GEM_CIPHER = 6;
	public const int MAX_ADD_COUNT_BUTTON = 5;
	public GameObject m_goPopup;


	public GameObject m_anchorNumGive;
	public PackedSprite[] m_numGive = new PackedSprite[MAX_GIVE_CIPHER];
	public PackedSprite m_dotGive;
	public PackedSprite[] m_numMyGem = new PackedSprite[MAX_GEM_CIPHER];
	public PackedSprite m_dotMyGem;
	public PackedSprite[] m_numUseGem = new PackedSprite[MAX_GEM_CIPHER];
	public PackedSprite m_dotUseGem;

	public UIButton[] m_btnAddCount = new UIButton[MAX_ADD_COUNT_BUTTON];

	public float CANDY_PRICE = 1f;

	private int m_useGemCount;
	private int m_giveCandyCount;

	public UIButton m_btnCancel;
	public UIButton m_btnGive;
	public UIButton m_btnClose;

	private GlobalMgr m_global;
	private UserInfo  m_myInfo;
	private UserInfo  m_targetUser;
	private CharacterInfo m_myCharInfo;
	private ClientMgr m_client;
	
	public delOnPopupClose m_delPopupClose;

	private ItemInfo m_candyItemInfo;
	
	/// <summary>
	/// Step for each add button, indexed like OnAdd_N. Index 0 is never added; it resets the counts
	/// instead, so this array needs MAX_ADD_COUNT_BUTTON entries.
	/// </summary>
	static readonly int[] m_addCount = {
										0,
										100,
										500,
										1000,
										5000
									};
	
	
	void Start() {
		Init();
		
		// popup sound
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		
		
		// popup
		m_goPopup.animation.Play("Appear4Way");
		
		m_global.AddPopup(this);

	}
	
	/// <summary>
	/// Stores fields and positions the popup only. Start has not run yet when this is called
	/// straight after instantiation, so nothing from Init is available here.
	/// </summary>
	public void ShowPopup(
		UserInfo targetUser,
		Transform transParent,
		float zDelta,
		delOnPopupClose delClose
	) {
		
		m_targetUser = targetUser;

		transform.position = new Vector3(0f, 0f, transParent.position.z + zDelta);
		
		
		m_goPopup.transform.localScale = new Vector3(0f,	0f,	1f);
		
		m_delPopupClose = delClose;
	}
	
	private void Init() {
		m_global = GlobalMgr.instance;
		m_myInfo = m_global.m_myInfo;
		m_myCharInfo = m_global.m_myCharInfo;
		m_client = m_global.GetClientMgr();

		m_candyItemInfo = m_global.m_itemShopInfo.CANDY_ITEM_INFO;
		
		// Gems per candy. Example: 100 candies priced at 50 gems gives 0.5. This replaces the
		// inspector value of CANDY_PRICE.
		CANDY_PRICE = (float)m_candyItemInfo.m_price / (float)m_candyItemInfo.m_count;

		// Each button calls the method named by its string, so renaming OnCancel, OnGive,
		// ClosePopup or OnAdd_N breaks these bindings.
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnCancel.methodToInvoke = "OnCancel";

		m_btnGive.scriptWithMethodToInvoke = this;
		m_btnGive.methodToInvoke = "OnGive";

		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "ClosePopup";
		
		
		m_giveCandyCount = 0;
		m_useGemCount = (int)(m_giveCandyCount * CANDY_PRICE);
		
		
		for (int i=0; i<MAX_ADD_COUNT_BUTTON; i++) {
			m_btnAddCount[i].scriptWithMethodToInvoke = this;
			m_btnAddCount[i].methodToInvoke = "OnAdd_"+i;	
		}
		
		
		UpdateCandyInfo();
	
	}
	
	/// <summary>
	/// Index 0 clears both counts. Any other index adds its step only if the total stays within
	/// MAX_GIVE_COUNT: from 999000, +500 gives 999500, but +1000 is ignored. An ignored step still
	/// plays the sound and redraws. At 0.5 gems per candy, 500 candies cost 250 gems after
	/// truncation to int.
	/// </summary>
	private void OnAdd(int seq) {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		if( 0 == seq){
			m_giveCandyCount = 0;
			m_useGemCount = 0;
		}else if(m_giveCandyCount + m_addCount[seq] <= MAX_GIVE_COUNT) {
			m_giveCandyCount += m_addCount[seq];
			m_useGemCount = (int)(m_giveCandyCount * CANDY_PRICE);
		}
		
		
		UpdateCandyInfo();
	}
	
	private void UpdateCandyInfo() {
		float maxCipher = 0f;

		maxCipher = Tools.GetMaxCipher(m_giveCandyCount);
		m_dotGive.Hide(maxCipher < 3f);
		// Shifts the candy digits by 0.14 per cipher. A cipher count of 4 puts the anchor at -0.68
		// + 0.56 = -0.12.
		m_anchorNumGive.transform.localPosition = new Vector3(-0.68f + 0.14f * maxCipher, 0f , -0.1f);
		Tools.DrawSpriteNum(m_giveCandyCount, MAX_GIVE_CIPHER, m_numGive, false);
		
		maxCipher = Tools.GetMaxCipher(m_myCharInfo.m_assetInfo.m_cash);
		m_dotMyGem.Hide(maxCipher < 3f);
		
		Tools.DrawSpriteNum(m_myCharInfo.m_assetInfo.m_cash, MAX_GEM_CIPHER, m_numMyGem, false);
		
		
		
		maxCipher = Tools.GetMaxCipher(m_useGemCount);
		m_dotUseGem.Hide(maxCipher < 3f);
		Tools.DrawSpriteNum(m_useGemCount, MAX_GEM_CIPHER, m_numUseGem, false);		

	}

	public void OnAdd_0(){OnAdd(0);}
	public void OnAdd_1(){OnAdd(1);}
	public void OnAdd_2(){OnAdd(2);}
	public void OnAdd_3(){OnAdd(3);}
	public void OnAdd_4(){OnAdd(4);}

	
	public void OnGive() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		if (m_giveCandyCount == 0) {
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, 
											   Tools.GetErrorMsg((-7100001)), 
											   null, 
											   this.transform, 
											   -1f
											   );
			return;
		}
		
		Tools.ShowPopupLoading(this.transform, -1f);

		// Integer division turns candies into item units: with 100 per unit, 600 candies sends 6.
		m_client.DoGiveCandy(m_targetUser, m_candyItemInfo, m_giveCandyCount / m_candyItemInfo.m_count, new ClientMgr.delReturn(OnGiveResult));
	}
	public void OnGiveResult(bool bSuccess, string errCode) {
		Tools.ClosePopupLoading();
		
		if (bSuccess) {
			string chatContent = Tools.GetErrorMsg(7100000);
			chatContent = chatContent.Replace("#FROM#", m_global.m_myInfo.m_name);
			chatContent = chatContent.Replace("#TO#", m_targetUser.m_name);
			chatContent = chatContent.Replace("#COUNT#", m_giveCandyCount.ToString());

			m_client.DoSendChat(m_targetUser.m_no, chatContent, m_myInfo.m_name, 0, 1, null);
			
			ClosePopup();
		} else {
			// One error code gets a yes/no popup that is handled by OnErrorReply. Other codes show
			// an OK message and leave this popup open.
			switch(errCode) {
				case "-2019501" :
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, 
													   Tools.GetErrorMsg("-2019501"), 
													   OnErrorReply, 
													   this.transform, 
													   -5f
													   );
					break;
				default :
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, 
													   Tools.GetErrorMsg(errCode), 
													   null, 
													   this.transform, 
													   -5f
													   );
					break;
			}
		}
		
	}
	public void OnErrorReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		switch (answer) {
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES :
				PopupShop popupShop = Tools.ShowShopPopup(2, this.transform, -1f, null);
				
				ClosePopup();
				break;
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO :
				break;
		}
		
	}
	
	public void OnCancel() {
		ClosePopup();
	}
	
	
	public void ClosePopup() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		StartCoroutine(coClosePopup());
	}
	
	
	/// <summary>
	/// Leaves the popup stack at once, then waits 0.3 seconds for the close animation. It calls
	/// m_delPopupClose before destroying the object.
	/// </summary>
	IEnumerator coClosePopup() {
		m_global.PopPopup();
		
		m_goPopup.animation.Play("Disappear4Way");
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		
		yield return new WaitForSeconds(0.3f);
	
		
		if (m_delPopupClose != null) {
			m_delPopupClose();
		}
		DestroyImmediate(gameObject, false);
	}

	
	
	public override void OnEscape() {
		ClosePopup();
		return;
	}

	
	public delegate void delOnPopupClose ();
}
