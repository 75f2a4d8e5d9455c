using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Jobs 7, 8, 18, 20, 40, 41 and the lobby's background services (heartbeat, life regeneration, PopupLoading).
public class LobbyTests : GameTest
{
	public LobbyTests(ServerFixture f) : base(f) { }

	GameServer.Member Tester => Server.Data.Member(1001);
	int Asked(string page) => Server.Data.Requests.Count(p => p == page);
	static int Www(string part) => Engine.Log.Count(l => l.StartsWith("[www]") && l.Contains(part));

	// the number a row of digit sprites shows (children numTop_0_<cipher>, hidden leading zeros)
	static int Shown(Transform group, int ciphers)
	{
		int v = 0;
		for (int i = ciphers - 1; i >= 0; i--)
		{
			var d = group.FindChild("numTop_0_" + i).GetComponent<PackedSprite>();
			if (!d.IsHidden()) v = v * 10 + d.curFrame;
		}
		return v;
	}

	// the small popup on screen: its text; answered with OK as a tap does
	static void PopupOK() { Find<UICommonPopupSmall>().m_btnOK.Press(); Engine.Run(1); }

	static void Footer(int button, string scene)
	{
		GameObject.Find("UIFooter").transform.FindChild("btn_" + button).GetComponent<UIButton>().Press();
		Assert.True(Until(() => Application.loadedLevelName == scene));
		Engine.Run(1);
	}

	[Fact]
	public void GoNextLoadsItemTableChecksPurchasesAndEntersLobby()
	{
		var intro = LogIn();
		intro.GetItemTable();
		Assert.NotNull(GameObject.Find("POPUP_LOADING"));
		Assert.True(Until(() => Application.loadedLevelName == "Lobby"));
		Engine.Run(1);
		var shop = GlobalMgr.instance.m_itemShopInfo;
		Assert.Equal(4, shop.GetItemTable(ItemShopInfo.SHOP_GROUP_CASH).m_list.Count);
		Assert.Equal(2, shop.GetItemTable(ItemShopInfo.SHOP_GROUP_COIN).m_list.Count);
		Assert.Equal(3, shop.GetItemTable(ItemShopInfo.SHOP_GROUP_ITEM).m_list.Count);
		Assert.NotNull(shop.CANDY_ITEM_INFO);
		Assert.Equal(2, GlobalMgr.instance.m_goldCondition.GetAt(1).m_price);
		Assert.Contains("GoogleIAB.queryInventory: 0 owned", Engine.Log);
		Assert.Equal(0, Asked("BuyItemOrder") + Asked("BuyItemOrderRecovery"));
		Assert.Null(GameObject.Find("POPUP_LOADING"));
		NoErrors();
	}

	[Fact]
	public void PurchasePaidButNotFinishedIsRecoveredBeforeLobby()
	{
		// an earlier run paid at Google for gem_10 and stopped before the order was confirmed
		Server.Data.Orders.Add(new GameServer.Order { No = "OD900", User = 1001, ItemIndex = 1101, Sku = "gem_10" });
		var bills = new BillingInfoMgr();
		bills.Add("OD900", "gem_10", "", "");
		bills.Save();
		GoogleIAB.init("");
		GoogleIAB.TestMakeNextPurchaseSucceed();
		GoogleIAB.purchaseProduct("gem_10");

		var lobby = EnterLobby();
		Assert.NotNull(lobby);
		Assert.Contains("GoogleIAB.consumeProduct(gem_10): consumed", Engine.Log);
		Assert.Equal(1, Asked("BuyItemOrder"));
		Assert.Equal(1, Asked("BuyItemOrderRecovery"));
		Assert.Equal("S", Server.Data.Orders[0].State);
		Assert.Equal(60, Tester.Gem);
		Assert.Equal(0, new BillingInfoMgr().GetCount());
		NoErrors();
	}

