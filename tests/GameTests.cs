using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 9-14: start a game from the mode popups, in-game items, the block game, bombs, result and friendship request, memo.
public class GameTests : GameTest
{
	public GameTests(ServerFixture f) : base(f) { }

	GameServer.Member Tester => Server.Data.Member(1001);
	int Asked(string page) => Server.Data.Requests.Count(p => p == page);
	static GlobalMgr G => GlobalMgr.instance;
	static string Msg(int code) => ErrorMsg.instance.GetMsg(code);

	// answers the small popup on screen as a tap on yes / no / OK does

	static int ShopTab() { Assert.True(Until(() => Find<PopupShop>() != null && Find<PopupShop>().popupShop.gameObject.activeSelf, 5)); return Find<PopupShop>().m_mode; }

	// the number a row of digit sprites shows (hidden leading zeros)
	static int Digits(PackedSprite[] num) => num.Reverse().Where(d => !d.IsHidden()).Aggregate(0, (v, d) => v * 10 + d.curFrame);

	static UIGameMode OpenMode(LobbyMgr lobby, int mode)
	{
		lobby.m_modeSelector.m_radio[mode].Press();
		Engine.Run(1);
		return lobby.m_uiMode[mode];
	}

	// from the lobby through the Silver popup's start button until the blocks take taps
	static GameMgr PlaySilver(LobbyMgr lobby = null)
	{
		var silver = (UIGameModeSilver)OpenMode(lobby ?? EnterLobby(), 0);
		silver.m_btnStart.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Game_block"));
		var game = Find<GameMgr>();
		Assert.True(Until(() => !game.m_goInputLock.activeSelf));
		Engine.Run(0.5f);
		return game;
	}

	// a premium condition: ticked (Gold) and its value picked in the selector the cell opens
	static void Choose(PremiumListCell cell, string desc)
	{
		cell.m_btnInput.Press();
		UIScrollSelector sel = null;
		Assert.True(Until(() => (sel = Find<UIScrollSelector>()) != null && sel.m_list.Count > 0, 5));
		Engine.Run(0.5f);
		for (int i = 0; i < sel.m_list.Count; i++) {
			var row = sel.m_list.GetItem(i).GetComponent<UIScrollSelectorCell>();
			if (row.m_txt.Text == desc) row.m_item.Press();
		}
		sel.OnOK();
		Assert.True(Until(() => Find<UIScrollSelector>() == null, 5));
	}

	static BlockMgr Blocks => Find<BlockMgr>();
	static BlockObj At(int x, int y) => Blocks.m_blockObj[x, y];

	// sets every block's colour, as the random draw would
	static void Paint(Func<int, int, int> colour)
	{
		for (int x = 0; x < 7; x++)
			for (int y = 0; y < 9; y++)
				At(x, y).SetType((short)colour(x, y));
	}
	// a tap on a block, then the blocks settle
	static void Tap(int x, int y) { At(x, y).m_btn.Press(); Assert.True(Until(() => !Find<GameMgr>().m_goInputLock.activeSelf, 3)); }
	static int Judged => Find<GameMgr>().m_uiJudge.GetComponent<PackedSprite>().curAnim;
	static int LastScore => G.m_gameScoreAry.Last();

	// the last blocks: nothing left to refill, one column of a colour in a board without other pairs, tapped
	static void LastMove(GameMgr game)
	{
		while (game.GetRemainTargetBlockCount() > 0) game.DecreaseTargetBlockCount();
		Paint((x, y) => x == 0 ? 2 : (x + y) % 2);
		At(0, 4).m_btn.Press();
		Assert.True(Until(() => game.m_popupUseItem.gameObject.activeSelf, 10));
	}

