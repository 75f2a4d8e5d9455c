using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 1-6: launch gate, intro and auto-login, log in, join, find ID/password, guest game.
public class IntroTests : GameTest
{
	public IntroTests(ServerFixture f) : base(f) { }

	// ---- helpers: what the player sees and taps


	// the message popup on screen shows the text of this code; answered as its button would
	static UICommonPopupSmall Popup(object code)
	{
		UICommonPopupSmall p = null;
		Assert.True(Until(() => (p = Find<UICommonPopupSmall>()) != null, 10));
		Assert.Equal(ErrorMsg.instance.GetMsg(code.ToString()), p.m_txt1.Text);
		return p;
	}

	static void Ok(object code) { Popup(code).m_btnOK.Press(); Engine.Run(1); }

	static T Wait<T>() where T : UnityEngine.Object
	{
		T t = null;
		Assert.True(Until(() => (t = Find<T>()) != null, 10));
		return t;
	}

	// a picker opened by the join form: tap the row showing text, then OK
	static void Pick(string text)
	{
		var sel = Wait<UIScrollSelector>();
		Engine.Run(0.5f);
		for (int i = 0; i < sel.m_list.Count; i++) {
			var cell = sel.m_list.GetItem(i).GetComponent<UIScrollSelectorCell>();
			if (cell.m_txt.Text == text) cell.m_item.Press();
		}
		sel.OnOK();
		Engine.Run(0.5f);
	}

	// the app closed and started again: the saved setting file stays, everything else starts afresh
	static void Restart()
	{
		string file = Application.persistentDataPath + "/sidi_t.lib";
		byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
		Engine.Reset();
		foreach (var type in typeof(GlobalMgr).Assembly.GetTypes()) {
			if (type.ContainsGenericParameters || type.Namespace != null) continue;
			var field = type.GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (field != null && !field.IsInitOnly && field.FieldType == type) field.SetValue(null, null);
		}
		if (saved != null) File.WriteAllBytes(Application.persistentDataPath + "/sidi_t.lib", saved);
	}

	static UILogin OpenLogin(IntroMgr intro)
	{
		intro.OnShowLogin();
		var login = Wait<UILogin>();
		Engine.Run(1);
		return login;
	}

	static UIJoin JoinPopup() => Find<UIJoin>("prefPopupJoin(Clone)");

	static UIJoin OpenJoin(IntroMgr intro)
	{
		intro.OnShowJoin();
		var term = Wait<UITerm>();
		Engine.Run(1);
		term.m_check[0].Press();
		term.OnCheck();
		Assert.Null(JoinPopup());
		term.m_check[1].Press();
		term.OnCheck();
		UIJoin join = null;
		Assert.True(Until(() => (join = JoinPopup()) != null, 10));
		Engine.Run(1);
		return join;
	}

	// ---- job 1: launch