	[Fact]
	public void PayLetterBalanceAndItemListThenLobby()
	{
		var intro = LogIn();
		GlobalMgr.instance.m_myCharInfo.m_assetInfo.m_payLetter_cash = -1;
		intro.GetPayLetterCash();
		Assert.True(Until(() => Application.loadedLevelName == "Lobby"));
		Assert.Equal(1, Asked("GetBalance"));
		Assert.Equal(1, Asked("GetItemList"));
		Assert.Equal(0, GlobalMgr.instance.m_myCharInfo.m_assetInfo.m_payLetter_cash);
		Assert.Equal(4, GlobalMgr.instance.m_itemShopInfo.GetItemTable(ItemShopInfo.SHOP_GROUP_CASH).m_list.Count);
		NoErrors();
	}

	[Fact]
	public void LobbyStartsHeartbeatShowsGiftsAndModeTabsOpenPopups()
	{
		var lobby = EnterLobby();
		Assert.True(Until(() => Asked("TingGameGetCheckFlagInfo") > 0, 5));
		Engine.Run(25);
		Assert.Equal(1, Asked("TingGameGetCheckFlagInfo"));
		Engine.Run(10);
		Assert.Equal(2, Asked("TingGameGetCheckFlagInfo"));
		Assert.True(GameObject.Find("BGM Manager").audio.isPlaying);
		var gifts = lobby.m_popupMsgBox;
		Assert.Equal(2, gifts.m_uiGiftCount.m_num[0].curFrame);
		Assert.True(gifts.m_btnShowGiftPopup[1].gameObject.activeSelf);

		for (int tab = 2; tab >= 0; tab--)
		{
			lobby.m_modeSelector.m_radio[tab].Press();
			Engine.Run(1);
			Assert.Equal(new[] { tab == 0, tab == 1, tab == 2 }, lobby.m_uiMode.Select(m => m.gameObject.activeSelf));
			Assert.Equal(tab, Setting.instance.m_lastSelectedMode);
			Assert.Equal(tab, lobby.m_modeSelector.GetSelectedMode());
		}
		Assert.IsType<UIGameModeSilver>(lobby.m_uiMode[0]);
		Engine.PressKey(KeyCode.Escape);   // the closed panels are passed: back asks to quit
		Engine.Run(1);
		Assert.False(Find<UICommonPopupSmall>().m_imgText.IsHidden());
		Answer(false);

		lobby.m_modeSelector.m_radio[1].Press();
		Engine.Run(1);
		Footer(1, "Profile");
		Footer(0, "Lobby");
		lobby = Find<LobbyMgr>();
		Assert.Equal(new[] { false, true, false }, lobby.m_uiMode.Select(m => m.gameObject.activeSelf));
		NoErrors();
	}

	[Fact]
	public void AttendanceBoardStampsLoginDaysAndGivesTheRewardOnce()
	{
		Tester.LoginCount = 2;
		Tester.LastLogin = DateTime.Today.AddDays(-1);
		var lobby = EnterLobby();
		var board = GameObject.Find("DailyAttendance").transform;
		Assert.Equal(3, GlobalMgr.instance.m_myCharInfo.m_LoginTotalCount);
		for (int day = 1; day <= 6; day++)
			Assert.Equal(day > 3, board.FindChild("Attend_Stamp_" + day).GetComponent<PackedSprite>().IsHidden());

		lobby.OnMemberAttend_Reward();
		Assert.True(Until(() => PopupText() == "Kamu menerima hadiah kehadiran", 5));
		Assert.Equal(3300, Tester.Coin);
		Assert.Equal(20f, board.position.y);
		PopupOK();

		lobby.OnMemberAttend_Reward();
		Engine.Run(2);
		Assert.Null(Find<UICommonPopupSmall>());
		Assert.Equal(3300, Tester.Coin);

		// back in the lobby the same day: the board stays out of sight
		Footer(1, "Profile");
		Footer(0, "Lobby");
		Assert.Equal(20f, GameObject.Find("DailyAttendance").transform.position.y);
	}

