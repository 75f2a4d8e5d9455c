/*
 * Shop popup that switches between shop panels indexed by ShopType.ST values. It also opens side
 * views for daily quest rewards and free gems. ShowPopup runs Init, which registers with
 * GlobalMgr, sets up the canvas, binds the buttons and links each panel to this popup; it then
 * passes the mode to m_selector. Closing moves the object out of view rather than destroying it,
 * so the same instance can be reopened. The side views are found by name, shown or hidden by
 * moving them, and while one is open the shop sprite is deactivated. The reward result popups
 * bring the sprite back through ShowShopPopup.
 */
using System.Collections;
using UnityEngine;

public class PopupShop : UIPopup {
	public static class SHOP_MODE { public const int SM_GEM = (int)ShopType.ST.CASH, SM_TIME = (int)ShopType.ST.COIN, SM_ENERGY = (int)ShopType.ST.LIFE, SM_VIP = (int)ShopType.ST.VIP; }
	public ShopSelector m_selector;
	/// <summary>
	/// Only indices from MULTI_SKILL up to MAX - 1 are set up or shown here.
	/// </summary>
	public UIShop[] m_shop = new UIShop[(int)ShopType.ST.MAX];
	public int m_mode;
	
	private GlobalMgr m_global;
	private ClientMgr m_client;
	
	public Animation m_ani;
	private delReturn m_del;
	
	public SimpleSprite popupShop;
	private GameObject m_DailyAttendance;
	private GameObject m_Daily_List_Panel;
	private GameObject m_DailyAttendance_List;
	private GameObject m_AdFreeGem_Popup;
	public UIButton m_DailyQuestBtn;
	public UIButton m_FreeGemBtn;
	public Canvas canvas;

    public int m_differenceInDays;
    public int m_differenceInHour;


	/// <summary>
	/// Calls Init every time, so each reopen registers with the popup stack again and rebinds the
	/// buttons. A null trans uses zDeltaPos as the world z. Modes below MULTI_SKILL are raised to
	/// MULTI_SKILL.
	/// </summary>
	public void ShowPopup (
		int shopType, 
		Transform trans, 
		float zDeltaPos, 
		delReturn del = null
	) {
		
		Init();
				
		// popup sound
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		
		
		if (trans == null) {
			transform.position = new Vector3(0f, 0f, zDeltaPos);
			
		} else {
			transform.position = new Vector3(0f, 0f, trans.position.z + zDeltaPos);
		}
		
		// ani
		m_ani.Play("PopupAppearVertical");
		if (shopType < (int)ShopType.ST.MULTI_SKILL) shopType = (int)ShopType.ST.MULTI_SKILL;
		SetMode(shopType);
		
		m_del = del;

		
	}
	private void Init() {
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		// popup
		m_global.AddPopup(this);
		canvas.renderMode = RenderMode.WorldSpace;		

		// FindObjectOfType returns whichever active Camera it finds first, so which camera is used
		// depends on the scene.
		canvas.worldCamera = FindObjectOfType(typeof (Camera)) as Camera;

		// The buttons call these methods by name, so the strings must match the public method
		// names below.
		m_DailyQuestBtn.scriptWithMethodToInvoke = this;
		m_FreeGemBtn.scriptWithMethodToInvoke = this;
		m_DailyQuestBtn.methodToInvoke = "SilverModeFreeGem_List_Show";
		m_FreeGemBtn.methodToInvoke = "AdFreeGem_Popup_Show";
		
		
		for(int i=(int)ShopType.ST.MULTI_SKILL; i<(int)ShopType.ST.MAX; i++) {
			m_shop[i].SetParent(this);
		}

    }
	
	/// <summary>
	/// Hands the mode to m_selector; the panels are switched in OnSelect.
	/// </summary>
	public void SetMode(int mode) {
		m_selector.OnSelect(mode);
	}
	
