using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	public LaunchTests(ServerFixture f) : base(f) { }

	[Fact]
	public void LogoAsksServerThenShowsIntroButtons()
	{
		var intro = ShowIntro();
		Assert.False(intro.m_btnGoNext.gameObject.activeSelf);
		Assert.Contains(Engine.Log, l => l.Contains("/GetGamePreInfo"));
	}
}
