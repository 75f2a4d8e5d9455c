using System.Linq;
using UnityEngine;
using Xunit;

public class MoreTests : GameTest
{
	public MoreTests(ServerFixture f) : base(f) { }

	static MoreMgr OpenMore()
	{
		EnterLobby();
		Find<UIFooter>().transform.FindChild("btn_5").GetComponent<UIButton>().Press();
		Assert.True(Until(() => Application.loadedLevelName == "More"));
		Engine.Run(1);
		return Find<MoreMgr>();
	}

	static UICommonPopupSmall Popup()
	{
		UICommonPopupSmall p = null;
		Assert.True(Until(() => (p = Find<UICommonPopupSmall>("Popup")) != null));
		return p;
	}


	static int Downloads(string file) => Engine.Log.Count(l => l.StartsWith("[www] http") && l.EndsWith("/img/" + file));

	static PopupEventDetail OpenDetail(UIEventMgr events)
	{
		events.m_list.GetItem(1).Press();
		PopupEventDetail detail = null;
		Assert.True(Until(() => (detail = Find<PopupEventDetail>("EventDetailPopup")) != null && detail.m_list.Count == 1));
		Engine.Frame();
		return detail;
	}

	[Fact]
	public void Events()
	{
		// the attendance event (302) gets a second entry row
		Server.Data.Events[1].Add(new System.Xml.Linq.XElement("EVENT_SUBSCRIPT_INFO", new System.Xml.Linq.XElement("subscript_need_count", 1)));
		var more = OpenMore();
		more.m_btnEvent.Press();
		var events = more.m_uiEvent;
		Assert.True(Until(() => events.m_list.Count == 2));
		Assert.True(events.m_imgNoData.IsHidden());
		var item = OpenDetail(events).m_item;
		Assert.Equal("1", item.m_txtRemain.Text);
		item.m_bg.transform.FindChild("Subscript_1").GetComponent<EventDetailSubscriptCell>().m_btnSubscript.Press();
		Assert.Equal("You have entered the event. Good luck!", Popup().m_txt1.Text);
		Assert.Equal((1001, 302L, 1), Server.Data.Subscriptions.Single());
		Assert.True(Until(() => item.m_txtRemain.Text == "0"));
		Engine.Run(1);
		Assert.Equal("1", item.m_bg.transform.FindChild("Subscript_1").GetComponent<EventDetailSubscriptCell>().m_txtCount.Text);
		var btn = item.m_bg.transform.FindChild("Subscript_0").GetComponent<EventDetailSubscriptCell>().m_btnSubscript;
		Assert.False(btn.controlIsEnabled);
		btn.Press();
		Engine.Run(1);
		Assert.Single(Engine.Log, l => l.EndsWith("/SetEventSubscript"));
		Assert.Equal(1, Downloads("event_attend_detail.png"));

		Popup().m_btnOK.Press();
		Find<PopupEventDetail>("EventDetailPopup").m_btnClose.Press();
		Assert.True(Until(() => Find<PopupEventDetail>("EventDetailPopup") == null));
		System.IO.File.WriteAllText(Application.persistentDataPath + "/event/detail/event_attend_detail.png", "broken");
		OpenDetail(events);
		Assert.Equal(2, Downloads("event_attend_detail.png"));

		events.m_btnClose.Press();
		Assert.True(Until(() => !events.gameObject.activeSelf));
		more.m_btnEvent.Press();
		Assert.True(Until(() => Engine.Log.Count(l => l.EndsWith("/event/list/event_sms.png")) == 2));
		Engine.Frame();
		Assert.Equal(2, events.m_list.Count);
		Assert.Equal(1, Downloads("event_sms.png"));
		NoErrors();
	}

