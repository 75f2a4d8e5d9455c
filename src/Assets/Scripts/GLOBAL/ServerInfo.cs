/*
 * Builds the absolute URLs the client calls: two base addresses, a photo upload address, and one
 * method per server operation that adds a fixed method name to a base. Every address goes through
 * Host, so setting the TINGGAME_SERVER environment variable sends all of them to one host while
 * each keeps its default path. Each property and method builds its string again on every call, so
 * a change to the variable takes effect on the next call. None of them does any network work.
 */
using UnityEngine;

public class ServerInfo
{

	public const int SYSTEM_ERROR = -10000;

	/// <summary>
	/// This is the base for every Get...Page method that uses SERVER_URL. Host returns it without a
	/// trailing slash, so adding "/Name" gives exactly one separator.
	/// </summary>
	public static string SERVER_URL { get { return Host("http://203.0.113.10:21001/TingGame.Server/GameWebService.asmx"); } }
	/// <summary>
	/// The payment base's default has only the root path, which Host trims to nothing. With
	/// TINGGAME_SERVER set, this becomes the variable itself, so payment calls go to the same host
	/// as the game server but without the service path.
	/// </summary>
	public static string PAYLETTER_URL { get { return Host("http://dev.payapi.example"); } }
	/// <summary>
	/// Returns url unchanged when TINGGAME_SERVER is unset or empty. Otherwise it takes the
	/// variable, strips its trailing slashes, and adds the default's absolute path with trailing
	/// slashes stripped; for the game server that path is /TingGame.Server/GameWebService.asmx. A
	/// variable with or without a final slash gives the same result.
	/// </summary>
	static string Host(string url) { string s = System.Environment.GetEnvironmentVariable("TINGGAME_SERVER"); return string.IsNullOrEmpty(s) ? url : s.TrimEnd('/') + new System.Uri(url).AbsolutePath.TrimEnd('/'); }

	//LOGIN POP
	public static string GetPhotoUploadURL() { return Host("http://203.0.113.11:20080/img_process.php"); }

	//INFO
	public static string GetServerInfoPage() { return SERVER_URL + "/GetGamePreInfo"; }
	public static string GetCharInfoPage() { return SERVER_URL + "/GetCharacterInfo"; }

	//JOIN
	public static string GetLoginPage() { return SERVER_URL + "/Member_Login"; }
	public static string GetJoin1Page() { return SERVER_URL + "/MemberJoin_1"; }
	public static string GetJoin2Page() { return SERVER_URL + "/MemberJoin_2"; }
	/// <summary>
	/// Server method names do not follow the getter numbering: the SMS request goes to
	/// MemberJoin_3, and GetJoin3Page goes to MemberJoin_4.
	/// </summary>
	public static string GetRequestSMSPage() { return SERVER_URL + "/MemberJoin_3"; }
	public static string GetJoin3Page() { return SERVER_URL + "/MemberJoin_4"; }

	//FRIEND MGR
	public static string GetFriendListPage() { return SERVER_URL + "/TingGameFriendsList"; }
	public static string GetInviteListPage() { return SERVER_URL + "/TingGameFriendInviteList"; }
	public static string GetFriendUpdateBlockPage() { return SERVER_URL + "/TingGameFriendsBlockHide"; }

	//INGAME
	public static string GetStartGamePage() { return SERVER_URL + "/GameStart"; }
	public static string GetUseItemPage() { return SERVER_URL + "/GameItemUse"; }
	public static string GetEndGamePage() { return SERVER_URL + "/GameEnd"; }
	public static string GetItemMasterInfoPage() { return SERVER_URL + "/GetItemTable1406Info"; }
	public static string GetBuyGemPage() { return SERVER_URL + "/BuyGemByCash"; }
	public static string GetBuyLifePage() { return SERVER_URL + "/BuyLifeByGem"; }
	public static string GetBuyCoinPage() { return SERVER_URL + "/BuyCoinByGem"; }
	public static string GetInvitePage() { return SERVER_URL + "/FriendInvite"; }
	public static string GetUpdateInvitePage() { return SERVER_URL + "/TingGameFriendInviteUpdate"; }

	public static string GetBuyItemPage() { return SERVER_URL + "/BuyConsumableItem"; }
	/// <summary>
	/// The four gem order getters map to BuyItem methods on the server, not to methods with Gem in
	/// their names.
	/// </summary>
	public static string GetBuyGemPreOrderPage() { return SERVER_URL + "/BuyItemPreOrder"; }
	public static string GetBuyGemOrderPage() { return SERVER_URL + "/BuyItemOrder"; }
	public static string GetBuyGemOrderFinishPage() { return SERVER_URL + "/BuyItemOrderFinish"; }
	public static string GetRecoverGemPage() { return SERVER_URL + "/BuyItemOrderRecovery"; }

