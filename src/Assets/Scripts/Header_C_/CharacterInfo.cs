/*
 * Holds one player's account state and fills it from server XML responses, one parser method per
 * response type. Each parser scans child elements by name and ignores names it does not handle.
 * SetCharacter and FaceBook_Event read the same element names into the asset, item and flag
 * fields. They also write push settings to the shared Setting singleton, save it, and move server
 * timestamps onto the local clock using the server_now_time element. The smaller parsers fill the
 * invite, payment and attendance fields. Every parser returns true once its loop finishes; a time
 * string that DateTime.Parse rejects throws out of the method instead.
 */
#pragma warning disable 162

using UnityEngine;
using System;
using System.Xml;

//=========================================================================================================================
[System.Serializable]
public class CharacterInfo
{
    public CharacterInfo() {}

    #region Bind Data
    public string	m_characterNo;
    public int		m_maxScore				= 0;
    public bool		m_needShowTutorial		= false;
    public bool		m_needReview			= false;
    public bool		m_showSuperinvite		= false; //< 슈퍼초청장 출력 여부 xml로 받아오는 정보.

    public int		m_smsInviteCount		= 0;		//sms초대 개수

	public int		m_FaceBookInviteCount		= 0;		//FaceBook초대 개수

	/// <summary>
	/// Set from friend_free_invite_count by both SetCharacter and FaceBook_Event.
	/// </summary>
	public int		m_freeFriendItemCount	= 0;		
	/// <summary>
	/// Created with the object so the parsers can write counts into it without a null check;
	/// item_00 to item_02 go into its ITEM array, indexed by the ITEM enum, and period items go
	/// into ITEM_PERIOD.
	/// </summary>
	public ItemAsset 	m_itemAsset 			= new ItemAsset();
	/// <summary>
	/// Also created up front; receives gem as m_cash, plus coin, life and the last recharge time,
	/// and the item_03, item_04 and item_08 counts, which are stored here as m_vip, m_accept and
	/// m_candy rather than in the item array.
	/// </summary>
	public AssetInfo 	m_assetInfo 			= new AssetInfo();
    
	//FaceBook payment
	public int 		m_FaceBookInvitateResult 	= 0;	//결재 히스토리 총 갯수

	/// <summary>
	/// Written by FaceBook_InviteTotal from item_count.
	/// </summary>
	public int		m_FaceBookInviteTotalCount	= 0;	//접속 총 갯수
	/// <summary>
	/// FaceBook_InviteTotal sets this true only for the exact string Y in today_invite.
	/// </summary>
	public bool 	m_FacebookIsInviteToday		= false; //초대장 출력 여부
    #endregion

	/// <summary>
	/// Both start as the local time at construction and are replaced as-is by MemberAttend_Info,
	/// with no server-to-local clock shift.
	/// </summary>
	public DateTime m_last_login_time 			= DateTime.Now;
    public DateTime m_server_current_time		= DateTime.Now;

	public int 		m_LoginTotalCount			= 0;	   //일일 접속횟수
	/// <summary>
	/// Kept as the raw string from reward_yn; it is never converted to a bool here.
	/// </summary>
	public string	m_RewardCheck;  //일일 출석 보상 수령가능 여부 (Y  = 출석보상금 수령가능, 상점으로 브릿지 / N = 출석보상금 수령불가, 기존 OK Event와 같은 처리)

    public int      m_FreeGemFriendsCount       = 0;    //지금까지 추가된 프리미아이디+일반유저의 총 수 

	public int		m_daily_quest_friend_count	= 0;	//0~5
	public int		m_daily_quest_silver_mode 	= 0;

	/// <summary>
	/// The three _yn fields keep the raw server string, so callers compare the text themselves.
	/// </summary>
	public string	m_daily10_silver_reward_yn;
	public string	m_daily15_silver_reward_yn;

	public string	m_daily5_friend_reward_yn;

    public int      m_FriendsTotalCount         = 0;    //현재 떄 친구인 유저 수

    /// <summary>
    /// Only SetCharacter reads open_attend_popup_yn; FaceBook_Event has no case for it, so a
    /// Facebook response leaves the previous value in place.
    /// </summary>
    public string   m_open_attend_popup_yn;

