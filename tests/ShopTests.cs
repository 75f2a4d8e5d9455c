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
	static void NoErrors() => Assert.DoesNotContain(Engine.Log, l => l.StartsWith("[error]"));

	// the number a row of digit sprites shows (hidden leading zeros)
	static int Num(PackedSprite[] digits)
	{
		int v = 0;
		for (int i = digits.Length - 1; i >= 0; i--) if (!digits[i].IsHidden()) v = v * 10 + digits[i].curFrame;
		return v;
	}
	static int Top(Transform group) => Num(Enumerable.Range(0, 6).Select(i => group.FindChild("numTop_0_" + i).GetComponent<PackedSprite>()).ToArray());

	// the small popup on screen and its answers, as the taps give them
	static string PopupText() { var p = Find<UICommonPopupSmall>(); return p == null ? null : p.m_txt1.Text; }
	static void Answer(bool yes)
	{
		var p = Find<UICommonPopupSmall>();
		(p.m_uiOK.activeSelf ? p.m_btnOK : yes ? p.m_btnYes : p.m_btnNo).Press();
		Engine.Run(1);
	}

	static PopupShop Shop() => Find<PopupShop>();
	static T Tab<T>() where T : UIShop => (T)Shop().m_shop.First(s => s is T);

	[Fact]
	public void ShopTabsListItemsAndBuyingUpdatesTopBar()
	{
		var lobby = EnterLobby();
		lobby.OnShop();
		Engine.Run(1);
		var shop = Shop();
		Assert.Equal(2, shop.m_mode);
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
		coin.m_cell[0].m_btnBuy.Press();
		Assert.True(Until(() => Asked("BuyCoinByGem") == 1 && GameObject.Find("POPUP_LOADING") == null, 5));
		Engine.Run(1);
		Assert.Equal(45, Tester.Gem);
		Assert.Equal(4000, Tester.Coin);
		Assert.Equal(4000, Top(top.m_transNumCoin));
		Assert.Equal(45, Top(top.m_transNumCash));
		NoErrors();
	}
}
