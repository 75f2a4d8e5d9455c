using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 27-31: friend list, received / sent invitations, blocked users, chat rooms and chat.
public class FriendChatTests : GameTest
{
	// a fresh app start also forgets the last friend tab (a static of UIFriend)
	public FriendChatTests(ServerFixture f) : base(f) =>
		typeof(UIFriend).GetField("m_lastMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, UIFriend.MODE_FRIEND);

	GameServer.Member Me => Server.Data.Member(1001);

	void Link(int from, int to, string state, System.DateTime date) =>
		Server.Data.Links.Add(new GameServer.Link { From = from, To = to, State = state, Date = date });

	GameServer.Link LinkOf(int from, int to) => Server.Data.Links.Last(l => l.From == from && l.To == to);

	// lobby footer button i (2 Friend, 3 Chat, 5 More) to its scene
	static void Footer(int i, string scene)
	{
		EnterLobby();
		Find<UIFooter>().transform.FindChild("btn_" + i).GetComponent<UIButton>().Press();
		Assert.True(Until(() => Application.loadedLevelName == scene));
		Engine.Run(2);
	}

	static UIFriend OpenFriends()
	{
		Footer(2, "Friend");
		return Find<UIFriend>();
	}

	static UIFriendListCell Cell(UIScrollList list, int i) => list.GetItem(i).GetComponent<UIFriendListCell>();
	static string[] Names(UIScrollList list) =>
		Enumerable.Range(0, list.Count).Select(i => list.GetItem(i).GetComponent<UIFriendListCell>().m_txtName.Text).ToArray();

	// the small popup on screen: its text, then the tap on "yes" / "ok"
	static new string PopupText()
	{
		Assert.True(Until(() => Find<UICommonPopupSmall>() != null, 3));
		return Find<UICommonPopupSmall>().m_txt1.Text;
	}
	static new void Answer(bool yes)
	{
		var p = Find<UICommonPopupSmall>();
		(yes ? p.m_btnYes : p.m_btnOK).Press();
		Engine.Run(2);
	}


	static ChatUI OpenedChat()
	{
		ChatUI chat = null;
		Assert.True(Until(() => (chat = Find<ChatUI>()) != null));
		Engine.Run(1);
		return chat;
	}

	static UIChatBalloon[] Balloons(ChatUI chat) => Enumerable.Range(0, chat.m_list.Count)
		.Select(i => chat.m_list.GetItem(i)).Where(x => x.name.StartsWith("prefChatBalloon")).Select(x => x.GetComponent<UIChatBalloon>()).ToArray();

	[Fact]
	public void FriendListShowsFriendsAndPassTimeThenChatsAndGoesToMyProfile()
	{
		Me.Periods[4] = System.DateTime.Now.AddDays(2).AddHours(3);
		var ui = OpenFriends();
		var list = ui.m_friendListMgr.m_list;
		Assert.Equal(new[] { "Jiyeon" }, Names(list));
		Assert.Contains("Seoul", Cell(list, 0).m_txtInfo.Text);
		Assert.False(Cell(list, 0).m_btnChat.IsHidden());
		Assert.True(Cell(list, 0).m_btnBlock.IsHidden());
		Assert.Equal("Tester", ui.m_txtMyName.Text);
		Assert.StartsWith("2", ui.m_txtFriendItemCount_0.Text);
		Assert.EndsWith("(+5Teman)", ui.m_txtFriendItemCount_0.Text);

		Cell(list, 0).m_btnChat.Press();
		var chat = OpenedChat();
		Assert.Equal("Jiyeon", chat.m_txtName.Text);
		Assert.Equal("Want to play a game later?", Balloons(chat).Last().m_content.Text);
		Assert.Contains("ChattingRequest", Server.Data.Requests);
		chat.m_btnClose.Press();
		Assert.True(Until(() => Find<ChatUI>() == null));

		ui.OnMyProfile();
		Assert.True(Until(() => Application.loadedLevelName == "Profile"));
		NoErrors();
	}

	[Fact]
	public void FriendListPutsNewFriendsFirstThenNamesInPagesOf20()
	{
		for (int i = 0; i < 20; i++) {
			Server.Data.Members.Add(new GameServer.Member { No = 3000 + i, Name = "F" + i.ToString("00"), Gender = 2, Birth = "19950101" });
			Link(3000 + i, 1001, "F", new System.DateTime(2024, 1, 1).AddDays(i));
		}
		Server.Data.Members.Add(new GameServer.Member { No = 3100, Name = "Zoe", Gender = 2, Birth = "19950101" });
		Link(1001, 3100, "F", System.DateTime.Now.AddHours(-1));
		var list = OpenFriends().m_friendListMgr.m_list;

		Assert.Equal(21, list.Count);
		Assert.Equal(new[] { "Zoe" }.Concat(Enumerable.Range(0, 19).Select(i => "F" + i.ToString("00"))), Names(list).Take(20));
		Assert.False(Cell(list, 0).m_iconNew.IsHidden());
		Assert.True(Cell(list, 1).m_iconNew.IsHidden());
		var more = list.GetItem(20).GetComponent<UIFriendListMoreCell>();
		more.m_btnMore.Press();
		Engine.Run(2);
		Assert.Equal(22, list.Count);
		Assert.Equal(new[] { "F19", "Jiyeon" }, Names(list).Skip(20));
		NoErrors();
	}

	[Fact]
	public void EditModeBlocksAFriendAndTheListReloads()
	{
		var ui = OpenFriends();
		Assert.Equal("5  Teman", ui.m_txtFriendItemCount_1.Text);
		ui.OnEditMode();
		var cell = Cell(ui.m_friendListMgr.m_list, 0);
		Assert.True(cell.m_btnChat.IsHidden());
		cell.m_btnBlock.Press();
		Assert.True(Until(() => !ui.m_friendListMgr.m_noData.IsHidden()));
		Assert.Equal("B", LinkOf(1001, 1002).State);
		Assert.Equal(0, ui.m_friendListMgr.m_list.Count);
		NoErrors();
	}

	[Fact]
	public void ServerBusyShowsItsMessageOnEachList()
	{
		var ui = OpenFriends();
		Server.Data.Busy = true;
		foreach (int tab in new[] { 1, 2, 0 }) {
			ui.m_modeSelector.m_tab[tab].Press();
			Assert.Equal("The server is busy. Please try again later.", PopupText());
			Answer(false);
		}
		Assert.Equal(0, ui.m_friendListMgr.m_list.Count);
		Find<UIFooter>().transform.FindChild("btn_3").GetComponent<UIButton>().Press();
		Assert.True(Until(() => Application.loadedLevelName == "Chat"));
		Assert.Equal("The server is busy. Please try again later.", PopupText());
		Answer(true);
		Find<UIFooter>().transform.FindChild("btn_5").GetComponent<UIButton>().Press();
		Assert.True(Until(() => Application.loadedLevelName == "More"));
		Engine.Run(1);
		Assert.Null(Find<UICommonPopupSmall>());
		Find<MoreMgr>().m_btnBlocked.Press();
		Assert.Equal("The server is busy. Please try again later.", PopupText());
		NoErrors();
	}

	[Fact]
	public void ReceivedInvitationsAcceptAndRefuseInEditMode()
	{
		Link(1005, 1001, "I", System.DateTime.Now.AddDays(-1));
		var ui = OpenFriends();
		ui.m_modeSelector.m_tab[1].Press();
		Engine.Run(2);
		var list = ui.m_invitedListMgr.m_list;
		Assert.Equal(new[] { "Junho", "Minji" }, Names(list));
		Assert.Equal("2024/04/03", Cell(list, 1).m_txtRegTime.Text);
		Assert.True(Cell(list, 1).m_btnRefuse.IsHidden());

		Cell(list, 1).m_btnAccept.Press();
		Assert.Equal("Accept this friend request?", PopupText());
		Answer(true);
		Assert.Equal("F", LinkOf(1003, 1001).State);
		Assert.Equal(new[] { "Junho" }, Names(list));

		ui.OnEditMode();
		Cell(list, 0).m_btnRefuse.Press();
		Assert.Equal("Refuse this friend request?", PopupText());
		Answer(true);
		Assert.Equal("R", LinkOf(1005, 1001).State);
		Assert.Equal(0, list.Count);

		ui.m_modeSelector.m_tab[0].Press();
		Engine.Run(2);
		Assert.Equal(new[] { "Minji", "Jiyeon" }, Names(ui.m_friendListMgr.m_list));
		NoErrors();
	}

	[Fact]
	public void AcceptWithFriendSlotsFullOffersTheVipShop()
	{
		for (int i = 0; i < 29; i++) Link(1001, 4000 + i, "F", new System.DateTime(2024, 1, 1));
		var ui = OpenFriends();
		ui.m_modeSelector.m_tab[1].Press();
		Engine.Run(2);
		Cell(ui.m_invitedListMgr.m_list, 0).m_btnAccept.Press();
		PopupText();
		Answer(true);
		Assert.Equal("You have used all of today's accepts. Go to the VIP shop?", PopupText());
		Assert.Equal("I", LinkOf(1003, 1001).State);
		Assert.Equal(new[] { "Minji" }, Names(ui.m_invitedListMgr.m_list));
		Answer(true);
		PopupShop shop = null;
		Assert.True(Until(() => (shop = Find<PopupShop>()) != null, 3));
		Assert.Equal(5, shop.m_mode);
		NoErrors();
	}

	[Fact]
	public void SentInvitationsShowDatesAndCancel()
	{
		Link(1001, 1005, "I", System.DateTime.Now.AddDays(-2));
		var ui = OpenFriends();
		ui.m_modeSelector.m_tab[2].Press();
		Engine.Run(2);
		var list = ui.m_inviteListMgr.m_list;
		Assert.Equal(new[] { "Junho", "Soyeon" }, Names(list));
		Assert.Equal("2024/04/04", Cell(list, 1).m_txtRegTime.Text);
		Assert.False(Cell(list, 1).m_btnAddFriend.IsHidden());

		ui.OnEditMode();
		Cell(list, 1).m_btnCancel.Press();
		Assert.Equal("Cancel this friend request?", PopupText());
		Answer(true);
		Assert.Equal("C", LinkOf(1001, 1004).State);
		Assert.Equal(new[] { "Junho" }, Names(list));
		NoErrors();
	}

	[Fact]
	public void BlockedUsersUnblockThenClose()
	{
		Footer(5, "More");
		var more = Find<MoreMgr>();
		more.m_btnBlocked.Press();
		var page = more.m_uiBlocked;
		Assert.True(Until(() => page.m_list.Count == 1));
		Assert.Equal(new[] { "Hana" }, Names(page.m_list));
		Assert.True(Cell(page.m_list, 0).m_btnUnblock.IsHidden());

		page.OnEditMode();
		Cell(page.m_list, 0).m_btnUnblock.Press();
		Assert.Equal("Unblock this member?", PopupText());
		Answer(true);
		Assert.DoesNotContain(Server.Data.Links, l => l.State == "B");
		Assert.Equal(0, page.m_list.Count);

		page.m_btnClose.Press();
		Assert.True(Until(() => !page.gameObject.activeSelf, 3));
		NoErrors();
	}

	[Fact]
	public void ChatRoomListOpensChatSendsAndShowsReadCounts()
	{
		Footer(3, "Chat");
		var rooms = Find<UIChatRoomList>();
		var row = rooms.m_list.GetItem(0).GetComponent<UIChatRoomCell>();
		Assert.Equal("Jiyeon", row.m_txtName.Text);
		Assert.Equal("Want to play a game later?", row.m_txtLastChat.Text);
		Assert.Equal("2", row.m_txtNewCount.Text);

		rooms.m_list.GetItem(0).Press();
		var chat = OpenedChat();
		var b = Balloons(chat);
		Assert.Equal(3, b.Length);
		Assert.StartsWith("2024/ 4/ 1", chat.m_list.GetItem(1).GetComponent<UIChatListCellTime>().m_txt.Text);
		Assert.Equal("", b[0].m_time[0].Text);
		Assert.NotEqual("", b[0].m_time[1].Text);
		Assert.Equal("1", b[1].m_txtReadCount.Text);

		Engine.TypeInto(0, "See you at eight");
		Engine.Run(1);
		chat.m_btnSend.Press();
		Assert.True(Until(() => Balloons(chat).Length == 4));
		Assert.Equal("See you at eight", Balloons(chat)[3].m_content.Text);
		Assert.Equal("See you at eight", Server.Data.Rooms[0].Messages.Last().Text);
		Assert.Equal("1", Balloons(chat)[3].m_txtReadCount.Text);
		Assert.Equal(Tools.GetDetailDateFormat(System.DateTime.Now), chat.m_list.GetItem(chat.m_list.Count - 2).GetComponent<UIChatListCellTime>().m_txt.Text);

		var room = Server.Data.Rooms[0];
		room.ReadB = room.Messages.Last().Seq;
		chat.m_btnClose.Press();
		Assert.True(Until(() => Find<ChatUI>() == null));
		Engine.Run(1);
		row = rooms.m_list.GetItem(0).GetComponent<UIChatRoomCell>();
		Assert.Equal("See you at eight", row.m_txtLastChat.Text);
		Assert.Equal("", row.m_txtNewCount.Text);
		rooms.m_list.GetItem(0).Press();
		Assert.All(Balloons(OpenedChat()), x => Assert.Equal("", x.m_txtReadCount.Text));
		NoErrors();
	}

	[Fact]
	public void ChatPagesOlderMessagesReportsAndLeaves()
	{
		var room = Server.Data.Rooms[0];
		for (int i = 0; i < 25; i++)
			room.Messages.Insert(i, new GameServer.Message { Seq = 10 + i, From = 1002, Text = "old " + i, Date = new System.DateTime(2024, 3, 1).AddHours(i) });
		Footer(3, "Chat");
		var rooms = Find<UIChatRoomList>();
		rooms.m_list.GetItem(0).Press();
		var chat = OpenedChat();
		Assert.Equal(20, Balloons(chat).Length);
		Assert.Equal("old 8", Balloons(chat)[0].m_content.Text);

		chat.m_list.GetItem(0).GetComponent<UIChatListMoreCell>().m_btnMore.Press();
		Assert.True(Until(() => Balloons(chat).Length == 28));
		Assert.Equal("old 0", Balloons(chat)[0].m_content.Text);
		chat.m_list.GetItem(0).GetComponent<UIChatListMoreCell>().m_btnMore.Press();
		Assert.True(Until(() => chat.m_list.GetItem(0).name.StartsWith("prefChatListCellTime")));
		Assert.Equal(28, Balloons(chat).Length);

		chat.m_btnReport.Press();
		Assert.Equal("Sukses", PopupText());
		Assert.Contains(Server.Data.Reports, r => r.User == 1001 && r.Target == 1002 && r.Kind == "chat");
		Answer(false);

		chat.m_btnOut.Press();
		Assert.True(Until(() => Find<ChatUI>() == null));
		Assert.True(room.OutA);
		Assert.True(Until(() => rooms.m_list.Count == 0));
		Assert.False(rooms.m_txtNoData.IsHidden());
		NoErrors();
	}

	[Fact]
	public void ChatPushTogglesInRoomListAndChatThenRowLeavesInEditMode()
	{
		Footer(3, "Chat");
		var rooms = Find<UIChatRoomList>();
		Assert.Equal(1, rooms.m_toggleChatPush.StateNum);
		rooms.m_toggleChatPush.Press();
		Assert.True(Until(() => !Me.ChatPush));
		Assert.Equal(0, Setting.instance.m_messageChat);

		rooms.m_list.GetItem(0).Press();
		var chat = OpenedChat();
		Assert.Equal(0, chat.m_toggleChatPush.StateNum);
		chat.m_toggleChatPush.Press();
		Assert.True(Until(() => Me.ChatPush));
		Assert.Equal(1, Setting.instance.m_messageChat);
		chat.m_btnClose.Press();
		Assert.True(Until(() => Find<ChatUI>() == null));

		var row = rooms.m_list.GetItem(0).GetComponent<UIChatRoomCell>();
		row.m_btnProfile.Press();
		Assert.True(Until(() => Find<UIProfile>() != null, 3));
		Assert.Equal(1002, GlobalMgr.instance.m_showProfile.m_no);
		Assert.True(row.m_btnOut.IsHidden());
		rooms.OnEditMode();
		row.m_btnOut.Press();
		Assert.True(Until(() => !rooms.m_txtNoData.IsHidden()));
		Assert.True(Server.Data.Rooms[0].OutA);
		Assert.Equal(0, rooms.m_list.Count);
		rooms.OnBack();
		Assert.True(Until(() => Application.loadedLevelName == "Lobby"));
		NoErrors();
	}

	[Fact]
	public void ChatRefusesEmptyOrBlockedMessageAndCandyGiftArrivesInTheRoom()
	{
		Me.Gem = Me.Items[8] = 500;
		Footer(3, "Chat");
		Find<UIChatRoomList>().m_list.GetItem(0).Press();
		var chat = OpenedChat();
		chat.m_btnSend.Press();
		Assert.Equal("Please enter the content.", PopupText());
		Assert.Equal(3, Server.Data.Rooms[0].Messages.Count);
		Answer(false);
		Link(1002, 1001, "B", System.DateTime.Now);
		Engine.TypeInto(0, "Are you there?");
		Engine.Run(1);
		chat.m_btnSend.Press();
		Assert.Equal("An error occurred. Please try again later.", PopupText());
		Assert.Equal(3, Server.Data.Rooms[0].Messages.Count);
		Answer(false);
		Server.Data.Links.RemoveAt(Server.Data.Links.Count - 1);

		chat.m_btnCandy.Press();
		PopupGiveCandy candy = null;
		Assert.True(Until(() => (candy = Find<PopupGiveCandy>()) != null, 3));
		Engine.Run(1);
		candy.m_btnAddCount[1].Press();
		candy.m_btnGive.Press();
		Assert.True(Until(() => Balloons(chat).Length == 4));
		Assert.Equal("Tester gave Jiyeon 100 candies!", Balloons(chat)[3].m_content.Text);
		NoErrors();
	}
}