	[Fact]
	public void NoticesAndFaq()
	{
		var more = OpenMore();
		more.m_btnNotice.Press();
		var notice = more.m_uiNotice;
		Assert.True(Until(() => notice.m_list.Count == 4));
		var q = notice.m_goList[0].GetComponent<NoticeCellQ>();
		var a = notice.m_goList[1].GetComponent<NoticeCellA>();
		Assert.Equal("- Welcome to WeDate", q.m_txt.Text);
		Assert.Equal("2024/04/01", q.m_txtTime.Text);
		Assert.True(a.m_txt.IsHidden());
		notice.m_list.GetItem(0).Press();
		Assert.False(a.m_txt.IsHidden());
		Assert.Equal("Pop the blocks and meet new friends!", a.m_txt.Text);
		notice.m_list.GetItem(0).Press();
		Assert.True(a.m_txt.IsHidden());

		more.m_btnFaq.Press();
		var faq = more.m_uiFaq;
		Assert.True(Until(() => faq.m_list.Count == 4 && !notice.gameObject.activeSelf));
		var fq = faq.m_goList[2].GetComponent<FaQCellQ>();
		var fa = faq.m_goList[3].GetComponent<FaQCellA>();
		Assert.Equal("- How do I add a friend?", fq.m_txt.Text);
		faq.m_list.GetItem(2).Press();
		Assert.False(fa.m_txt.IsHidden());
		Assert.Equal("Clear a game and send a friend request.", fa.m_txt.Text);
		Engine.PressKey(KeyCode.Escape);
		Assert.True(Until(() => !faq.gameObject.activeSelf));
		Engine.PressKey(KeyCode.Escape);
		Assert.False(Popup().m_imgText.IsHidden());
		NoErrors();
	}

	static void ChangePwd(UIAccountPwd pwd, string old, string pwd0, string pwd1, string msg)
	{
		Assert.True(Until(() => UIAccountPwd.m_bShowInput));
		Engine.TypeInto(0, old);
		Engine.TypeInto(1, pwd0);
		Engine.TypeInto(2, pwd1);
		Engine.Frame();
		pwd.m_btnChange.Press();
		Answer(msg);
	}

	[Fact]
	public void ChangePassword()
	{
		var more = OpenMore();
		more.m_btnAccount.Press();
		var account = more.m_uiAccount;
		Engine.Run(1);
		Assert.Equal("tester@wedate.com", account.m_txtID.Text);
		var pwd = account.m_accountPwd;
		ChangePwd(pwd, "test1234", "abc", "abc", "The password must be 6 to 40 characters.");
		ChangePwd(pwd, "test1234", "newpass1", "newpass2", "The passwords do not match.");
		ChangePwd(pwd, "wrong123", "newpass1", "newpass1", "The password is incorrect.");
		Assert.Equal("test1234", Server.Data.Member(1001).Password);
		ChangePwd(pwd, "test1234", "newpass1", "newpass1", "Your password has been changed.");
		Assert.Equal("newpass1", Server.Data.Member(1001).Password);
		Assert.Equal("newpass1", Setting.instance.m_Pwd);
		NoErrors();
	}

	static UIAccountMgr OpenAccount()
	{
		var more = OpenMore();
		more.m_btnAccount.Press();
		Engine.Run(1);
		return more.m_uiAccount;
	}

	[Fact]
	public void TermsAndLogout()
	{
		var account = OpenAccount();
		account.OnShowTerms();
		UITerm term = null;
		Assert.True(Until(() => (term = Find<UITerm>("PopupTerms")) != null && term.m_listTerm[1].Count > 0));
		Assert.False(UIAccountPwd.m_bShowInput);
		Assert.False(term.m_check[0].gameObject.activeSelf);
		term.OnBack();
		Assert.True(Until(() => Find<UITerm>("PopupTerms") == null));
		Assert.True(UIAccountPwd.m_bShowInput);

		account.OnLogout();
		var p = Popup();
		Assert.Equal("Do you want to log out?", p.m_txt1.Text);
		p.m_btnNo.Press();
		Engine.Run(1);
		Assert.Equal("More", Application.loadedLevelName);
		Assert.True(Server.Data.Member(1001).LoggedIn);

		account.OnLogout();
		Popup().m_btnYes.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Logo"));
		Assert.False(Server.Data.Member(1001).LoggedIn);
		Assert.Equal("", Setting.instance.m_ID);
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
		int beats = Engine.Log.Count(l => l.EndsWith("/TingGameGetCheckFlagInfo"));
		Engine.Run(35);
		Assert.Equal(beats, Engine.Log.Count(l => l.EndsWith("/TingGameGetCheckFlagInfo")));
		Assert.Single(Engine.Log, l => l.EndsWith("/Member_Login"));
		NoErrors();
	}

