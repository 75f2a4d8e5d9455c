using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 15-17, 19, 32: shop tabs, gems with money (Google IAB), free gems, gift inbox, candy.
public class ShopTests : GameTest
{
	public ShopTests(ServerFixture f) : base(f) { }

	GameServer.Member Tester => Server.Data.Member(1001);
	int Asked(string page) => Server.Data.Requests.Count(p => p == page);

	// the number a row of digit sprites shows (hidden leading zeros)
	static int Num(PackedSprite[] digits)
	{
		int v = 0;
		for (int i = digits.Length - 1; i >= 0; i--) if (!digits[i].IsHidden()) v = v * 10 + digits[i].curFrame;
		return v;
	}
	static int Top(Transform group) => Num(Enumerable.Range(0, 6).Select(i => group.FindChild("numTop_0_" + i).GetComponent<PackedSprite>()).ToArray());

	// the small popup on screen and its answers, as the taps give them

	static PopupShop Shop() => Find<PopupShop>();
	static T Tab<T>() where T : UIShop => (T)Shop().m_shop.First(s => s is T);

	static void Buy(UIButton btn, string page)
	{
		int n = ServerFixture.Server.Data.Requests.Count(p => p == page);
		btn.Press();
		Assert.True(Until(() => ServerFixture.Server.Data.Requests.Count(p => p == page) > n && GameObject.Find("POPUP_LOADING") == null, 5));
		Engine.Run(1);
	}

	[Fact]
	public void ShopTabsListItemsAndBuyingUpdatesTopBar()
	{
		// an item of the last shop group (PayLetter) in the table loads with the rest
		Server.Data.Items.Add(System.Xml.Linq.XElement.Parse("<ITEM_TABLE_INFO><item_index>1701</item_index><shop_group>7</shop_group><item_count>10</item_count><use_tag>Y</use_tag></ITEM_TABLE_INFO>"));
		var lobby = EnterLobby();
		lobby.OnShop();
		Engine.Run(1);
		var shop = Shop();
		Assert.Equal(2, shop.m_mode);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, shop.m_selector.m_tab[2].controlState);
		Assert.True(Tab<UIShopCash>().gameObject.activeSelf);
		Assert.False(Tab<UIShopCoin>().gameObject.activeSelf);
		Assert.Equal(new[] { true, true, true, true, false, false }, Tab<UIShopCash>().m_cell.Select(c => c.gameObject.activeSelf));
		Assert.Equal(10, Num(Tab<UIShopCash>().m_cell[0].m_numCount));

		var top = Find<UITop>();
		top.m_btnAddCoin.Press();
		Engine.Run(1);
		Assert.Equal(3, shop.m_mode);
		var coin = Tab<UIShopCoin>();
		Assert.Equal(1000, Num(coin.m_cell[0].m_numCount));
		Assert.Equal(5, Num(coin.m_cell[0].m_numPrice));
		Buy(coin.m_cell[0].m_btnBuy, "BuyCoinByGem");
		Assert.Equal(45, Tester.Gem);
		Assert.Equal(4000, Tester.Coin);
		Assert.Equal(4000, Top(top.m_transNumCoin));
		Assert.Equal(45, Top(top.m_transNumCash));

		top.m_btnAddLife.Press();
		Engine.Run(1);
		Assert.Equal(4, shop.m_mode);
		Buy(Tab<UIShopLife>().m_cell[0].m_btnBuy, "BuyLifeByGem");
		Assert.Equal(10, Tester.Life);
		Assert.Equal(42, Tester.Gem);

		shop.m_selector.OnSelect_1();
		var game = Tab<UIShopGame>();
		Assert.True(game.gameObject.activeSelf);
		Assert.Equal(300, Num(game.m_cell[0].m_numPrice));
		Buy(game.m_cell[0].m_btnBuy, "BuyConsumableItem");
		Assert.Equal(1, Tester.Items[0]);
		Assert.Equal(3700, Tester.Coin);

		top.m_btnAddFriend.Press();
		Engine.Run(1);
		Assert.Equal(5, shop.m_mode);
		var vip = Tab<UIShopVip>().m_cell[0];
		Assert.Equal(30, Num(vip.m_num));
		Assert.Equal(25, Num(vip.m_saleInfo.m_num));
		Assert.Equal(5, Num(vip.m_txtCountVIP.m_num));
		Assert.Equal(10, Num(vip.m_txtCountAccept.m_num));
		Buy(vip.m_btnBuy, "BuyConsumableItem");
		Assert.Equal(new[] { 7, 15 }, new[] { Tester.Items[3], Tester.Items[4] });
		Assert.Equal(12, Tester.Gem);
		Assert.Equal(15, Top(top.m_transNumFriend));