	[Fact]
	public void SilverGameRunsFromLobbyToResultAndBack()
	{
		var lobby = EnterLobby();
		var silver = (UIGameModeSilver)OpenMode(lobby, 0);
		silver.m_btnStart.Press();
		silver.OnStart();   // a second tap in the same moment
		Assert.True(Until(() => Application.loadedLevelName == "Game_block"));
		Assert.Equal(1, Asked("GameStart"));
		Assert.Equal(4, Tester.Life);
		Assert.Equal(2, Tester.Items[1]);   // the time item went into the game
		var target = Server.Data.Member((int)G.m_targetUser.m_no);
		Assert.Equal(2, target.Gender);
		Assert.NotEqual(1006, target.No);   // blocked by the tester

		var game = Find<GameMgr>();
		Assert.True(Until(() => !game.m_goInputLock.activeSelf));
		Engine.Run(0.5f);
		Assert.Contains(Engine.Log, l => l.Contains("/photo/high/" + target.RepPhoto));
		Assert.NotNull(game.m_texPhoto);
		Assert.Equal(0.75f, game.m_uiPhoto.m_fader.color.a, 2);   // the photo is covered while playing
		Assert.Equal(63, Enumerable.Range(0, 63).Count(i => At(i % 7, i / 7).m_type >= 0));
		Assert.Equal(GameDefine.LEVEL_BLOCK_COUNT[0] - 63, game.GetRemainTargetBlockCount());
		Assert.InRange(Digits(game.m_uiTimer.m_num), 73, 75);   // 60 s + 15 s of the time item

		Paint((x, y) => (x + y) % 2);
		At(3, 0).SetType(2); At(4, 0).SetType(2);
		Assert.Equal(GameDefine.LEVEL_BLOCK_COUNT[0].ToString(), game.m_uiGame.m_txtRemainCount.Text);
		Tap(3, 0);
		Assert.Equal((GameDefine.LEVEL_BLOCK_COUNT[0] - 2).ToString(), game.m_uiGame.m_txtRemainCount.Text);
		Assert.Equal((9 * 4 + 2 + 10) * 29, G.m_gameScore);
		Assert.True(Until(() => Digits(game.m_uiScore.m_num) == G.m_gameScore, 5));

		var bombs = game.m_popupUseItem;
		Assert.True(Until(() => bombs.gameObject.activeSelf, 90));
		Assert.Equal(0f, game.m_uiPhoto.m_fader.color.a);   // time-out revealed the photo
		Assert.Equal((GameDefine.LEVEL_BLOCK_COUNT[0] - 2).ToString(), bombs.m_txtRemainBlockCount.Text);
		bombs.m_btnCancel.Press();

		var result = game.m_popupResult;
		Assert.True(Until(() => result.m_txtCoin.Text != ""));
		Engine.Run(3);
		Assert.Equal(1, Asked("GameEnd"));
		int reward = int.Parse(result.m_txtCoin.Text);
		Assert.True(reward > 0);
		Assert.Equal(3000 + reward, Tester.Coin);
		Assert.Equal(G.m_gameScore, Tester.LastScore);
		Assert.False(result.m_btnProfile.controlIsEnabled);   // not cleared: no friendship request
		Assert.False(result.m_btnAddFriendDailyFree.controlIsEnabled);

		result.OnExit();
		Assert.True(Until(() => Application.loadedLevelName == "Lobby"));
		Engine.Run(2);
		Assert.Equal(3000 + reward, G.m_myCharInfo.m_assetInfo.m_coin);
		NoErrors();
	}

