using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 1-6: launch gate, intro and auto-login, log in, join, find ID/password, guest game.
public class IntroTests : GameTest
{
	public IntroTests(ServerFixture f) : base(f) { }

	// ---- helpers: what the player sees and taps

	static void NoErrors() => Assert.DoesNotContain(Engine.Log, l => l.StartsWith("[error]"));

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

	static UIJoin OpenJoin(IntroMgr intro)
	{
		intro.OnShowJoin();
		var term = Wait<UITerm>();
		Engine.Run(1);
		term.m_check[0].Press();
		term.OnCheck();
		Assert.Null(Find<UIJoin>());
		term.m_check[1].Press();
		term.OnCheck();
		var join = Wait<UIJoin>();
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
		Engine.Reset();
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
}
public class IntroProbe : GameTest
{
	public IntroProbe(ServerFixture f) : base(f) { }
	[Fact]
	public void Guest()
	{
		var intro = ShowIntro();
		intro.OnGuestLogin();
		PopupSelectGender g = null;
		Assert.True(Until(() => (g = Find<PopupSelectGender>()) != null));
		Engine.Run(1);
		g.m_btnF.Press();
		Assert.True(Until(() => Application.loadedLevelName == "Game_block"));
		Engine.Run(120);
		foreach (var l in Engine.Log) Console.WriteLine("LOG " + l);
	}
}