	[Fact]
	public void MaintenanceShowsTheWindowAndStaysOnLogo()
	{
		var ins = Server.Data.Inspection;
		ins.Element("inspection_tag").Value = "Y";
		ins.Element("start_time").Value = "2030-05-01 02:00:00";
		ins.Element("end_time").Value = "2030-05-01 06:00:00";
		Engine.LoadScene("Logo");
		var popup = Find<LogoMgr>().m_popupServerMaintenance;
		Assert.True(Until(() => popup.gameObject.activeSelf));
		Assert.Contains(Tools.GetFullDateTimeFormat(new DateTime(2030, 5, 1, 2, 0, 0)), popup.m_txtTime.Text);
		Assert.Contains(Tools.GetFullDateTimeFormat(new DateTime(2030, 5, 1, 6, 0, 0)), popup.m_txtTime.Text);
		Engine.Run(5);
		Assert.Equal("Logo", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void ForcedUpdateOffersOnlyTheStore()
	{
		Server.Data.Version.Element("min_version").Value = "9.0.0";
		Engine.LoadScene("Logo");
		Ok(-9999999);
		Assert.Contains("[openurl] market://details?id=com.wedate.tinggame", Engine.Log);
		Engine.Run(3);
		Assert.Equal("Logo", Application.loadedLevelName);
	}

	[Fact]
	public void RecommendedUpdateYesOpensStoreNoGoesOn()
	{
		Server.Data.Version.Element("last_version").Value = "1.0.1";
		Engine.LoadScene("Logo");
		Popup(-9999998).m_btnYes.Press();
		Assert.Contains("[openurl] market://details?id=com.wedate.tinggame", Engine.Log);
		Engine.Run(3);
		Assert.Equal("Logo", Application.loadedLevelName);
		Restart();
		Engine.LoadScene("Logo");
		Popup(-9999998).m_btnNo.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
	}

	[Fact]
	public void FailedPreInfoStillGoesToIntro()
	{
		Server.Data.Busy = true;
		Engine.LoadScene("Logo");
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
		var intro = Find<IntroMgr>();
		Assert.True(Until(() => intro.m_goIntro.activeSelf));
	}

	// ---- job 2: intro and auto-login

	[Fact]
	public void LoginIsSavedEncryptedAndTheNextStartLogsInByItself()
	{
		LogIn();
		string file = Application.persistentDataPath + "/sidi_t.lib";
		Assert.DoesNotContain("tester@wedate.com", File.ReadAllText(file));
		Assert.DoesNotContain("test1234", File.ReadAllText(file));
		Restart();
		Engine.LoadScene("Logo");
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
		var intro = Find<IntroMgr>();
		Engine.Frame();
		Assert.True(Until(() => intro.m_btnGoNext.gameObject.activeSelf));
		Assert.False(intro.m_goIntro.activeSelf);
		Assert.Null(Find<UILogin>());
		Assert.Equal("Ver 1.0.0", intro.m_txtVersion.Text);
		Assert.Equal(2, Server.Data.Requests.Count(r => r == "Member_Login"));
		NoErrors();
	}

	// credentials saved through the program's Setting file, then the app started
	static IntroMgr StartSaved(string id, string pwd = "test1234")
	{
		var s = Setting.instance;
		s.m_ID = id; s.m_Pwd = pwd; s.m_autoLogin = 1;
		s.Save();
		Restart();
		Engine.LoadScene("Logo");
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
		return Find<IntroMgr>();
	}

	[Fact]
	public void AutoLoginWithWrongPasswordShowsServerErrorAndButtons()
	{
		var intro = StartSaved("tester@wedate.com", "wrong!");
		Ok(-1010102);
		Assert.True(intro.m_goIntro.activeSelf);
		Assert.False(intro.m_btnGoNext.gameObject.activeSelf);
	}

	// ---- job 3: log in

	[Fact]
	public void LoginAsksForIdThenPasswordThenShowsServerError()
	{
		var login = OpenLogin(ShowIntro());
		login.OnLogin();
		Ok(2000010);
		Engine.TypeInto(0, "tester@wedate.com");
		Engine.Run(1);
		login.OnLogin();
		Ok(2000011);
		Engine.TypeInto(1, "wrongpass");
		Engine.Run(1);
		login.OnLogin();
		Popup(-1010102);
		Engine.TypeInto(0, "typed@over.message");   // no field is drawn over the message to take typing
		Engine.Run(1);
		Assert.Equal("tester@wedate.com", Setting.instance.m_ID);
		Ok(-1010102);
		Assert.NotNull(Find<UILogin>());
		Assert.False(Find<IntroMgr>().m_btnGoNext.gameObject.activeSelf);
		Assert.False(Server.Data.Member("tester@wedate.com").LoggedIn);
	}

	// ---- job 4: join

	[Fact]
	public void JoinThroughTermsAndTwoStepsReachesGoNext()
	{
		var intro = ShowIntro();
		var join = OpenJoin(intro);
		Engine.TypeInto(0, "newbie@wedate.com");
		Engine.TypeInto(1, "secret99");
		Engine.TypeInto(2, "secret99");
		Engine.Run(1);
		join.OnJoin1();
		Ok(2000014);
		Assert.True(join.m_uiStep[1].activeSelf);
		Engine.TypeInto(0, "Newbie");
		Engine.Run(1);
		join.OnGenderF();
		join.OnInputBirthdayY(); Pick("1999");
		join.OnInputBirthdayM();
		var months = Wait<UIScrollSelector>();
		Engine.Run(0.5f);
		Assert.Equal("12", months.m_list.GetItem(0).GetComponent<UIScrollSelectorCell>().m_txt.Text);   // the month picker is asked for last month first
		Pick("07");
		join.OnInputBirthdayD(); Pick("21");
		join.OnInputAddr1(); Pick(GlobalMgr.instance.m_address.GetAddr1(1));
		join.OnInputAddr2(); Pick(GlobalMgr.instance.m_address.GetAddr2(1, 2));
		Assert.Equal("1999", join.m_txtBirthdayY.Text);
		join.OnJoin2();
		Assert.True(Until(() => intro.m_btnGoNext.gameObject.activeSelf));
		var m = Server.Data.Member("newbie@wedate.com");
		Assert.Equal(("secret99", "Newbie", 2, "19990721", 1, 2, 3), (m.Password, m.Name, m.Gender, m.Birth, m.Addr1, m.Addr2, m.Step));
		Assert.True(m.LoggedIn);
		Assert.Equal(("01012345678", "01012345678"), (m.Phone, GlobalMgr.instance.m_myInfo.m_phoneNo));   // the first login answers the phone it stored
		Assert.Equal("newbie@wedate.com", Setting.instance.m_ID);
		NoErrors();
	}

	[Fact]
	public void JoinStep0ChecksIdPasswordAndConfirmation()
	{
		var join = OpenJoin(ShowIntro());
		foreach (var id in new[] { "a@b.c", "abc@defg", "ab.c@defg", "abcdefghij@klmnopqrstuvwxyz0123456789.com" }) {
			Engine.TypeInto(0, id);
			Engine.Run(1);
			join.OnJoin1();
			Ok(2000010);
		}
		Engine.TypeInto(0, "abc@de.fg");
		Engine.TypeInto(1, "12345");
		Engine.Run(1);
		join.OnJoin1();
		Ok(2000011);
		Engine.TypeInto(1, "123456");
		Engine.TypeInto(2, "123457");
		Engine.Run(1);
		join.OnJoin1();
		Ok(2000012);
		Engine.TypeInto(0, "tester@wedate.com");
		Engine.TypeInto(2, "123456");
		Engine.Run(1);
		join.OnJoin1();
		Ok(-1010201);
		Assert.True(join.m_uiStep[0].activeSelf);
		Assert.Null(Server.Data.Member("abc@de.fg"));
		Assert.Single(Server.Data.Requests, r => r == "MemberJoin_1");
	}

	[Fact]
	public void LoginOfUnfinishedJoinResumesStep1WhichChecksItsFieldsInOrder()
	{
		var intro = ShowIntro();
		var login = OpenLogin(intro);
		Engine.TypeInto(0, "step1@wedate.com");
		Engine.TypeInto(1, "test1234");
		Engine.Run(1);
		login.OnLogin();
		UIJoin join = null;
		Assert.True(Until(() => (join = JoinPopup()) != null, 10));
		Assert.True(join.m_uiStep[1].activeSelf);
		Engine.Run(1);
		join.OnJoin2(); Ok(2000001);
		Engine.TypeInto(0, "Stepper");
		Engine.Run(1);
		join.OnJoin2(); Ok(2000002);
		join.OnGenderM();
		join.OnJoin2(); Ok(2000003);
		join.OnInputBirthdayY(); Pick((DateTime.Now.Year - 10).ToString());
		join.OnInputBirthdayD(); Ok(2000006);
		join.OnInputBirthdayM(); Pick("01");
		join.OnInputBirthdayD(); Pick("01");
		join.OnJoin2(); Ok(2000005);
		join.OnInputBirthdayY(); Pick("2000");
		Assert.Equal("", join.m_txtBirthdayD.Text);
		join.OnInputBirthdayD(); Pick("15");
		join.OnInputAddr2(); Ok(2000007);
		join.OnJoin2(); Ok(2000004);
		join.OnInputAddr1(); Pick(GlobalMgr.instance.m_address.GetAddr1(0));
		join.OnInputAddr2(); Pick(GlobalMgr.instance.m_address.GetAddr2(0, 0));
		join.OnJoin2();
		Assert.True(Until(() => intro.m_btnGoNext.gameObject.activeSelf));
		var m = Server.Data.Member("step1@wedate.com");
		Assert.Equal(("Stepper", 1, "20000115", 3), (m.Name, m.Gender, m.Birth, m.Step));
		NoErrors();
	}

	[Fact]
	public void AutoLoginOfUncertifiedMemberResumesSmsStepAndCertifiesTypedNumber()
	{
		var intro = StartSaved("step2@wedate.com");
		UIJoin join = null;
		Assert.True(Until(() => (join = JoinPopup()) != null, 10));
		Assert.True(join.m_uiStep[2].activeSelf);
		Engine.Run(1);
		join.OnJoin3(); Ok(2000009);
		var m = Server.Data.Member("step2@wedate.com");
		join.OnRequestSms(); Ok(1000000);
		Assert.Contains((m.No, "01012345678"), Server.Data.SmsSent);
		Engine.TypeOnKeyboard(m.CertNo == "1234" ? "4321" : "1234");
		Engine.Run(1);
		join.OnJoin3(); Ok(-1010301);
		join.OnRequestSms(); Ok(1000000);
		Engine.TypeOnKeyboard(m.CertNo);
		Engine.Run(1);
		join.OnJoin3();
		Assert.True(Until(() => intro.m_btnGoNext.gameObject.activeSelf));
		Assert.Equal((3, "01012345678", true), (m.Step, m.Phone, m.LoggedIn));
		NoErrors();
	}

	[Fact]
	public void SmsStepRefusesAPhoneNumberShorterThanTenDigits()
	{
		Environment.SetEnvironmentVariable("TINGGAME_PHONE", "010123456");
		try {
			StartSaved("step2@wedate.com");
			UIJoin join = null;
			Assert.True(Until(() => (join = JoinPopup()) != null, 10));
			Engine.Run(1);
			join.OnRequestSms(); Ok(2000008);
			join.OnJoin3(); Ok(2000008);
			Assert.Empty(Server.Data.SmsSent);
		}
		finally { Environment.SetEnvironmentVariable("TINGGAME_PHONE", null); }
	}

	// ---- job 5: find ID / password

	static void Type(Action open, string text) { open(); Engine.TypeOnKeyboard(text); Engine.Frame(); }

	[Fact]
	public void FindIdAndPasswordByTypedNameOrIdAndPhone()
	{
		OpenLogin(ShowIntro()).OnFindAccount();
		var acc = Wait<UIAccount>();
		Engine.Run(1);
		Type(acc.OnInputID_Name, "Tester");
		Assert.Equal("Tester", acc.m_txtIDName.Text);
		acc.OnClickFindID();
		acc.OnClickFindPWD();
		Engine.Run(1);
		Assert.DoesNotContain(Server.Data.Requests, r => r.StartsWith("SearchMember"));
		Type(acc.OnInputID_Mobile, "01012345678");
		acc.OnClickFindID();
		UICommonPopupSmall p = null;
		Assert.True(Until(() => (p = Find<UICommonPopupSmall>()) != null));
		Assert.Equal("tester@wedate.com", p.m_txt1.Text);
		p.m_btnOK.Press();
		Engine.Run(1);
		Type(acc.OnInputPWD_ID, "jiyeon@wedate.com");
		Type(acc.OnInputPWD_Mobile, "01099998888");
		acc.OnClickFindPWD(); Ok(-1010401);
		Type(acc.OnInputPWD_Mobile, "01022223333");
		acc.OnClickFindPWD(); Ok(2000100);
		Assert.Equal((1002, "01022223333"), Assert.Single(Server.Data.SmsSent));

		Engine.PressKey(KeyCode.Escape);   // back closes the popup, the next one asks to quit
		Assert.True(Until(() => Find<UIAccount>() == null, 3));
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(1);
		Assert.False(Find<UICommonPopupSmall>().m_imgText.IsHidden());
		NoErrors();
	}

	// ---- job 6: guest game

	[Fact]
	public void GuestPlaysASamplePhotoAndTheResultAsksToJoin()
	{
		var intro = ShowIntro();
		Server.Data.Busy = true;   // a guest game the server refuses: its message, no gender choice, not a guest
		intro.OnGuestLogin();
		Ok(-1042);
		Assert.Null(Find<PopupSelectGender>());
		Assert.False(GlobalMgr.instance.m_bGuestLogin);
		Server.Data.Busy = false;
		intro.OnGuestLogin();
		var pick = Wait<PopupSelectGender>();
		Engine.Run(1);
		pick.m_btnF.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Game_block"));
		Assert.Equal(Gender.GENDER_F, GlobalMgr.instance.m_guestTargetGender);
		var game = Find<GameMgr>();
		Assert.True(Until(() => game.m_texPhoto != null));
		Assert.Equal("0", game.m_numBomb.Text);
		var result = game.m_popupResult;
		Assert.True(Until(() => result.m_txtCoin.Text == "0", 150));
		Engine.Run(3);
		result.OnAddfriendDailyFree();
		var please = Wait<PopupPleaseJoin>();
		please.m_btnN.Press();
		Engine.Run(1);
		Assert.Null(Find<PopupPleaseJoin>());
		result.OnProfile();
		Wait<PopupPleaseJoin>().m_btnY.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
		Assert.NotNull(Wait<UITerm>());
		Assert.Contains("GameStart", Server.Data.Requests);
		Assert.DoesNotContain("GameEnd", Server.Data.Requests);
		NoErrors();
	}
}