	[Fact]
	public void DailyQuestRewardsOnlyForFinishedQuests()
	{
		Tester.SilverToday = 10;
		Tester.FriendsToday = 5;
		var lobby = EnterLobby();
		lobby.OnShop();
		Engine.Run(1);
		var shop = Find<PopupShop>();
		shop.m_DailyQuestBtn.Press();
		var list = GameObject.Find("DailyAttendance_List").transform;
		Assert.False(shop.popupShop.gameObject.activeSelf);

		shop.OnMemberAttend_Daily15_Silver_Reward();
		Assert.Equal("Kamu belum menyelesaikan quest", PopupText());
		Assert.Equal(1500f, list.position.y);
		PopupOK();
		Assert.True(shop.popupShop.gameObject.activeSelf);
		Assert.Equal(1, Asked("MemberAttend"));
		shop.m_DailyQuestBtn.Press();
		Assert.Equal(0f, list.position.y);

		shop.OnMemberAttend_Daily10_Silver_Reward();
		Assert.True(Until(() => PopupText() == "Kamu menerima hadiah daily quest", 5));
		PopupOK();
		shop.OnMemberAttend_Daily5_quest_friend_Count_Reward();
		Assert.True(Until(() => PopupText() == "Kamu menerima hadiah daily quest", 5));
		PopupOK();
		shop.m_DailyQuestBtn.Press();
		shop.OnMemberAttend_Friends_Reward();
		Assert.True(Until(() => PopupText() == "Terimakasih", 5));
		PopupOK();
		Assert.True(shop.popupShop.gameObject.activeSelf);
		Assert.Equal(50 + 1 + 2 + 1, Tester.Gem);
		Assert.Equal("Y", GlobalMgr.instance.m_myCharInfo.m_daily10_silver_reward_yn);

		// claimed again: the server refuses, the player is told and gets the shop back
		foreach (Action claim in new Action[] { shop.OnMemberAttend_Daily5_quest_friend_Count_Reward, shop.OnMemberAttend_Friends_Reward })
		{
			shop.m_DailyQuestBtn.Press();
			claim();
			Assert.True(Until(() => PopupText() == "You have already received this reward, or the quest is not complete.", 5));
			PopupOK();
			Assert.True(shop.popupShop.gameObject.activeSelf);
		}
		Assert.Equal(54, Tester.Gem);
		NoErrors();
	}

	[Fact]
	public void TutorialStepsThroughOnceOnFirstLobbyVisit()
	{
		Tester.Tutorial = true;
		var lobby = EnterLobby();
		var tutorial = Find<TutorialMgr>();
		Assert.NotNull(tutorial);
		Assert.Equal(0, Asked("MemberAttend"));
		Assert.True(tutorial.m_step[0].gameObject.activeSelf);
		for (int step = 1; step <= 6; step++)
		{
			Assert.True(Until(() => tutorial.m_btnNext.gameObject.activeSelf, 5));
			tutorial.m_btnNext.Press();
			Engine.Run(0.5f);
			if (step < 6) Assert.True(tutorial.m_step[step].gameObject.activeSelf);
			if (step >= 1 && step < 4) Assert.True(lobby.m_uiMode[0].gameObject.activeSelf);
			if (step >= 4) Assert.False(lobby.m_uiMode[0].gameObject.activeSelf);
		}
		Assert.True(Until(() => PopupText() != null, 5));
		Assert.Equal(ErrorMsg.instance.GetMsg(-9900000), PopupText());
		Assert.Null(Find<TutorialMgr>());
		Assert.False(Tester.Tutorial);
		Assert.Equal(1, Setting.instance.m_showTutorial);
		PopupOK();

		Footer(1, "Profile");
		Footer(0, "Lobby");
		Assert.Null(Find<TutorialMgr>());
		NoErrors();
	}

	[Fact]
	public void AdBannersAreCachedByCrcAndOpenTheirLink()
	{
		EnterLobby();
		var cells = Find<ADBannerMgr>().m_cell;
		Assert.True(cells.All(c => c.gameObject.activeSelf && c.m_img.width > 0));
		Assert.Equal(1, Www("/img/ad_1.png"));
		Assert.Equal(1, Www("/img/ad_2.png"));
		string cached = Tools.GetDefaultLocalPath() + "/banner/ad_1.png";
		Assert.True(System.IO.File.Exists(cached));

		// a changed file is fetched again; a banner the server no longer lists is hidden
		System.IO.File.WriteAllText(cached, "old");
		Server.Data.Ads.RemoveAt(1);
		Footer(1, "Profile");
		Footer(0, "Lobby");
		cells = Find<ADBannerMgr>().m_cell;
		Assert.Equal(2, Www("/img/ad_1.png"));
		Assert.Equal(1, Www("/img/ad_2.png"));
		Assert.False(cells[1].gameObject.activeSelf);

		cells[0].m_btn.Press();
		Assert.Contains("[openurl] http://127.0.0.1/ad1", Engine.Log);
		NoErrors();
	}

