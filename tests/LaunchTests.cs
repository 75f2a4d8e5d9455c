using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	public LaunchTests(ServerFixture f) : base(f) { }

	[Fact]
	public void LogoAsksServerThenShowsIntroButtons()
	{
		Engine.LoadScene("Logo");
		Assert.True(Until(() => Application.loadedLevelName == "Intro"));
		var intro = (IntroMgr)UnityEngine.Object.FindObjectOfType(typeof(IntroMgr));
		Assert.True(Until(() => intro.m_goIntro.activeSelf, 20));
		Assert.Contains(Engine.Log, l => l.Contains("/GetGamePreInfo"));
	}
}