	[Fact]
	public void Withdraw()
	{
		var account = OpenAccount();
		account.OnWithdraw();
		var popup = Find<PopupWithdraw>();
		Assert.False(UIAccountPwd.m_bShowInput);
		popup.m_btnCancel.Press();
		Assert.True(Until(() => Find<PopupWithdraw>() == null));
		Assert.True(UIAccountPwd.m_bShowInput);

		account.OnWithdraw();
		var me = Server.Data.Member(1001);
		me.Seceded = true;
		Find<PopupWithdraw>().m_btnOK.Press();
		Answer("Member not found. Please log in again.");
		Assert.Equal("More", Application.loadedLevelName);
		me.Seceded = false;
		Find<PopupWithdraw>().m_btnOK.Press();
		var p = Popup();
		Assert.Equal("Your account has been deleted. Goodbye!", p.m_txt1.Text);
		Assert.Null(Server.Data.Member(1001));
		p.m_btnOK.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
		Assert.Equal("", Setting.instance.m_ID);
		NoErrors();
	}

	static void Answer(string msg)
	{
		var p = Popup();
		Assert.Equal(msg, p.m_txt1.Text);
		p.m_btnOK.Press();
		Engine.Run(1);
	}

	[Fact]
	public void PhoneRecertification()
	{
		OpenAccount();
		var phone = Find<UIAccountPhone>();
		Assert.Equal("010-1234-5678", phone.m_txtPhone.Text);
		phone.m_btnInputPhone.Press();
		Engine.TypeOnKeyboard("");
		Engine.Frame();
		phone.m_btnGetCert.Press();
		Answer("Please enter your phone number.");

		phone.m_btnInputPhone.Press();
		Engine.TypeOnKeyboard("01099998888");
		Engine.Frame();
		Assert.Equal("010-9999-8888", phone.m_txtPhone.Text);
		phone.m_btnGetCert.Press();
		UICommonPopup sent = null;
		Assert.True(Until(() => (sent = Find<UICommonPopup>()) != null));
		Assert.Equal("The certification number has been sent by SMS.", sent.m_txt.Text);
		sent.OnClose();
		Engine.Run(1);
		var me = Server.Data.Member(1001);

		phone.m_btnDoCert.Press();
		Answer("Please enter the certification number.");
		phone.m_btnInputCert.Press();
		Engine.TypeOnKeyboard("0000");
		Engine.Frame();
		phone.m_btnDoCert.Press();
		Answer("The certification number is incorrect.");
		Assert.Equal("01012345678", me.Phone);

		phone.m_btnInputCert.Press();
		Engine.TypeOnKeyboard(me.CertNo);
		Engine.Frame();
		Assert.Equal(me.CertNo, phone.m_txtCert.Text);
		phone.m_btnDoCert.Press();
		Answer("Your phone number has been changed.");
		Assert.Equal("010-9999-8888", GlobalMgr.instance.m_myInfo.m_phoneNo);
		Assert.Equal("010-9999-8888", me.Phone);
		Assert.Equal("", phone.m_txtCert.Text);
		NoErrors();
	}

	static PopupSMSInvitationStatus Status(int stamps)
	{
		PopupSMSInvitationStatus st = null;
		Assert.True(Until(() => (st = Find<PopupSMSInvitationStatus>()) != null && st.m_btnX.scriptWithMethodToInvoke != null));
		Assert.Equal(stamps, st.m_stamp.Count(x => !x.IsHidden()));
		return st;
	}

	static PopupSMSInvitation OpenInvitation(MoreMgr more, int stamps)
	{
		more.m_uiEvent.m_list.GetItem(0).Press();
		Status(stamps).m_btnX.Press();
		PopupSMSInvitation sms = null;
		Assert.True(Until(() => (sms = Find<PopupSMSInvitation>()) != null && Find<PopupSMSInvitationStatus>() == null));
		Engine.Frame();
		return sms;
	}

	static string[] Names(PopupSMSInvitation sms) =>
		sms.m_cell.Where(c => c.gameObject.activeSelf).Select(c => c.m_txtName.Text).ToArray();