		lobby.OnVipShop();
		Engine.Run(1);
		Assert.Equal(5, shop.m_mode);
		shop.OnClose();
		Engine.Run(1);
		Assert.Equal(-10000f, shop.transform.position.z);
		NoErrors();
	}

	[Fact]
	public void ShortOfGemsOrCoinsOffersTheTabThatSellsThem()
	{
		Tester.Gem = 2;
		Tester.Coin = 100;
		EnterLobby().OnShop();
		Engine.Run(1);
		var shop = Shop();
		shop.m_selector.OnSelect_3();
		Buy(Tab<UIShopCoin>().m_cell[0].m_btnBuy, "BuyCoinByGem");
		Assert.Equal("Not enough gems. Go to the shop?", PopupText());
		Answer(false);
		Assert.Equal(3, shop.m_mode);
		Buy(Tab<UIShopCoin>().m_cell[0].m_btnBuy, "BuyCoinByGem");
		Answer(true);
		Assert.Equal(2, shop.m_mode);
		Assert.True(Tab<UIShopCash>().gameObject.activeSelf);

		shop.m_selector.OnSelect_1();
		Buy(Tab<UIShopGame>().m_cell[0].m_btnBuy, "BuyConsumableItem");
		Assert.Equal("Not enough coins. Go to the shop?", PopupText());
		Answer(true);
		Assert.Equal(3, shop.m_mode);
		Assert.Equal(new[] { 2, 100, 0 }, new[] { Tester.Gem, Tester.Coin, Tester.Items[0] });
		NoErrors();
	}

	[Fact]
	public void GemPurchaseUnpaidFinishesTheOrderAsFailed()
	{
		EnterLobby().OnShop();
		Engine.Run(1);
		Buy(Tab<UIShopCash>().m_cell[0].m_btnBuy, "BuyItemOrderFinish");
		Assert.Contains("GoogleIAB.purchaseProduct(gem_10): not paid", Engine.Log);
		Assert.Equal(1, Asked("BuyItemPreOrder"));
		Assert.Equal(0, Asked("BuyItemOrder"));
		Assert.Equal("F", Server.Data.Orders.Single().State);
		Assert.Equal(0, new BillingInfoMgr().GetCount());
		Assert.Equal(0, PlayerPrefs.GetInt("Cash_Buy", -1));
		Assert.Equal(50, Tester.Gem);
		Assert.Null(Find<UICommonPopupSmall>());
		NoErrors();
	}

	[Fact]
	public void GemPurchasePaidIsConfirmedFinishedAndConsumed()
	{
		EnterLobby().OnShop();
		Engine.Run(1);
		GoogleIAB.TestMakeNextPurchaseSucceed();
		Tab<UIShopCash>().m_cell[1].m_btnBuy.Press();
		Assert.True(Until(() => PopupText() == "Sukses", 5));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Asked("BuyItemPreOrder"), Asked("BuyItemOrder"), Asked("BuyItemOrderFinish") });
		Assert.Contains("GoogleIAB.consumeProduct(gem_30): consumed", Engine.Log);
		Assert.Equal("S", Server.Data.Orders.Single().State);
		Assert.Equal(80, Tester.Gem);
		Assert.Equal(0, new BillingInfoMgr().GetCount());
		Assert.Equal(1, PlayerPrefs.GetInt("Cash_Buy", -1));
		Assert.Null(GameObject.Find("POPUP_LOADING"));
		Engine.Run(1);
		Assert.Equal(80, Top(Find<UITop>().m_transNumCash));
		Answer(true);

		GoogleIAB.TestMakeNextPurchaseSucceed();
		Tab<UIShopCash>().m_cell[1].m_btnBuy.Press();
		Assert.True(Until(() => Server.Data.Orders.Count == 2, 5));
		Server.Data.Orders[1].Sku = "gem_10";   // paid at Google for another product than the order's
		Assert.True(Until(() => PopupText() != null, 5));
		Assert.Equal("The payment could not be confirmed.", PopupText());
		Assert.Equal(("F", 80), (Server.Data.Orders[1].State, Tester.Gem));
		Assert.Equal(0, new BillingInfoMgr().GetCount());
		NoErrors();
	}

	[Fact]
	public void FreeGemsFromTheVideo()
	{
		EnterLobby().OnShop();
		Engine.Run(1);
		var shop = Shop();
		shop.m_FreeGemBtn.Press();
		var list = GameObject.Find("FreeGem_List");
		Assert.Equal(Vector3.zero, list.transform.position);
		Assert.False(shop.popupShop.gameObject.activeSelf);

		list.GetComponent<FreeGemManager>().ShowAds();
		Assert.True(Until(() => Tester.Gem == 51, 5));
		Assert.Equal(1, Asked("MemberItemSend"));
		Engine.Run(1);
		Assert.Equal(51, Top(Find<UITop>().m_transNumCash));

		shop.AdFreeGem_Popup_Hide();
		Assert.Equal(1500f, list.transform.position.y);
		Assert.True(shop.popupShop.gameObject.activeSelf);
		NoErrors();
	}

	static PopupMsgBoxCell Cell(PopupMsgBox box, int i) => box.m_list.GetItem(i).GetComponent<PopupMsgBoxCell>();

	[Fact]
	public void GiftInboxListsNewestFirstAndReceivingLeavesTheBox()
	{
		var lobby = EnterLobby();
		var box = lobby.m_popupMsgBox;
		lobby.OnGift();
		Assert.True(Until(() => box.m_list.Count == 2, 5));
		var admin = Cell(box, 0);
		Assert.Equal("Welcome gift: 1000 coins!", admin.m_txtMsg.Text);
		Assert.False(admin.m_btnReceive.IsHidden());
		Assert.True(admin.m_btnView.IsHidden());
		Assert.False(Cell(box, 1).m_btnView.IsHidden());
		Assert.True(Cell(box, 1).m_btnReceive.IsHidden());

		admin.m_btnReceive.Press();
		Assert.True(Until(() => PopupText() != null, 5));
		Assert.Equal("The gift has been received.", PopupText());
		Assert.Equal(4000, Tester.Coin);
		Answer(true);
		Assert.True(Until(() => box.m_list.Count == 1, 5));
		Assert.Equal(1, Num(box.m_uiGiftCount.m_num));
		Assert.Equal("Minji wants to be your friend.", Cell(box, 0).m_txtMsg.Text);
		NoErrors();
	}

	// the invitation's detail popup opened from the inbox's view button
	PopupMsgBoxDetail View(PopupMsgBox box, int cell)
	{
		Cell(box, cell).m_btnView.Press();
		PopupMsgBoxDetail detail = null;
		Assert.True(Until(() => (detail = Find<PopupMsgBoxDetail>()) != null && detail.m_txtItem.Text != "", 5));
		return detail;
	}

	[Fact]
	public void InvitationIsAcceptedOrRefusedFromItsDetail()
	{
		Server.Data.Links.Add(new GameServer.Link { From = 1005, To = 1001, State = "I", Date = new DateTime(2024, 4, 7) });
		Server.Data.Gifts.Add(new GameServer.Gift { No = 900, To = 1001, From = 1005, Kind = 1, Text = "Junho wants to be your friend.", Date = new DateTime(2024, 4, 7) });
		var lobby = EnterLobby();
		var box = lobby.m_popupMsgBox;
		lobby.OnGift();
		Assert.True(Until(() => box.m_list.Count == 3, 5));

		var detail = View(box, 2);
		Assert.Equal("Minji wants to be your friend.", detail.m_txtItem.Text);
		Assert.Contains(Engine.Log, l => l.StartsWith("[www]") && l.Contains("minji_1.png"));
		detail.OnOK();
		Assert.Equal("Accept this friend request?", PopupText());
		Answer(true);
		Assert.True(Until(() => Find<PopupMsgBoxDetail>() == null && box.m_list.Count == 2, 5));
		Assert.Equal("F", Server.Data.Links.Find(l => l.From == 1003 && l.To == 1001).State);

		detail = View(box, 0);
		Assert.Equal("Junho wants to be your friend.", detail.m_txtItem.Text);
		detail.OnCancel();
		Assert.Equal("Refuse this friend request?", PopupText());
		Answer(true);
		Assert.True(Until(() => Find<PopupMsgBoxDetail>() == null && box.m_list.Count == 1, 5));
		Assert.Equal("R", Server.Data.Links.Find(l => l.From == 1005 && l.To == 1001).State);
		Assert.Equal(1, Num(box.m_uiGiftCount.m_num));
		NoErrors();
	}

	[Fact]
	public void AcceptingWithFullFriendSlotsOffersTheVipShop()
	{
		for (int i = 0; i < 29; i++) Server.Data.Links.Add(new GameServer.Link { From = 1001, To = 3000 + i, State = "F" });
		var lobby = EnterLobby();
		lobby.OnGift();
		Assert.True(Until(() => lobby.m_popupMsgBox.m_list.Count == 2, 5));
		View(lobby.m_popupMsgBox, 1).OnOK();
		Answer(true);
		Assert.True(Until(() => PopupText() == "You have used all of today's accepts. Go to the VIP shop?", 5));
		Answer(true);
		Assert.Equal(5, Shop().m_mode);
		Assert.Equal("I", Server.Data.Links.Find(l => l.From == 1003 && l.To == 1001).State);
		NoErrors();
	}

	static PopupGiveCandy GiveCandy(LobbyMgr lobby)
	{
		var popup = Tools.ShowPopupGiveCandy(new UserInfo { m_no = 1002, m_name = "Jiyeon" }, lobby.transform, -5f, null);
		Engine.Run(1);
		return popup;
	}

	[Fact]
	public void GiveCandyPaysGemsAndPostsTheChatMessage()
	{
		Tester.Gem = 1000;
		var popup = GiveCandy(EnterLobby());
		Assert.Equal(1000, Num(popup.m_numMyGem));
		popup.m_btnGive.Press();
		Assert.Equal("Please choose how many candies to give.", PopupText());
		Answer(true);

		popup.m_btnAddCount[1].Press();
		popup.m_btnAddCount[2].Press();
		Assert.Equal(600, Num(popup.m_numGive));
		Assert.Equal(600, Num(popup.m_numUseGem));
		popup.m_btnAddCount[0].Press();
		Assert.Equal(0, Num(popup.m_numGive));
		popup.m_btnAddCount[1].Press();
		popup.m_btnGive.Press();
		Assert.True(Until(() => Asked("ChattingMessageSend") == 1 && Find<PopupGiveCandy>() == null, 5));
		Assert.Equal(900, Tester.Gem);
		Assert.Equal(100, Server.Data.Member(1002).Items[8]);
		var msg = Server.Data.Rooms.Find(r => r.Seq == 501).Messages.Last();
		Assert.Equal(("Tester gave Jiyeon 100 candies!", "1"), (msg.Text, msg.Extra));
		NoErrors();
	}

	[Fact]
	public void GiveCandyShortOfGemsOffersTheGemShop()
	{
		var popup = GiveCandy(EnterLobby());
		popup.m_btnAddCount[1].Press();
		popup.m_btnGive.Press();
		Assert.True(Until(() => PopupText() != null, 5));
		Assert.Equal("Not enough gems to buy candies. Go to the shop?", PopupText());
		Answer(true);
		Assert.Equal(2, Shop().m_mode);
		Assert.Null(Find<PopupGiveCandy>());
		Assert.Equal(new[] { 50, 0 }, new[] { Tester.Gem, Server.Data.Member(1002).Items[8] });
		NoErrors();
	}

	[Fact]
	public void CandyShopListsGoodsAndExchangesCandies()
	{
		Tester.Items[8] = 30;
		var shop = Tools.ShowPopupCandyShop(EnterLobby().transform, -5f);
		Assert.True(Until(() => shop.m_txtDesc[1].Text == "Cake", 5));
		Assert.Equal(("Coffee", "20"), (shop.m_txtDesc[0].Text, shop.m_txtPrice[0].Text));
		Assert.Equal(new[] { true, true, false, false }, shop.m_btnBuy.Select(b => b.gameObject.activeSelf));
		Assert.Equal(("1 / 1", "30"), (shop.m_txtPage.Text, shop.m_txtMyCandy.Text));

		shop.m_btnBuy[1].Press();
		Answer(true);
		Assert.True(Until(() => PopupText() == "Not enough candies.", 5));
		Answer(true);
		shop.m_btnBuy[0].Press();
		Answer(true);
		Assert.True(Until(() => PopupText() == "Your coffee coupon is on its way.", 5));
		Assert.Equal("10", shop.m_txtMyCandy.Text);
		Assert.Equal(10, Tester.Items[8]);
		Assert.Contains((1001, 0, "gifticon", "G100"), Server.Data.Reports);
		NoErrors();
	}
}