    /// <summary>
    /// Walks the top-level nodes once, in document order, so fields that depend on each other rely
    /// on the order the server sends them (see server_now_time and end_time below). A repeated
    /// element overwrites the earlier one, and an absent element leaves the current value.
    /// </summary>
    public bool SetCharacter(XmlNodeList nodes)
    {
        GlobalMgr gmgr = GlobalMgr.instance;
        Setting setting = Setting.instance;

        // Until a server_now_time element is seen, curtime is the local time captured here, which
        // makes the offset DateTime.Now - curtime only the time spent parsing so far.
        DateTime curtime = DateTime.Now;

        foreach (System.Xml.XmlNode xel in nodes)
        {
            switch (xel.Name) 
            {
                case "friend_free_invite_count":
                    m_freeFriendItemCount = Tools.GetIntVal(xel);
                    break;
                case "sms_friend_request_count":
                    m_smsInviteCount = Tools.GetIntVal(xel);
                    break;
                case "super_friend_request_tag":
                    // Only the exact string Y counts as true; N, lowercase y or an empty value all
                    // give false.
                    m_showSuperinvite = Tools.GetStringVal(xel) == "Y" ? true : false;
                    break;
                case "character_no":
                    m_characterNo = Tools.GetStringVal(xel);
                    break;
				case "gem":					
                    m_assetInfo.m_cash = Tools.GetIntVal(xel);
                    break;
				case "coin":
					m_assetInfo.m_coin = Tools.GetIntVal(xel);
                    break;
                case "life":
                    m_assetInfo.m_life = Tools.GetIntVal(xel);
                    break;
                case "last_charge_time":
                    // Stored exactly as the server wrote it; the server_now_time case shifts it to
                    // the local clock, but only when that element comes after this one.
                    m_assetInfo.m_lastRechargeTime = DateTime.Parse(Tools.GetStringVal(xel));
                    break;
				case "item_00_count":
					m_itemAsset.ITEM[(int)ITEM.RECHARGE_GOLD].m_count = Tools.GetIntVal(xel);
                    break;
				case "item_01_count":
					m_itemAsset.ITEM[(int)ITEM.BOMB].m_count = Tools.GetIntVal(xel);
                    break;
                case "item_02_count":
					m_itemAsset.ITEM[(int)ITEM.COLOR_BOMB].m_count = Tools.GetIntVal(xel);
                    break;
                case "item_03_count":
                    m_assetInfo.m_vip = Tools.GetIntVal(xel);
					break;
				case "item_04_count":
					m_assetInfo.m_accept = Tools.GetIntVal(xel);
					break;
				case "item_08_count":
					m_assetInfo.m_candy = Tools.GetIntVal(xel);
					break;
                case "max_score":
                    m_maxScore = Tools.GetIntVal(xel);
                    break;
                case "server_now_time":
                    // The gap between the local and server clocks is added so the recharge time
                    // lines up with DateTime.Now on this device. Example: the server says 12:00
                    // while the device reads 12:05, so the offset is +5 minutes and a recharge
                    // time of 11:50 becomes 11:55.
                    curtime = DateTime.Parse(Tools.GetStringVal(xel));
                    m_assetInfo.m_lastRechargeTime += (DateTime.Now - curtime);
                    break;
                case "message_box_count":
                    // Writes straight into the message box list on the GlobalMgr singleton rather
                    // than into this object.
                    GlobalMgr.instance.m_msgBoxList.m_showCount = Tools.GetIntVal(xel);
                    break;
                case "tutorial_tag":
                    m_needShowTutorial = Tools.GetStringVal(xel) == "Y" ? true : false;
                    break;
                case "review_tag":
                    m_needReview = Tools.GetStringVal(xel) == "Y" ? true : false;
                    break;
                case "push_tag":
                    // Push flags go to the shared Setting singleton as MSG_USE or MSG_NOT_USE and
                    // are persisted by setting.Save after the loop.
                    setting.m_messageAll = Tools.GetStringVal(xel) == "Y" ? (int)SETTING.MSG_USE : (int)SETTING.MSG_NOT_USE;
                    break;
                case "chat_push_tag":
                    setting.m_messageChat = Tools.GetStringVal(xel) == "Y" ? (int)SETTING.MSG_USE : (int)SETTING.MSG_NOT_USE;
                    break;
                // Nesting read here is period_item_list_info, then period_item_info, then
                // PERIOD_ITEM_INFO holding item_group and end_time; children with other names are
                // skipped at every level.
                case "period_item_list_info":
                    {
                        foreach (System.Xml.XmlNode child in xel)
                        {
                            switch (child.Name)
                            {
                                case "period_item_info":
                                    {
                                        foreach (System.Xml.XmlNode child2 in child)
                                        {
                                            switch (child2.Name)
                                            {
                                                case "PERIOD_ITEM_INFO":
                                                    {
                                                        // Reset for each PERIOD_ITEM_INFO, so if end_time
                                                        // comes before item_group within an entry, that end
                                                        // time is written to group 0.
                                                        int item_group = 0;
                                                        foreach (System.Xml.XmlNode child3 in child2)
                                                        {
                                                            switch (child3.Name)
                                                            {
                                                                case "item_group":
                                                                    // Used directly as the index into ITEM_PERIOD.
                                                                    item_group = Tools.GetIntVal(child3);
                                                                    break;
                                                                case "end_time":
                                                                    // A count of 1 marks the period item as held. The
                                                                    // end time gets the same clock offset as the
                                                                    // recharge time; that offset is the server one only
                                                                    // when server_now_time came earlier in the list, and
                                                                    // otherwise it is the near-zero offset from the
                                                                    // start time.
                                                                    m_itemAsset.ITEM_PERIOD[item_group].m_count = 1;
                                                                    m_itemAsset.ITEM_PERIOD[item_group].m_periodEndTime = DateTime.Parse(Tools.GetStringVal(child3)) + (DateTime.Now - curtime);
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case "open_attend_popup_yn":
                    m_open_attend_popup_yn = Tools.GetStringVal(xel);
                    break;
            }
        }

        // 설정값(Push 사용유무) 저장 한다.
        setting.Save();

        return true;
    }

	/// <summary>
	/// Parses the same element set as SetCharacter, with the same ordering rules for
	/// server_now_time, item_group and end_time; the only difference is that it has no
	/// open_attend_popup_yn case.
	/// </summary>
	public bool FaceBook_Event(XmlNodeList nodes)
	{
		GlobalMgr gmgr = GlobalMgr.instance;
		Setting setting = Setting.instance;

		DateTime curtime = DateTime.Now;

		foreach(System.Xml.XmlNode xel in nodes)
		{
			switch(xel.Name) 
			{

				case "friend_free_invite_count":
					m_freeFriendItemCount = Tools.GetIntVal(xel);
					break;
				case "sms_friend_request_count":
					m_smsInviteCount = Tools.GetIntVal(xel);
					break;
                case "super_friend_request_tag":
                    m_showSuperinvite = Tools.GetStringVal(xel) == "Y" ? true : false;
                    break;
				case "character_no":
					m_characterNo = Tools.GetStringVal(xel);
					break;
				case "gem":					
					m_assetInfo.m_cash = Tools.GetIntVal(xel);
					break;
				case "coin":
					m_assetInfo.m_coin = Tools.GetIntVal(xel);
					break;
				case "life":
					m_assetInfo.m_life = Tools.GetIntVal(xel);
					break;
				case "last_charge_time":
					m_assetInfo.m_lastRechargeTime = DateTime.Parse(Tools.GetStringVal(xel));
					break;
				case "item_00_count":
					m_itemAsset.ITEM[(int)ITEM.RECHARGE_GOLD].m_count = Tools.GetIntVal(xel);
					break;
				case "item_01_count":
					m_itemAsset.ITEM[(int)ITEM.BOMB].m_count = Tools.GetIntVal(xel);
					break;
				case "item_02_count":
					m_itemAsset.ITEM[(int)ITEM.COLOR_BOMB].m_count = Tools.GetIntVal(xel);
					break;
				case "item_03_count":
					m_assetInfo.m_vip = Tools.GetIntVal(xel);
					break;
				case "item_04_count":
					m_assetInfo.m_accept = Tools.GetIntVal(xel);
					break;
				case "item_08_count":
					m_assetInfo.m_candy = Tools.GetIntVal(xel);
					break;
				case "max_score":
					m_maxScore = Tools.GetIntVal(xel);
					break;
				case "server_now_time":
					curtime = DateTime.Parse(Tools.GetStringVal(xel));
					m_assetInfo.m_lastRechargeTime += (DateTime.Now - curtime);
					break;
				case "message_box_count":
					GlobalMgr.instance.m_msgBoxList.m_showCount = Tools.GetIntVal(xel);
					break;
				case "tutorial_tag":
					m_needShowTutorial = Tools.GetStringVal(xel) == "Y" ? true : false;
					break;
				case "review_tag":
					m_needReview = Tools.GetStringVal(xel) == "Y" ? true : false;
					break;
				case "push_tag":
					setting.m_messageAll = Tools.GetStringVal(xel) == "Y" ? (int)SETTING.MSG_USE : (int)SETTING.MSG_NOT_USE;
					break;
				case "chat_push_tag":
					setting.m_messageChat = Tools.GetStringVal(xel) == "Y" ? (int)SETTING.MSG_USE : (int)SETTING.MSG_NOT_USE;
					break;
				case "period_item_list_info":
					{
						foreach(System.Xml.XmlNode child in xel)
						{
							switch(child.Name)
							{
								case "period_item_info":
									{
										foreach(System.Xml.XmlNode child2 in child)
										{
											switch(child2.Name)
											{
												case "PERIOD_ITEM_INFO":
													{
														int item_group = 0;
														foreach(System.Xml.XmlNode child3 in child2)
														{
															switch(child3.Name)
															{
																case "item_group":
																	item_group = Tools.GetIntVal(child3);
																	break;
																case "end_time":
																	m_itemAsset.ITEM_PERIOD[item_group].m_count = 1;
																	m_itemAsset.ITEM_PERIOD[item_group].m_periodEndTime = DateTime.Parse(Tools.GetStringVal(child3)) + (DateTime.Now - curtime);
																	break;
															}
														}													
													}
													break;
											}
										}										
									}
									break;
							}
						}
					}
					break;

			}
		}

		// 설정값(Push 사용유무) 저장 한다.
		setting.Save();

		return true;
	}


    /// <summary>
    /// Reads only gold_result_value into m_FaceBookInvitateResult; every other element is ignored.
    /// </summary>
    public bool Send_ItemInfo(XmlNodeList nodes)
    {
        GlobalMgr gmgr = GlobalMgr.instance;
        
		foreach(System.Xml.XmlNode xel in nodes)
		{
			switch(xel.Name) 
			{
				case "gold_result_value":
					m_FaceBookInvitateResult = Tools.GetIntVal(xel);
					break;
			}
		}

        return true;
    }

	/// <summary>
	/// Logs the item_count value and stores it as the invite total, and stores today_invite in the
	/// today flag; a missing element leaves its field unchanged.
	/// </summary>
	public bool FaceBook_InviteTotal(XmlNodeList nodes)
	{
		GlobalMgr gmgr = GlobalMgr.instance;
		
		foreach(System.Xml.XmlNode xel in nodes)
		{
			switch(xel.Name) 
			{
				case "item_count":
					UnityEngine.Debug.Log("m_FaceBookInviteTotalCount : " +	Tools.GetIntVal(xel));
					m_FaceBookInviteTotalCount = Tools.GetIntVal(xel);
					break;
				case "today_invite":
					m_FacebookIsInviteToday = Tools.GetStringVal(xel) == "Y" ? true : false;
					break;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Fills the attendance and daily quest fields. Unlike SetCharacter, the two time elements are
	/// parsed with no clock offset, so m_last_login_time and m_server_current_time stay on the
	/// server's clock.
	/// </summary>
	public bool MemberAttend_Info(XmlNodeList nodes)
	{
		GlobalMgr gmgr = GlobalMgr.instance;
		
		foreach(System.Xml.XmlNode xel in nodes)
		{
			switch(xel.Name) 
			{
				case "login_count":
					m_LoginTotalCount = Tools.GetIntVal(xel);
					break;
				case "reward_yn":
					m_RewardCheck = Tools.GetStringVal(xel);
					break;
				case "friend_count":
					m_FreeGemFriendsCount = Tools.GetIntVal(xel);
					break;
				case "daily_quest_friend_count":
					m_daily_quest_friend_count = Tools.GetIntVal(xel);
					break;
				case "daily_quest_silver_mode":
					m_daily_quest_silver_mode = Tools.GetIntVal(xel);
					break;
				case "daily10_silver_reward_yn":
					m_daily10_silver_reward_yn = Tools.GetStringVal(xel);
					break;
				case "daily15_silver_reward_yn":
					m_daily15_silver_reward_yn = Tools.GetStringVal(xel);
					break;
				case "daily5_friend_reward_yn":
					m_daily5_friend_reward_yn = Tools.GetStringVal(xel);
					break;
				case "last_login_time":
					m_last_login_time = DateTime.Parse(Tools.GetStringVal(xel));
					break;                
                case "server_current_time":
                    m_server_current_time = DateTime.Parse(Tools.GetStringVal(xel));
                    break;                   

			}
		}
		
		return true;
	}
}
#pragma warning restore 162