	[Fact]
	public void SmsInvitation()
	{
		string file = System.IO.Path.GetTempFileName();
		System.IO.File.WriteAllText(file, "Tom\t010-1111-0009\nAlice\t010-1111-0001\nBob\t010-1111-0002\nChris\t010-1111-0003\nbroken line\n"
			+ "Gina\t010-1111-0004\nHana\t010-1111-0005\nMike\t010-1111-0006\nNora\t010-1111-0007\nSam\t010-1111-0008\n\uae38\ub3d9\t010-1111-0010\n");
		System.Environment.SetEnvironmentVariable("TINGGAME_CONTACTS", file);
		try
		{
			Server.Data.Member(1001).SmsInvites = 9;
			var more = OpenMore();
			more.m_btnEvent.Press();
			Assert.True(Until(() => more.m_uiEvent.m_list.Count == 2));
			var sms = OpenInvitation(more, 1);
			Assert.Equal(new[] { "Alice", "Bob", "Chris", "Gina", "Hana", "Mike", "Nora", "Sam" }, Names(sms));
			Assert.Equal("1 / 2", sms.m_txtPageIinfo.Text);
			Assert.False(sms.m_btn[1].controlIsEnabled);
			sms.m_btn[3].Press();
			Assert.Equal(new[] { "Tom", "\uae38\ub3d9" }, Names(sms));
			Assert.Equal("2 / 2", sms.m_txtPageIinfo.Text);
			Assert.False(sms.m_btn[2].controlIsEnabled);
			sms.m_btn[1].Press();
			Assert.Equal("1 / 2", sms.m_txtPageIinfo.Text);
			sms.m_tab.m_btn[4].Press();
			Assert.Equal(new[] { "Sam", "Tom", "\uae38\ub3d9" }, Names(sms));
			Assert.Equal("1 / 1", sms.m_txtPageIinfo.Text);
			Assert.False(sms.m_tab.m_btn[4].controlIsEnabled);
			sms.m_tab.m_btn[1].Press();
			Assert.Equal(new[] { "Alice", "Bob", "Chris" }, Names(sms));

			sms.m_cell[1].m_btn.Press();
			var p = Popup();
			Assert.Equal("Bob will receive an invitation SMS. Send it?", p.m_txt1.Text);
			p.m_btnYes.Press();
			Assert.True(Until(() => sms.m_txtCount.Text == "10"));
			Assert.Contains((1001, "01011110002"), Server.Data.SmsSent);
			Assert.False(sms.m_cell[1].m_btn.controlIsEnabled);
			Assert.True(sms.m_cell[0].m_btn.controlIsEnabled);
			Assert.True(Until(() => PopupText() == "Bob: the invitation SMS has been sent."));
			Popup().m_btnOK.Press();
			sms.OnClickBanner();
			Status(2).m_btnX.Press();
			Engine.Run(1);
			sms.m_btnClose.Press();
			Assert.True(Until(() => Find<PopupSMSInvitation>() == null));

			System.IO.File.AppendAllText(file, "Zed\t-\n");
			sms = OpenInvitation(more, 2);
			Assert.Equal("Bob", sms.m_cell[1].m_txtName.Text);
			Assert.False(sms.m_cell[1].m_btn.controlIsEnabled);
			sms.m_tab.m_btn[4].Press();
			sms.m_cell.First(c => c.m_txtName.Text == "Zed").m_btn.Press();
			Popup().m_btnYes.Press();
			Assert.True(Until(() => PopupText() == "No member matches the information you entered."));
			Assert.Equal(1, Server.Data.SmsSent.Count);
			NoErrors();
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("TINGGAME_CONTACTS", null);
		}
	}

	[Fact]
	public void FacebookNotLoggedIn()
	{
		Server.Data.Member(1001).FbInvites = 10;
		var account = OpenAccount();
		var footer = Find<UIFooter>();
		var fb = footer.transform.FindChild("btn_4").GetComponent<UIButton>();
		fb.Press();
		var p = Popup();
		Assert.Equal("Kamu bisa mendapatkan 1 poin per harinya.", p.m_txt1.Text);
		p.m_btnNo.Press();
		Engine.Run(1);
		fb.Press();
		Popup().m_btnYes.Press();
		Engine.Run(1);
		Assert.DoesNotContain(Engine.Log, l => l.EndsWith("/MemberItemSend"));
		Assert.Equal(0, PlayerPrefs.GetInt("Facebook_Login", 0));

		account.m_btnFaceBook_Logout.Press();
		Answer("Kamu harus Login ke Facebook");

		footer.transform.FindChild("btn_2").GetComponent<UIButton>().Press();
		Assert.True(Until(() => Application.loadedLevelName == "Friend"));
		Assert.True(Until(() => GlobalMgr.instance.m_myCharInfo.m_FaceBookInviteTotalCount == 10));
		Assert.Single(Engine.Log, l => l.EndsWith("/EventInfo"));
		var status = Tools.ShowPopupFaceBookInvitationStatus(Find<UIFriend>().transform, 99f, false);
		Assert.True(Until(() => status.m_btnX.scriptWithMethodToInvoke != null));
		Assert.Equal(2, status.m_stamp.Count(x => !x.IsHidden()));
		NoErrors();
	}
}