	/// <summary>
	/// Shows only the panel whose index equals mode. A mode outside MULTI_SKILL to MAX - 1 hides
	/// every panel in that range.
	/// </summary>
	public void OnSelect(int mode) {
		 
		m_mode = mode;
		
		for(int i=(int)ShopType.ST.MULTI_SKILL; i<(int)ShopType.ST.MAX; i++) {
			m_shop[i].Show(m_mode == i);
		}
		
		
	}
	
	
	
	
	public override void OnEscape () {
		OnClose();
		return;
	}
	/// <summary>
	/// Sound, animation and removal from the popup stack happen at once. The close coroutine hides
	/// the object after 0.5 seconds and then calls m_del.
	/// </summary>
	public void OnClose() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_ani.Play("PopupDisappearVertical");
		m_global.PopPopup();
		StartCoroutine(close());

		
	}
	
	/// <summary>
	/// Moving the object far along z keeps this instance alive for the next ShowPopup.
	/// </summary>
	public void Hide() {
		transform.position = new Vector3(0f, 0f, -10000f);
	}
	
	
	IEnumerator close() {
		         
		yield return new WaitForSeconds(0.5f);

		Hide();
		
		if (m_del != null) m_del();
	}
	
	/// <summary>
	/// Unity passes false when the app resumes, and the character info is then refreshed with no
	/// callback. m_client stays null until Init has run.
	/// </summary>
	void OnApplicationPause(bool paused)
    {
        if (! paused)
        {
            if (m_client != null)
            {
                m_client.DoRefreshCharInfo(null);
            }
        }
    }

        public void DailyQuest () {
             Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
             SilverModeFreeGem_List_Show();
   
        }



        /// <summary>
        /// Hides the list before sending. Whichever result comes back shows an OK popup whose reply
        /// calls ShowShopPopup to restore the shop sprite.
        /// </summary>
        public void OnMemberAttend_Friends_Reward()
        {
            SilverModeFreeGem_List_Hide();

            m_client.DoMemberAttend(2, new ClientMgr.delReturn(OnMemberAttend_Friends_RewardResult));
            
        }

        public void OnMemberAttend_Friends_RewardResult(bool bSuccess, string strError)
        {
            if (bSuccess)
            {
               
                SilverModeFreeGem_List_Hide();
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
                                                   "Terimakasih",
                                                   ShowShopPopup,
                                                   this.transform,
                                                   10f
                                                   );

            }
            else
            {
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), ShowShopPopup, this.transform, 10f);
            }
        }

        /// <summary>
        /// The reward is requested only at 5 or more friend quests; 0 to 4 shows a message instead.
        /// A negative count matches neither branch, so nothing is sent or shown.
        /// </summary>
        public void OnMemberAttend_Daily5_quest_friend_Count_Reward()
        {
        SilverModeFreeGem_List_Hide();

            if (m_global.m_myCharInfo.m_daily_quest_friend_count >= 5)
            {
                m_client.DoMemberAttend(5, new ClientMgr.delReturn(OnMemberAttend_Daily5_quest_friend_Count_RewardResult));
            }
            else if (m_global.m_myCharInfo.m_daily_quest_friend_count >= 0 && m_global.m_myCharInfo.m_daily_quest_friend_count<5)
            {
                SilverModeFreeGem_List_Hide();
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
                                                   "Kamu belum menyelesaikan quest",
                                                   ShowShopPopup,
                                                   this.transform,
                                                   10f
                                                   );
            }
        }




        public void OnMemberAttend_Daily5_quest_friend_Count_RewardResult(bool bSuccess, string strError)
        {
            if (bSuccess)
            {

                SilverModeFreeGem_List_Hide();
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
                                                   "Kamu menerima hadiah daily quest",
                                                   ShowShopPopup,
                                                   this.transform,
                                                   10f
                                                   );

            }
            else
            {
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), ShowShopPopup, this.transform, 10f);
            }
        }

        /// <summary>
        /// Same pattern as the friend reward, with a threshold of 10 silver mode quests.
        /// </summary>
        public void OnMemberAttend_Daily10_Silver_Reward()
        {
            SilverModeFreeGem_List_Hide();

            if (m_global.m_myCharInfo.m_daily_quest_silver_mode >= 10)
            {
                m_client.DoMemberAttend(3, new ClientMgr.delReturn(OnMemberAttend_Daily10_Silver_RewardResult));
            }
            else if (m_global.m_myCharInfo.m_daily_quest_silver_mode >= 0 && m_global.m_myCharInfo.m_daily_quest_silver_mode < 10)
            {
                SilverModeFreeGem_List_Hide();
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
                                                   "Kamu belum menyelesaikan quest",
                                                   ShowShopPopup,
                                                   this.transform,
                                                   10f
                                                   );
            }
        }




        public void OnMemberAttend_Daily10_Silver_RewardResult(bool bSuccess, string strError)
        {
            if (bSuccess)
            {

                SilverModeFreeGem_List_Hide();
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
                                                   "Kamu menerima hadiah daily quest",
                                                   ShowShopPopup,
                                                   this.transform,
                                                   10f
                                                   );

            }
            else
            {
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), ShowShopPopup, this.transform, 10f);
            }
        }



        /// <summary>
        /// Same pattern again, with a threshold of 15 silver mode quests.
        /// </summary>
        public void OnMemberAttend_Daily15_Silver_Reward()
        {
            SilverModeFreeGem_List_Hide();

            if (m_global.m_myCharInfo.m_daily_quest_silver_mode >= 15)
            {
                m_client.DoMemberAttend(4, new ClientMgr.delReturn(OnMemberAttend_Daily15_Silver_RewardResult));
            }
            else if (m_global.m_myCharInfo.m_daily_quest_silver_mode >= 0 && m_global.m_myCharInfo.m_daily_quest_silver_mode < 15)
            {
                SilverModeFreeGem_List_Hide();
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
                                                   "Kamu belum menyelesaikan quest",
                                                   ShowShopPopup,
                                                   this.transform,
                                                   10f
                                                   );
            }
        }




        public void OnMemberAttend_Daily15_Silver_RewardResult(bool bSuccess, string strError)
        {
            if (bSuccess)
            {

                SilverModeFreeGem_List_Hide();
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
                                                   "Kamu menerima hadiah daily quest",
                                                   ShowShopPopup,
                                                   this.transform,
                                                   10f
                                                   );

            }
            else
            {
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), ShowShopPopup, this.transform, 10f);
            }
        }



        /// <summary>
        /// Ignores the answer and reactivates the shop sprite that the list views deactivated.
        /// </summary>
        private void ShowShopPopup(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
        {
           popupShop.gameObject.SetActive(true);                                           
        }               

        /// <summary>
        /// GameObject.Find only returns active objects, so this list is never deactivated. Showing
        /// moves it to the origin and hiding moves it to y 1500, and it stays active either way.
        /// </summary>
        public void SilverModeFreeGem_List_Show()
        {
            popupShop.gameObject.SetActive(false);            

            m_DailyAttendance_List = GameObject.Find("DailyAttendance_List");
            m_DailyAttendance_List.SetActive(true);
            Vector3 v3 = new Vector3(0f, 0f, 0f);
            m_DailyAttendance_List.transform.position = v3;
        }

        /// <summary>
        /// Leaves the shop sprite inactive. The reward flows restore it through ShowShopPopup once
        /// their message is acknowledged.
        /// </summary>
        public void SilverModeFreeGem_List_Hide()
        {
          
            m_DailyAttendance_List = GameObject.Find("DailyAttendance_List");
            m_DailyAttendance_List.SetActive(true);
            Vector3 v3 = new Vector3(0f, 1500f, 0f);
            m_DailyAttendance_List.transform.position = v3;
        }

        public void AdFreeGem_Popup_Show()
        {
            popupShop.gameObject.SetActive(false);                        

            m_AdFreeGem_Popup = GameObject.Find("FreeGem_List");
            m_AdFreeGem_Popup.SetActive(true);
            Vector3 v3 = new Vector3(0f, 0f, 0f);
            m_AdFreeGem_Popup.transform.position = v3;
        }

        /// <summary>
        /// Unlike SilverModeFreeGem_List_Hide, this restores the shop sprite directly. It keeps the
        /// free gem view active so later Find calls still succeed.
        /// </summary>
        public void AdFreeGem_Popup_Hide()
        {            
            popupShop.gameObject.SetActive(true);

           m_AdFreeGem_Popup = GameObject.Find("FreeGem_List");
            m_AdFreeGem_Popup.SetActive(true);
            Vector3 v3 = new Vector3(0f, 1500f, 0f);
            m_AdFreeGem_Popup.transform.position = v3;
        }

	public delegate void delReturn();
}