	[Fact]
	public void TopBarShowsAssetsAndBuyButtonsOpenShopTabs()
	{
		EnterLobby();
		var top = Find<UITop>();
		Assert.Equal(5, Shown(top.m_transNumLife, 4));
		Assert.False(top.m_transTimeLife.gameObject.activeSelf);
		Assert.Equal(50, Shown(top.m_transNumCash, 6));
		Assert.Equal(3000, Shown(top.m_transNumCoin, 6));
		Assert.Equal(5, Shown(top.m_transNumFriend, 6));

		var buttons = new[] { (top.m_btnAddLife, 4), (top.m_btnAddCash, 2), (top.m_btnAddCoin, 3), (top.m_btnAddFriend, 5) };
		foreach (var (button, tab) in buttons)
		{
			button.Press();
			Engine.Run(1);
			Assert.Equal(tab, Find<PopupShop>().m_mode);
			Find<PopupShop>().OnClose();
			Engine.Run(1);
		}
		foreach (string scene in new[] { "Profile", "Friend", "Chat", "More" })
		{
			Engine.LoadScene(scene);
			Assert.NotNull(Find<UITop>());
			Assert.NotNull(Find<UIFooter>());
		}
	}

	[Fact]
	public void LifeBelowMaxCountsDownAndRegenerates()
	{
		Tester.Life = 3;
		Tester.LastCharge = DateTime.Now.AddSeconds(-598.5);
		EnterLobby();
		var top = Find<UITop>();
		Assert.True(top.m_transTimeLife.gameObject.activeSelf);
		Assert.False(top.m_transNumLife.gameObject.activeSelf);
		Assert.Equal(3, top.m_lifeSubCount.curFrame);
		Assert.InRange(Shown(top.m_transTimeLife, 4), 0, 2);

		Assert.True(Until(() => { Thread.Sleep(10); return top.m_lifeSubCount.curFrame == 4; }, 120));
		Engine.Run(1);
		Assert.Equal(4, GlobalMgr.instance.m_myCharInfo.m_assetInfo.m_life);
		Assert.InRange(Shown(top.m_transTimeLife, 4), 955, 1000);
		NoErrors();
	}

	[Fact]
	public void FooterGoesToEachSceneAndHeartbeatSetsNewBadges()
	{
		EnterLobby();
		var footer = Find<UIFooter>();
		Engine.Run(11);
		Assert.True(footer.m_iconNew[2].IsHidden());
		Assert.True(footer.m_iconNew[3].IsHidden());

		Tester.FriendCheck++;
		Tester.ChatCheck++;
		Engine.Run(45);
		Assert.False(footer.m_iconNew[2].IsHidden());
		Assert.False(footer.m_iconNew[3].IsHidden());

		Footer(1, "Profile");
		Assert.False(GameObject.Find("UIFooter").transform.FindChild("btn_1").GetComponent<UIButton>().controlIsEnabled);
		Footer(2, "Friend");
		Assert.False(Setting.instance.m_bCheckFriend);
		Footer(3, "Chat");
		Assert.False(Setting.instance.m_bCheckChat);
		Footer(5, "More");
		Footer(0, "Lobby");
	}

	[Fact]
	public void HeartbeatLogsOutWhenTheSessionIsTakenElsewhere()
	{
		EnterLobby();
		Tester.AuthCode++;
		Assert.True(Until(() => PopupText() != null, 40));
		Assert.Equal(ErrorMsg.instance.GetMsg("-9010110"), PopupText());
		Engine.Run(1);
		Assert.Equal(1, Asked("Member_Logout"));
		Assert.Equal(0, Setting.instance.m_ID.Length);
		int beats = Asked("TingGameGetCheckFlagInfo");
		PopupOK();
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
		Engine.Run(40);
		Assert.Equal(beats, Asked("TingGameGetCheckFlagInfo"));
	}
}