		//menu
	//profile
	public static string GetGetProfilePage() { return SERVER_URL + "/GetMemberProfile"; }
	public static string GetUpdateProfilePage() { return SERVER_URL + "/MemberBasicProfileUpdate"; }
	public static string GetUpdateKeywordProfilePage() { return SERVER_URL + "/MemberProfileKeywordUpdate"; }
	/// <summary>
	/// GetPhotoUploadURL is built by Host from its own default, not from SERVER_URL, so with
	/// TINGGAME_SERVER set it becomes the variable plus /img_process.php, outside the service path.
	/// </summary>
	public static string GetSendtoUploadPhotoInfoPage() { return SERVER_URL + "/MemberProfilePhotoUpload"; }
	public static string GetMemberProfilePhotoUpdatePage() { return SERVER_URL + "/MemberProfilePhotoUpdate"; }
	public static string GetUpdateProfileETCPage() { return SERVER_URL + "/MemberProfileIntroduceUpdate"; }
	//grade
	public static string GetGiveGradePage() { return SERVER_URL + "/MemberRatingGive"; }
	public static string GetGradeListPage() { return SERVER_URL + "/MemberRatingList"; }
	//chatting
	public static string GetRequestChatPage() { return SERVER_URL + "/ChattingRequest"; }
	public static string GetSendChatPage() { return SERVER_URL + "/ChattingMessageSend"; }
	public static string GetChatRoomListPage() { return SERVER_URL + "/GetChattingRoomInfo"; }
	/// <summary>
	/// The room list and the chat list are separate methods: GetChattingRoomInfo and
	/// GetChattingListInfo.
	/// </summary>
	public static string GetChattingListInfoPage() { return SERVER_URL + "/GetChattingListInfo"; }
	public static string GetChatRoomOutPage() { return SERVER_URL + "/ChattingRoomOut"; }
	public static string GetChattingReportPage() { return SERVER_URL + "/ChattingReport"; }
	//notice
	public static string GetGetNoticeInfoPage() { return SERVER_URL + "/GetNoticeInfo"; }
	//faq
	public static string GetGetFaQInfoPage() { return SERVER_URL + "/GetFAQInfo"; }
	//qna
	public static string GetRegistQnAPage() { return SERVER_URL + "/QnARegist"; }
	//account
	public static string GetGetSearchMemberIDPage() { return SERVER_URL + "/SearchMemberID"; }
	public static string GetGetSearchMemberPasswordPage() { return SERVER_URL + "/SearchMemberPassword"; }
	public static string GetChangePwdPage() { return SERVER_URL + "/MemberPasswordChange"; }
	public static string GetWithdrawPage() { return SERVER_URL + "/MemberSecede"; }

	//HeartBeat
	public static string GetHeartBeatPage() { return SERVER_URL + "/TingGameGetCheckFlagInfo"; }

	//banner ball
	public static string GetADBannerInfoPage() { return SERVER_URL + "/GetAdvertisementBanner"; }

	//message box
	public static string GetGiftListPage() { return SERVER_URL + "/GetMessageBoxInfo"; }
	/// <summary>
	/// Both gift getters go to message box methods, GetMessageBoxInfo and GetMessageBoxItem.
	/// </summary>
	public static string GetReceiveGiftPage() { return SERVER_URL + "/GetMessageBoxItem"; }

	//event
	public static string GetEventListPage() { return SERVER_URL + "/GetEventBanner"; }
	public static string GetEventDetailPage() { return SERVER_URL + "/GetEventDetail"; }
	public static string GetSubscriptEventPage() { return SERVER_URL + "/SetEventSubscript"; }
	//tutorial
	public static string GetSetTutorialInfoPage() { return SERVER_URL + "/SetTutorialInfo"; }
	//msg setting
	public static string GetUpdateMsgSettingPage() { return SERVER_URL + "/SetGameSettingInfo"; }
	//review info
	public static string GetSetReviewInfoPage() { return SERVER_URL + "/SetReviewInfo"; }

	/// <summary>
	/// These sit outside the feature groups but use the same SERVER_URL base.
	/// </summary>
	public static string GetSuperInvitePage() { return SERVER_URL + "/TingGameSuperFriendsInvite"; }
	public static string GetLogoutPage() { return SERVER_URL + "/Member_Logout"; }

	//phoneInviteNfriend
	//sms invite
	public static string GetSmsInvitationPage() { return SERVER_URL + "/SMSRequest"; }
	//send memo
	public static string GetSendMemoPage() { return SERVER_URL + "/FriendInviteMemo"; }


	//candy mall
	public static string GetCandyGoodsInfoPage() { return SERVER_URL + "/GetGifticonInfo"; }
	public static string GetGiveCandyPage() { return SERVER_URL + "/ItemBuyPresent"; }
	/// <summary>
	/// Giving and exchanging candy go to ItemBuyPresent and ItemChangeGifticon.
	/// </summary>
	public static string GetBuyCandyGoodsPage() { return SERVER_URL + "/ItemChangeGifticon"; }

	//tapjoy reward
	public static string GetTapjoyRewardPage() { return SERVER_URL + "/MemberItemSend"; }
	//event version up
	public static string GetEventInfoPage() { return SERVER_URL + "/EventInfo"; }

	//member attend check
	public static string GetMemberAttendPage() { return SERVER_URL + "/MemberAttend"; }


	//payletter
	public static string GetRemainCash() { return PAYLETTER_URL + "/GetBalance"; }
	/// <summary>
	/// These getters add to PAYLETTER_URL instead of SERVER_URL and drop the Get...Page naming.
	/// PurchaseItem and CancelPurchase only return a URL and do not make or cancel a purchase.
	/// </summary>
	public static string GetPayHistory() { return PAYLETTER_URL + "/GetCashList"; }
	public static string PurchaseItem() { return PAYLETTER_URL + "/ItemPurchase"; }
	public static string CancelPurchase() { return PAYLETTER_URL + "/CnlPurchase"; }
	public static string GetItemList() { return PAYLETTER_URL + "/GetItemList"; }
}