	[Fact]
	public void GoldAndVipSpendGemsOrATicketForTheChosenConditions()
	{
		var lobby = EnterLobby();
		var gold = (UIGameModeGold)OpenMode(lobby, 1);
		gold.m_btnStart.Press();
		Assert.Equal(Msg(-9100000), PopupText());   // no condition ticked
		Answer(true);
		gold.m_cell[0].m_btnUse.Press();
		Assert.Equal(2, Digits(gold.m_totalPrice));
		gold.m_btnStart.Press();
		Assert.Equal(Msg(-9100001), PopupText());   // area ticked, none chosen
		Answer(true);
		Choose(gold.m_cell[0], "Seoul");
		gold.m_cell[1].m_btnUse.Press();
		Assert.Equal(4, Digits(gold.m_totalPrice));
		gold.m_btnStart.Press();
		Assert.Equal(Msg(-9100002), PopupText());   // age ticked, none chosen
		Answer(true);
		gold.m_cell[1].m_btnUse.Press();
		gold.m_btnStart.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Game_block"));
		Assert.Equal(48, Tester.Gem);
		Assert.Equal(1002, G.m_targetUser.m_no);   // area code 1: the only match

		var game = Find<GameMgr>();
		Assert.True(Until(() => !game.m_goInputLock.activeSelf));
		Engine.Run(0.5f);
		Assert.Equal(GameDefine.LEVEL_BLOCK_COUNT[1] - 63, game.GetRemainTargetBlockCount());
		int shown = Digits(game.m_uiTimer.m_num);
		Assert.InRange(shown, GameDefine.LEVEL_GAME_TIME[1] + 13, GameDefine.LEVEL_GAME_TIME[1] + 15);
		game.OnReshuffle();   // the shuffle button (scene-wired)
		Assert.True(Until(() => Tester.Items[2] == 1, 5));
		Assert.Equal(1, G.m_myCharInfo.m_itemAsset.ITEM[2].m_count);
		Assert.True(Blocks.CanContinueable());
		game.OnPause();
		Assert.True(game.m_popupPause.gameObject.activeSelf);
		shown = Digits(game.m_uiTimer.m_num);
		Engine.Run(5);
		Assert.Equal(shown, Digits(game.m_uiTimer.m_num));   // the clock stands while paused
		game.m_popupPause.m_btnResume.Press();
		Engine.Run(3);
		Assert.InRange(Digits(game.m_uiTimer.m_num), shown - 4, shown - 2);
		game.OnPause();
		game.m_popupPause.m_btnRetire.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Lobby"));
		Engine.Run(1);

		var vip = (UIGameModeVIP)OpenMode(Find<LobbyMgr>(), 2);
		Assert.Equal("2", vip.m_txtVipCount.Text);
		vip.m_btnStart.Press();
		Assert.Equal(Msg(-9100002), PopupText());   // VIP always uses both conditions; area kept from Gold
		Answer(true);
		var jiyeon = Server.Data.Member(1002);
		Choose(vip.m_cell[1], G.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE, Math.Min(5, (jiyeon.Age - 15) / 5)));
		vip.m_btnStart.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Game_block"));
		Assert.Equal(1, Tester.Items[3]);
		Assert.Equal(48, Tester.Gem);
		Assert.Equal(1002, G.m_targetUser.m_no);
		game = Find<GameMgr>();
		Assert.True(Until(() => !game.m_goInputLock.activeSelf));
		Assert.Equal(GameDefine.LEVEL_BLOCK_COUNT[2] - 63, game.GetRemainTargetBlockCount());
		NoErrors();
	}

	[Theory]
	[InlineData(0, "life", -2010901, 4)]       // no life left: life shop
	[InlineData(2, "ticket", -9100010, 5)]     // no VIP ticket: VIP shop
	[InlineData(0, "coins", -2011501, 3)]      // server: the time item is gone and coins are short: coin shop
	[InlineData(1, "gems", -2014701, 2)]       // server: gems short for Gold: gem shop
	[InlineData(2, "tickets", -2012101, 2)]    // server: no VIP ticket left: item (gem) shop
	[InlineData(1, "Daegu", -1030102, 0)]      // server: nobody matches
	[InlineData(2, "Daegu", -9030102, 0)]      // the same in VIP mode has its own message
	public void StartRefusedShowsItsMessageAndShopTab(int mode, string lack, int code, int tab)
	{
		if (lack == "life") Tester.Life = 0;
		if (lack == "ticket") Tester.Items[3] = 0;
		var ui = OpenMode(EnterLobby(), mode);
		if (lack == "coins") { Tester.Items[1] = 0; Tester.Coin = 100; }
		if (lack == "gems") Tester.Gem = 1;
		if (lack == "tickets") Tester.Items[3] = 0;
		var cells = mode == 1 ? ((UIGameModeGold)ui).m_cell : mode == 2 ? ((UIGameModeVIP)ui).m_cell : null;
		if (mode == 1) cells[0].m_btnUse.Press();
		if (mode > 0) Choose(cells[0], lack == "Daegu" ? "Daegu" : "Busan");
		if (mode == 2) Choose(cells[1], "20-24");
		var start = mode == 0 ? ((UIGameModeSilver)ui).m_btnStart : mode == 1 ? ((UIGameModeGold)ui).m_btnStart : ((UIGameModeVIP)ui).m_btnStart;
		start.Press();
		Assert.True(Until(() => PopupText() != null, 5));
		Assert.Equal(Msg(code), PopupText());
		Assert.Equal(code == -2010901 || code == -9100010 ? 0 : 1, Asked("GameStart"));
		Assert.Equal(tab == 0, Find<UICommonPopupSmall>().m_uiOK.activeSelf);
		Answer(true);
		if (tab > 0) Assert.Equal(tab, ShopTab());
		Assert.Equal("Lobby", Application.loadedLevelName);
		start.Press();   // the popup can be started again
		Assert.True(Until(() => PopupText() != null, 5));
		NoErrors();
	}

	[Fact]
	public void ItemShopInTheModePopupBuysItemsAndShowsTheirCounts()
	{
		var silver = (UIGameModeSilver)OpenMode(EnterLobby(), 0);
		var sel = silver.m_gameItemShop.m_uiItemSelector;
		Assert.Equal(new[] { 0, 3, 2 }, sel.m_slot.Select(s => Digits(s.m_itemCount.m_num)));
		sel.m_slot[2].m_btnSelect.Press();
		Assert.Equal("Color bomb", sel.m_txtItemDesc.Text);
		Assert.Equal(400, Digits(sel.m_priceNum));
		silver.m_gameItemShop.m_btnBuy.Press();
		Assert.True(Until(() => Digits(sel.m_slot[2].m_itemCount.m_num) == 3, 5));
		Assert.Equal(3, Tester.Items[2]);
		Assert.Equal(2600, Tester.Coin);

		Tester.Coin = 100;
		sel.m_slot[0].m_btnSelect.Press();
		silver.m_gameItemShop.m_btnBuy.Press();
		Assert.True(Until(() => PopupText() != null, 5));
		Assert.Equal(Msg(-2011501), PopupText());
		Answer(true);
		Assert.Equal(3, ShopTab());
		Assert.Equal(0, Digits(sel.m_slot[0].m_itemCount.m_num));
		NoErrors();
	}

	[Fact]
	public void BlocksBreakByFloodFillScoreByGradeAndComboThenDropAndRefill()
	{
		var game = PlaySilver();
		int target = game.GetRemainTargetBlockCount();
		Paint((x, y) => (x + y) % 2);
		Tap(5, 5);   // no same-colour neighbour: nothing breaks
		Assert.Empty(G.m_gameScoreAry);

		At(0, 0).SetType(2); At(1, 0).SetType(2); At(1, 1).SetType(2); At(2, 2).SetType(2);
		BlockObj above0 = At(0, 1), above1 = At(1, 2), diagonal = At(2, 2);
		Tap(0, 0);
		Assert.Equal((9 * 9 + 3 + 10) * 29, LastScore);   // 3 blocks; the diagonal one stays
		Assert.Equal(0, Judged);
		Assert.Same(above0, At(0, 0));   // the column dropped by one, the next by two
		Assert.Same(above1, At(1, 0));
		Assert.Same(diagonal, At(2, 2));
		Assert.Equal(2, diagonal.m_type);
		Assert.Equal(target - 3, game.GetRemainTargetBlockCount());
		Assert.Equal(63, Enumerable.Range(0, 63).Count(i => At(i % 7, i / 7).m_type >= 0));   // refilled from the top

		Engine.Run(2);   // past the combo window
		Paint((x, y) => x == 3 || x == 4 && y < 4 ? 2 : (x + y) % 2);
		Tap(3, 0);
		Assert.Equal((9 * 169 + 13 + 10) * 29, LastScore);   // 13 blocks, no combo
		Assert.Equal(3, Judged);
		Paint((x, y) => x == 6 && y < 5 ? 3 : (x + y) % 2);
		Tap(6, 0);
		Assert.Equal((int)((9 * 25 + 5 + 10) * 29 * 1.09f), LastScore);   // within 1.6 s: combo 1
		Assert.Equal(1, Judged);
		Paint((x, y) => x == 1 ? 3 : (x + y) % 2);
		At(1, 8).m_btn.Press();
		Engine.Run(0.5f);
		Assert.True(game.m_uiCombo.gameObject.activeSelf);   // combo 2 is shown
		Assert.Equal(2, Digits(game.m_uiCombo.m_num));
		Assert.Equal((int)((9 * 81 + 9 + 10) * 29 * 1.09f * 1.09f), LastScore);
		Assert.Equal(2, Judged);
		Assert.Equal(G.m_gameScoreAry.Sum(), G.m_gameScore);
		NoErrors();
	}

	[Fact]
	public void NoMoveLeftEndsTheGameAndBombsClearTheRestOwnedFirstThenCoins()
	{
		Tester.Items[0] = 5;
		var game = PlaySilver();
		var col1 = Enumerable.Range(0, 9).Select(y => At(1, y)).ToArray();
		LastMove(game);
		Assert.Equal(col1, Enumerable.Range(0, 9).Select(y => At(0, y)));   // the empty column closed up
		Assert.All(Enumerable.Range(0, 9), y => Assert.Null(At(6, y)));
		Assert.Equal(0f, game.m_uiPhoto.m_fader.color.a);

		var bombs = game.m_popupUseItem;
		int remain = GameDefine.LEVEL_BLOCK_COUNT[0] - 9, coins = (int)((remain - 5) * 300 * 1.1f);
		Assert.Equal(remain.ToString(), bombs.m_txtRemainBlockCount.Text);
		Assert.Equal("5", bombs.m_txtMybombCount.Text);
		Assert.Equal(coins.ToString("#,##0"), bombs.m_txtNeedCoin.Text);
		bombs.m_btnUse.Press();
		Assert.True(Until(() => PopupText() != null, 5));
		Assert.Equal(Msg(-2011501), PopupText());
		Answer(true);
		Assert.Equal(3, ShopTab());
		Assert.Equal(5, Tester.Items[0]);

		Tester.Coin = coins + 10;
		bombs.m_btnUse.Press();
		var result = game.m_popupResult;
		Assert.True(Until(() => result.m_txtCoin.Text != "", 20));
		Assert.Equal(10 + int.Parse(result.m_txtCoin.Text), Tester.Coin);
		Assert.Equal(0, Tester.Items[0]);
		Assert.Equal(0, Enumerable.Range(0, 63).Count(i => At(i % 7, i / 7) != null && At(i % 7, i / 7).m_type >= 0));
		Assert.Equal(new[] { (9 * 81 + 9 + 10) * 29, 250 * 54 }, G.m_gameScoreAry);   // the last 9, then 250 for each bombed block
		Assert.Equal(G.m_gameScore, Tester.LastScore);
		NoErrors();
	}

	// the last move of a game against a member not linked to the tester, the rest bombed, until the result shows
	PopupResult Cleared(GameMgr game)
	{
		int target = (int)G.m_targetUser.m_no;
		Server.Data.Links.RemoveAll(l => l.From == 1001 && l.To == target || l.From == target && l.To == 1001);
		LastMove(game);
		Tester.Coin = 100000;
		game.m_popupUseItem.m_btnUse.Press();
		var result = game.m_popupResult;
		Assert.True(Until(() => result.m_txtCoin.Text != "", 20));
		Engine.Run(3);
		return result;
	}

	[Fact]
	public void ResultAsksForFriendshipFreeFirstThenWithATicketThenAPaidMemo()
	{
		var result = Cleared(PlaySilver());
		int target = (int)G.m_targetUser.m_no;
		Assert.True(result.m_btnAddFriendDailyFree.controlIsEnabled);   // cleared: today's free request is offered first
		Assert.False(result.m_btnAddFriendItem.gameObject.activeSelf);
		Assert.True(result.m_btnProfile.controlIsEnabled);
		result.OnExit();
		Assert.Equal(Msg(2500000), PopupText());   // the invite is still open
		Answer(false);

		result.OnAddfriendDailyFree();
		PopupInviteFriendfinished done = null;
		Assert.True(Until(() => (done = Find<PopupInviteFriendfinished>()) != null, 5));
		Assert.Contains(Server.Data.Links, l => l.From == 1001 && l.To == target && l.State == "I");
		Assert.Equal((1, 5), (Tester.FreeInvites, Tester.Items[4]));   // no ticket taken

		Tester.Gem = 1;   // a memo costs 2 gems
		done.m_btnSendMsg.Press();
		PopupSendMsg memo = null;
		Assert.True(Until(() => (memo = Find<PopupSendMsg>()) != null, 5));
		Engine.Run(1);
		Assert.Equal("2", memo.m_txtPrice.Text);
		memo.m_btnOK.Press();
		Assert.Equal(Msg(2900101), PopupText());   // nothing typed
		Answer(true);
		Engine.Run(1);
		Engine.TypeInto(0, new string('x', 290) + "0123456789abc");
		Engine.Run(0.5f);
		memo.m_btnOK.Press();
		Assert.True(Until(() => PopupText() != null, 5));
		Assert.Equal(Msg(-2019101), PopupText());
		Answer(true);
		Assert.Equal(2, ShopTab());
		Find<PopupShop>().OnClose();
		Assert.True(Until(() => Find<PopupSendMsg>() == null, 3));

		Tester.Gem = 10;
		done.m_btnSendMsg.Press();
		Assert.True(Until(() => (memo = Find<PopupSendMsg>()) != null, 5));
		Engine.Run(1);
		Engine.TypeInto(0, new string('x', 290) + "0123456789abc");
		Engine.Run(0.5f);
		memo.m_btnOK.Press();
		Assert.True(Until(() => PopupText() == Msg(2019000), 5));
		Assert.Equal(8, Tester.Gem);
		Assert.Equal(new string('x', 290) + "0123456789", Server.Data.Reports.Last().Text);   // at most 300 characters
		Assert.False(done.m_btnSendMsg.controlIsEnabled);
		Answer(true);

		done.m_btnX.Press();
		Assert.True(Until(() => Find<PopupInviteFriendfinished>() == null, 3));
		result.OnExit();   // invited: no question
		Assert.True(Until(() => Application.loadedLevelName == "Lobby"));

		result = Cleared(PlaySilver(Find<LobbyMgr>()));   // the next game: today's free request is used, a ticket is offered
		target = (int)G.m_targetUser.m_no;
		Assert.False(result.m_btnAddFriendDailyFree.gameObject.activeSelf);
		Tester.Items[4] = 0;
		result.OnAddfriend();
		Assert.True(Until(() => PopupText() != null, 5));
		Assert.Equal(Msg(-2015101), PopupText());
		Answer(true);
		Assert.Equal(5, ShopTab());
		Find<PopupShop>().OnClose();
		Assert.True(result.m_btnAddFriendItem.controlIsEnabled);

		Tester.Items[4] = 5;
		result.OnAddfriend();
		Assert.True(Until(() => Find<PopupInviteFriendfinished>() != null, 5));
		Assert.Contains(Server.Data.Links, l => l.From == 1001 && l.To == target && l.State == "I");
		Assert.Equal(4, Tester.Items[4]);
		Assert.Equal("4", result.m_txtFriendItemCount.Text);
		Assert.False(result.m_btnAddFriendItem.controlIsEnabled);
		NoErrors();
	}

	[Fact]
	public void PerfectGameOffersTheFreeRequestAndAnAlreadyInvitedMemberCountsAsSuccess()
	{
		var game = PlaySilver();
		int target = (int)G.m_targetUser.m_no;
		if (!Server.Data.Links.Exists(l => l.From == 1001 && l.To == target)) Server.Data.Links.Add(new GameServer.Link { From = 1001, To = target });
		int links = Server.Data.Links.Count, gifts = Server.Data.Gifts.Count;
		for (int left = GameDefine.LEVEL_BLOCK_COUNT[0]; left > 0; left -= 63) {   // every block of the game, one colour at a time
			for (int i = 0; i < 63; i++) if (At(i % 7, i / 7) != null && At(i % 7, i / 7).m_type >= 0) At(i % 7, i / 7).SetType(1);
			At(0, 0).m_btn.Press();
			Engine.Run(2);
		}
		Assert.True(Until(() => game.m_uiPerfect.gameObject.activeSelf, 10));
		Assert.False(game.m_popupUseItem.gameObject.activeSelf);
		var result = game.m_popupResult;
		Assert.True(Until(() => result.m_txtCoin.Text != "", 10));
		Engine.Run(3);
		Assert.Equal("250", result.m_txtCoin.Text);   // the stand-in's reward: 200 at most, +50 as the game was reported perfect
		Assert.True(result.m_btnAddFriendPerfectFree.controlIsEnabled);
		Assert.False(result.m_btnAddFriendItem.controlIsEnabled);

		result.OnAddfriendPerfect();
		Assert.True(Until(() => Find<PopupInviteFriendfinished>() != null, 5));
		Assert.Null(PopupText());
		Assert.Equal(1, Asked("FriendInvite"));
		Assert.Equal((links, gifts), (Server.Data.Links.Count, Server.Data.Gifts.Count));   // the server changed nothing
		result.OnExit();   // no question: the request counts as made
		Assert.True(Until(() => Application.loadedLevelName == "Lobby"));
		NoErrors();
	}
}
