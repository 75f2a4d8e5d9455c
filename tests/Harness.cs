using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game server stand-in once on a loopback port and points the program at it.
public class ServerFixture : IDisposable
{
	public static GameServer.Server Server;

	public ServerFixture()
	{
		if (Server == null) {
			Server = GameServer.Server.Start(0);
			Environment.SetEnvironmentVariable("TINGGAME_SERVER", Server.Url);
		}
	}

	public void Dispose() { }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture> { }

// Each test begins as a fresh start of the app: the engine world emptied and the program's singletons dropped.
[Collection("game")]
public abstract class GameTest
{
	protected GameServer.Server Server => ServerFixture.Server;

	protected GameTest(ServerFixture fixture)
	{
		Engine.Reset();
		Server.Reset();
		foreach (var type in typeof(GlobalMgr).Assembly.GetTypes()) {
			if (type.ContainsGenericParameters || type.Namespace != null) continue;
			var field = type.GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (field != null && !field.IsInitOnly && field.FieldType == type) field.SetValue(null, null);
		}
	}

	protected static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

	// Launch as a player does: Logo, server pre-info, then the intro buttons.
	protected static IntroMgr ShowIntro()
	{
		Engine.LoadScene("Logo");
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
		var intro = Find<IntroMgr>();
		Engine.Frame();
		Assert.True(Until(() => intro.m_goIntro.activeSelf));
		return intro;
	}

	// Log in through the login popup, typing ID and password, until the "go next" button shows.
	protected static IntroMgr LogIn(string id = "tester@wedate.com", string pwd = "test1234")
	{
		var intro = ShowIntro();
		intro.OnShowLogin();
		UILogin login = null;
		Assert.True(Until(() => (login = Find<UILogin>()) != null));
		Engine.TypeInto(0, id);
		Engine.TypeInto(1, pwd);
		Engine.Run(1);
		login.OnLogin();
		Assert.True(Until(() => intro.m_btnGoNext.gameObject.activeSelf));
		return intro;
	}

	// Log in and take the "go next" button to the lobby.
	protected static LobbyMgr EnterLobby(string id = "tester@wedate.com", string pwd = "test1234")
	{
		LogIn(id, pwd).GetItemTable();
		Assert.True(Until(() => Application.loadedLevelName == "Lobby"));
		Engine.Run(2);
		return Find<LobbyMgr>();
	}

	protected static T Find<T>(string name) where T : Component
	{
		var go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	protected static void NoErrors() => Assert.DoesNotContain(Engine.Log, l => l.StartsWith("[error]"));

	protected static string PopupText() { var p = Find<UICommonPopupSmall>(); return p == null ? null : p.m_txt1.Text; }

	// Answers the common small popup as a tap would: OK when it has only OK, else yes or no.
	protected static void Answer(bool yes)
	{
		var p = Find<UICommonPopupSmall>();
		(p.m_uiOK.activeSelf ? p.m_btnOK : yes ? p.m_btnYes : p.m_btnNo).Press();
		Engine.Run(1);
	}

	protected static bool Until(Func<bool> cond, float seconds = 30) => Engine.RunUntil(cond, seconds);
}
