// Stand-in for the TingGame server pages: one method per page, named as the page (GameWebService.asmx/<Page>, img_process.php, PayLetter).
using System.Xml.Linq;

namespace GameServer;

public partial class Server
{
	public const string ItemIndex = "item_index";
	public const int NoMember = -1010001, NoId = -1010101, BadPassword = -1010102, JoinStep2 = -1010111, JoinStep3 = -1010112, IdTaken = -1010201,
		BadCert = -1010301, NotFound = -1010401, ForcedLogout = -9010110, AlreadyInvited = -1021103, NoMatch = -1030102, NoGame = -1030201,
		NoLife = -2010901, NoCoin = -2011501, NoGem = -2012101, NoItem = -2012201, NotPaid = -2012301, GoldGem = -2014701, InviteFull = -2015101,
		AcceptFull = -2015301, EventShort = -2015901, BadBill = -2012401, MemoGem = -2019101, NoCandy = -2019501, FewCandies = -2019502, NoMessage = -1090101, Rewarded = -2016001;
	// GameDefine values the client sends (friend_state, attend_sort, item_sort, pay_type, game item groups)
	public const int StateFriend = 1, StateBlocked = 2, StateInvited = 3, StateInvite = 4, PayCoin = 1, PayGem = 2;
	const int LifeMax = 5, FriendSlots = 30, ShopCash = 2, ShopCoin = 3, ShopLife = 4, ShopVip = 5;
	TimeSpan LifeTime => TimeSpan.FromSeconds(Math.Max(1, V(Data.Settings, "life_recharge_time")));
	static readonly Random Rnd = new();

	// ---- shared blocks
	static string YN(bool b) => b ? "Y" : "N";
	static int V(XElement x, string n) => (int?)x.Element(n) ?? 0;

	void Recharge(Member m)
	{
		if (m.Life >= LifeMax) { m.LastCharge = DateTime.Now; return; }
		int n = (int)((DateTime.Now - m.LastCharge).Ticks / LifeTime.Ticks);
		m.Life = Math.Min(LifeMax, m.Life + n);
		m.LastCharge = m.Life >= LifeMax ? DateTime.Now : m.LastCharge + LifeTime * n;
	}

	void NewDay(Member m)
	{
		if (m.QuestDay == DateTime.Today) return;
		m.QuestDay = DateTime.Today; m.SilverToday = m.FriendsToday = m.FreeInvites = 0; m.RewardsToday.Clear();
	}

	XElement Char(Member m)
	{
		Recharge(m); NewDay(m);
		return E("character_info", E("character_no", m.CharacterNo), E("gem", m.Gem), E("coin", m.Coin), E("life", m.Life),
			E("last_charge_time", T(m.LastCharge)), E("server_now_time", T(DateTime.Now)),
			Enumerable.Range(0, 10).Select(i => E($"item_0{i}_count", m.Items[i])), E("max_score", m.MaxScore),
			E("period_item_list_info", E("period_item_info", m.Periods.Select(p => E("PERIOD_ITEM_INFO", E("item_group", p.Key), E("end_time", T(p.Value)))))),
			E("message_box_count", Data.Gifts.Count(g => g.To == m.No && !g.Received)), E("tutorial_tag", YN(m.Tutorial)),
			E("review_tag", YN(m.Review)), E("push_tag", YN(m.Push)), E("chat_push_tag", YN(m.ChatPush)),
			E("friend_free_invite_count", m.FreeInvites), E("sms_friend_request_count", m.SmsInvites),
			E("super_friend_request_tag", YN(!m.SuperInviteUsed)), E("open_attend_popup_yn", YN(m.LastAttend.Date != DateTime.Today)));
	}

	XElement Check(Member m) => E("result_code_info", E("friend_check", m.FriendCheck), E("chatting_check", m.ChatCheck));

	// UserInfo.SetUser names; prefix "rating_user_" for the rating list
	IEnumerable<XElement> User(Member m, string prefix = "user_") => new[] {
		E(prefix + "no", m.No), E(prefix + "id", m.Id), E(prefix + "name", m.Name), E(prefix + "hp", m.Phone), E(prefix + "photo", m.RepPhoto),
		m.Gender > 0 ? E(prefix + "gender", m.Gender) : null, m.Birth.Length == 8 ? E(prefix + "birthdate", m.Birth) : null, E(prefix + "addr_1", m.Addr1), E(prefix + "addr_2", m.Addr2) }.Where(x => x != null);

	XElement Profile(Member m) => E("member_profile_info", User(m).Where(x => x.Name != "user_id" && x.Name != "user_hp"),
		m.Basic.Select((c, i) => E(BasicTags[i], c ?? "0")), E("basic_confirm_status", 1), E("user_introduce", m.Intro), E("introduce_confirm_status", 1),
		E("user_rating", m.Grades.Count == 0 ? 0 : Math.Round(m.Grades.Values.Average(), 1)), E("rating_count", m.Grades.Count),
		E("profile_photo_list_info", E("profile_photo_info", m.Photos.Select(p => E("PROFILE_PHOTO_INFO",
			E("photo_file_name", p), E("confirm_status", 1), E("represent_tag", YN(p == m.RepPhoto)))))));

	static readonly string[] BasicTags = { "user_blood", "user_religion", "user_job", "user_school", "user_height", "user_favorite_1", "user_favorite_2",
		"user_ideal_1", "user_ideal_2", "user_proud_1", "user_proud_2" };

	XElement Rows(string list, string info, string row, IEnumerable<XElement> rows) => Fix(List(list, info, row, rows));

	// ---- state helpers
	bool Friends(int a, int b) => Data.Links.Exists(l => l.State == "F" && (l.From == a && l.To == b || l.From == b && l.To == a));
	bool Blocked(int a, int b) => Data.Links.Exists(l => l.State == "B" && (l.From == a && l.To == b || l.From == b && l.To == a));
	Link Pending(int from, int to) => Data.Links.Find(l => l.State == "I" && l.From == from && l.To == to);
	int FriendCount(Member m) => Data.Links.Count(l => l.State == "F" && (l.From == m.No || l.To == m.No));

	// grants an item row (times over): gems, coins, life, game items, or the package elements
	void Grant(Member m, XElement item, int times = 1)
	{
		var pack = item.Descendants("PACKAGE_ELEMENT_INFO").ToList();
		if (pack.Count > 0) { foreach (var p in pack) Grant(m, p, times * Math.Max(1, V(p, "package_count"))); return; }
		int n = V(item, "item_count") * times;
		switch (V(item, "shop_group"))
		{
			case ShopCash: m.Gem += n; break;
			case ShopCoin: m.Coin += n; break;
			case ShopLife: m.Life += n; break;
			case ShopVip: m.Items[V(item, "item_group") == 11 ? 4 : 3] += n; break;
			default: m.Items[V(item, "item_group")] += n; break;
		}
	}

	// pays price in the currency of payType; false when short
	static bool Pay(Member m, int payType, int price)
	{
		ref int purse = ref (payType == PayCoin ? ref m.Coin : ref m.Gem);
		if (purse < price) return false;
		purse -= price;
		return true;
	}

	Gift Send(int to, int from, int type, string text, int item = 0, int count = 0)
	{
		var g = new Gift { No = ++Data.NextSeq, To = to, From = from, Kind = type, Text = text, ItemIndex = item, Count = count };
		Data.Gifts.Add(g);
		return g;
	}

	// ---- INFO
	object[] GetGamePreInfo(Req r) => Ok(Data.Version, Rows("banner_image_list_info", "banner_image_info", "BANNER_IMAGE_INFO", Data.Banners),
		Fix(Data.Inspection), Rows("loading_image_list_info", "loading_image_info", "LOADING_IMAGE_INFO", Data.Loading));

	object[] GetCharacterInfo(Req r, Member m) => Ok(Char(m));

	// ---- JOIN / LOGIN
	object[] Member_Login(Req r)
	{
		var m = Data.Member(r.S("user_id"));
		if (m == null) return Err(NoId);
		if (m.Password != r.S("user_password")) return Err(BadPassword);
		if (m.Step >= 3 && r.S("phone") != "" && m.Phone == "") m.Phone = r.S("phone");
		var info = E("member_info", User(m), E("auth_code", m.AuthCode), E("reg_date", T(m.RegDate)));
		if (m.Step < 3) return Err(m.Step == 1 ? JoinStep2 : JoinStep3, info);
		m.AuthCode = Rnd.Next(100000, 999999);
		info.Element("auth_code").Value = m.AuthCode.ToString();
		info.Add(Check(m));
		if (m.LastLogin.Date != DateTime.Today) m.LoginCount = m.LastLogin.Date == DateTime.Today.AddDays(-1) ? m.LoginCount % 6 + 1 : 1;
		if (m.LoginCount == 0) m.LoginCount = 1;
		m.LastLogin = DateTime.Now; m.LoggedIn = true;
		return Ok(info, Char(m), Data.Version, Data.Settings, Rows("banner_image_list_info", "banner_image_info", "BANNER_IMAGE_INFO", Data.Banners),
			Rows("notice_list_info", "notice_info", "NOTICE_INFO", Data.Notices.Where(n => (string)n.Attribute("system") == "Y")),
			E("message_info", E("message", $"Welcome back, {m.Name}!")));
	}

	object[] MemberJoin_1(Req r)
	{
		if (Data.Members.Exists(x => x.Id == r.S("user_id"))) return Err(IdTaken);
		var m = new Member { No = ++Data.NextNo, Id = r.S("user_id"), Password = r.S("user_password"), Udid = r.S("user_udid"), Step = 1, Life = LifeMax,
			Gem = 10, Coin = 500, RegDate = DateTime.Now, LastLogin = DateTime.MinValue };
		m.CharacterNo = (m.No + 50000).ToString();
		m.Items[4] = 3;
		Data.Members.Add(m);
		return Ok(E("tinggame_join_info", E("user_no", m.No)));
	}

	object[] MemberJoin_2(Req r, Member m)
	{
		m.Name = r.S("user_name"); m.Gender = r.I("user_gender"); m.Birth = r.S("user_birthdate");
		m.Addr1 = r.I("user_addr_1"); m.Addr2 = r.I("user_addr_2");
		m.Step = 3;   // phone certification is optional in this client (UIJoin logs in right after join 2); Step 2 = certification demanded
		return Ok(E("tinggame_join_info", E("user_no", m.No)));
	}

	object[] MemberJoin_3(Req r, Member m)
	{
		m.CertNo = Rnd.Next(1000, 9999).ToString();
		Data.SmsSent.Add((m.No, r.S("user_hp")));
		Console.WriteLine($"[server] SMS to {r.S("user_hp")}: certification number {m.CertNo}");
		return Ok();
	}

	object[] MemberJoin_4(Req r, Member m)
	{
		if (m.CertNo == "" || r.S("user_hp_certify_no") != m.CertNo) return Err(BadCert);
		m.Phone = r.S("user_hp"); m.CertNo = "";
		m.Step = 3;
		return Ok();
	}

	// ---- FRIENDS
	object[] TingGameFriendsList(Req r, Member m)
	{
		int s = r.I("friend_state"), me = m.No;
		IEnumerable<(int No, DateTime Date)> who =
			s == StateFriend ? Data.Links.Where(l => l.State == "F" && (l.From == me || l.To == me)).Select(l => (l.From == me ? l.To : l.From, l.Date))
				.Where(x => !Data.Links.Exists(b => b.State == "B" && b.From == me && b.To == x.Item1)) :
			s == StateInvite ? Data.Links.Where(l => l.State == "I" && l.From == me).Select(l => (l.To, l.Date)) :
			s == StateInvited ? Data.Links.Where(l => l.State == "I" && l.To == me).Select(l => (l.From, l.Date)) :
			Data.Links.Where(l => l.State == "B" && l.From == me).Select(l => (l.To, l.Date));
		var rows = who.Select(x => (M: Data.Member(x.No), x.Date)).Where(x => x.M != null)
			.Select(x => E("TINGGAME_FRIENDS_INFO", User(x.M), E("reg_date", T(x.Date))));
		return Ok(E("tinggame_friends_list_info", E("tinggame_friends_info", Check(m), rows)));
	}

	object[] TingGameFriendsBlockHide(Req r, Member m)
	{
		int other = r.I("block_user_no");
		Data.Links.RemoveAll(l => l.State == "B" && l.From == m.No && l.To == other);
		if (r.I("block_status") == 1) Data.Links.Add(new Link { From = m.No, To = other, State = "B" });
		return Ok();
	}

	object[] FriendInvite(Req r, Member m)
	{
		var t = Data.Member(r.I("invite_user_no"));
		if (t == null || t.No == m.No) return Err(NoMember);
		if (Friends(m.No, t.No) || Pending(m.No, t.No) != null) return Err(AlreadyInvited);
		if (FriendCount(m) >= FriendSlots) return Err(InviteFull);
		switch (r.S("invite_item_sort"))
		{
			case "F": NewDay(m); if (m.FreeInvites > 0) return Err(InviteFull); m.FreeInvites++; break;
			case "P": break;
			default: if (m.Items[4] < 1) return Err(InviteFull); m.Items[4]--; break;
		}
		if (!Blocked(m.No, t.No))
		{
			Data.Links.Add(new Link { From = m.No, To = t.No, State = "I" });
			Send(t.No, m.No, 1, $"{m.Name} wants to be your friend.");
			t.FriendCheck++;
		}
		NewDay(m); m.FriendsToday++;
		return Ok(Profile(t), Char(m));
	}

	object[] TingGameFriendInviteUpdate(Req r, Member m)
	{
		int other = r.I("invite_user_no"), state = r.I("invite_state");
		var l = Pending(other, m.No);
		if (l == null)
		{
			l = Pending(m.No, other);   // my own invitation: cancel
			if (l == null) return Err(NoMessage, Char(m));
			l.State = "C";
		}
		else if (state == 1)
		{
			if (FriendCount(m) >= FriendSlots) return Err(AcceptFull, Char(m));
			l.State = "F"; l.Date = DateTime.Now;
			var o = Data.Member(other);
			if (o != null) { o.FriendCheck++; Send(o.No, m.No, 1, $"{m.Name} accepted your friend request."); }
		}
		else l.State = "R";
		Data.Gifts.RemoveAll(g => !g.Received && g.Kind == 1 && g.From == l.From && g.To == l.To);
		return Ok(Char(m));
	}

	object[] TingGameSuperFriendsInvite(Req r, Member m)
	{
		if (m.SuperInviteUsed) return Err(InviteFull);
		m.SuperInviteUsed = true;
		foreach (var t in Matches(m, m.Gender, r.I("area_code"), r.I("age_code")).Where(t => Pending(m.No, t.No) == null && !Friends(m.No, t.No)))
		{
			Data.Links.Add(new Link { From = m.No, To = t.No, State = "I" });
			Send(t.No, m.No, 1, $"{m.Name} sent you a super invite.");
			t.FriendCheck++;
		}
		return Ok();
	}

	// ---- IN-GAME
	IEnumerable<Member> Matches(Member me, int gender, int area, int age)
	{
		bool minor = me != null && me.Age < 19;
		return Data.Members.Where(t => t.Step == 3 && !t.Seceded && t.Gender != gender && (me == null || t.No != me.No && !Blocked(me.No, t.No))
			&& (area == 0 || t.Addr1 == area)
			&& (age == 0 || (minor ? t.Age >= 12 + 2 * age && t.Age <= 13 + 2 * age : t.Age >= 15 + 5 * age && (age >= 5 || t.Age <= 19 + 5 * age))));
	}

	object[] GameStart(Req r)
	{
		var m = Data.Member(r.I("user_no"));   // none: a guest's trial game
		int life = r.S("use_type") == "L" ? r.I("use_value") : 0, gems = Enumerable.Range(0, 5).Sum(i => r.I($"gold_mode_0{i}_gem")), vip = r.I("item_03_count");
		if (m != null) Recharge(m);
		if (m != null && m.Life < life) return Err(NoLife);
		if (m != null && m.Gem < gems) return Err(GoldGem);
		if (m != null && m.Items[3] < vip) return Err(NoGem);
		// a time item the member no longer holds is paid in coins at its shop price
		int timeCoins = m == null ? 0 : Math.Max(0, r.I("item_01_count") - m.Items[1]) * V(Data.Items.Find(i => V(i, "shop_group") == 1 && V(i, "item_group") == 1), "item_price");
		if (m != null && m.Coin < timeCoins) return Err(NoCoin);
		var list = Matches(m, m?.Gender ?? (r.I("user_gender") == 2 ? 2 : 1), r.I("area_code"), r.I("age_code")).ToList();
		if (list.Count == 0) return Err(NoMatch);
		var t = list[Rnd.Next(list.Count)];
		if (m == null) return Ok(E("member_introduce_info", User(t)));
		if (m.Life >= LifeMax) m.LastCharge = DateTime.Now;
		m.Life -= life; m.Gem -= gems; m.Items[3] -= vip;
		m.Items[1] -= Math.Min(m.Items[1], r.I("item_01_count"));
		m.Coin -= timeCoins;
		NewDay(m);
		if (gems == 0 && vip == 0) m.SilverToday++;
		m.GameNo = (++Data.NextSeq).ToString();
		return Ok(E("member_introduce_info", Check(m), User(t)), Char(m), E("game_connection_info", E("game_connection_no", m.GameNo)));
	}

	object[] GameItemUse(Req r, Member m)
	{
		if (m.GameNo == "" || r.S("game_connection_no") != m.GameNo) return Err(NoGame);
		if (!Pay(m, PayCoin, r.I("pay_value"))) return Err(NoCoin);
		for (int i = 0; i < 10; i++) m.Items[i] -= Math.Min(m.Items[i], r.I($"item_0{i}_count"));
		return Ok();
	}

	object[] GameEnd(Req r, Member m)
	{
		if (m.GameNo == "" || r.S("game_connection_no") != m.GameNo) return Err(NoGame);
		int score = r.I("character_score"), reward = Math.Min(score / 100, 200) + (r.I("perfect_game") == 1 ? 50 : 0);
		m.LastScore = score; m.MaxScore = Math.Max(m.MaxScore, score); m.Coin += reward; m.GameNo = "";
		return Ok(Char(m), E("reward_info", E("reward_coin", reward)));
	}

	// ---- SHOP
	object[] GetItemTable1406Info(Req r) => Ok(Rows("item_table_list_info", "item_table_info", "ITEM_TABLE_INFO", Data.Items), Fix(Data.Premium));

	object[] BuyConsumableItem(Req r, Member m)
	{
		var it = Data.Item(r.I("item_index"));
		if (it == null || V(it, "shop_group") == ShopCash) return Err(NoItem);
		int pay = V(it, "pay_type");
		if (!Pay(m, pay, V(it, "item_price"))) return Err(pay == PayCoin ? NoCoin : NoGem);
		Grant(m, it);
		return Ok(Char(m));
	}

	object[] BuyByGem(Req r, Member m, int shop)
	{
		var it = Data.Item(r.I("item_index"));
		if (it == null || V(it, "shop_group") != shop) return Err(NoItem);
		if (!Pay(m, PayGem, V(it, "item_price"))) return Err(NoGem);
		Grant(m, it);
		return Ok(Char(m));
	}

	object[] BuyLifeByGem(Req r, Member m) => BuyByGem(r, m, ShopLife);
	object[] BuyCoinByGem(Req r, Member m) => BuyByGem(r, m, ShopCoin);

	// a Google Play purchase is paid when the billing stand-in signed it with GoogleSign, for this SKU, once
	const string GooglePlayKey = "wedate-google-play-key";
	public static string GoogleSign(string json) => Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(json + GooglePlayKey)));
	bool GooglePaid(Req r, string sku)
	{
		string json = r.S("json_data");
		return r.S("signature") == GoogleSign(json) && json.Contains($"\"productId\":\"{sku}\"") && Data.GooglePurchases.Add(json);
	}

	object[] BuyGemByCash(Req r, Member m)
	{
		string sku = r.S("json_data").Split('"').SkipWhile(s => s != "productId").Skip(2).FirstOrDefault() ?? "";
		var it = Data.Items.Find(i => (string)i.Element("item_note") == sku);
		if (it == null) return Err(NoItem);
		if (!GooglePaid(r, sku)) return Err(NotPaid);
		Grant(m, it);
		return Ok(Char(m));
	}

	object[] BuyItemPreOrder(Req r, Member m)
	{
		var it = Data.Item(r.I("item_index"));
		if (it == null || V(it, "shop_group") != ShopCash) return Err(NoItem);
		var o = new Order { No = "OD" + (++Data.NextSeq), User = m.No, ItemIndex = V(it, ItemIndex), Price = V(it, "item_price"), Sku = (string)it.Element("item_note") ?? "" };
		Data.Orders.Add(o);
		return Ok(E("billing_order_info", E("order_no", o.No), E("i_billing_code", o.Sku)), Char(m));
	}

	Order FindOrder(Req r, Member m) => Data.Orders.Find(o => o.No == r.S("order_no") && o.User == m.No);

	object[] BuyItemOrder(Req r, Member m)
	{
		var o = FindOrder(r, m);
		if (o == null) return Err(NoItem);
		if (o.State == "P")
		{
			if (!GooglePaid(r, o.Sku)) { o.State = "F"; return Err(NotPaid); }
			o.State = "O";
			Grant(m, Data.Item(o.ItemIndex));
		}
		return o.State == "F" ? Err(NotPaid) : Ok(Char(m));
	}

	object[] BuyItemOrderFinish(Req r, Member m)
	{
		var o = FindOrder(r, m);
		if (o == null) return Err(NoItem);
		if (r.S("success_tag") != "S") { if (o.State == "P") o.State = "F"; }
		else if (o.State == "O") o.State = "S";
		return Ok(Char(m));
	}

	object[] BuyItemOrderRecovery(Req r, Member m)
	{
		var o = FindOrder(r, m);
		if (o == null) return Err(NoItem);
		if (o.State == "P") return BuyItemOrder(r, m);
		if (o.State == "O") o.State = "S";
		return o.State == "F" ? Err(NotPaid) : Ok(Char(m));
	}

	// ---- PROFILE / GRADE
	object[] GetMemberProfile(Req r, Member m)
	{
		var t = Data.Member(r.I("profile_user_no"));
		return t == null ? Err(NoMember) : Ok(Profile(t));
	}

	object[] MemberBasicProfileUpdate(Req r, Member m)
	{
		m.Addr1 = r.I("user_addr_1"); m.Addr2 = r.I("user_addr_2");
		for (int i = 0; i < BasicTags.Length; i++) m.Basic[i] = r.I(BasicTags[i]).ToString();
		return Ok(Profile(m));
	}

	object[] MemberProfileKeywordUpdate(Req r, Member m)
	{
		m.Keywords[r.I("question_no")] = Enumerable.Range(1, 4).Select(i => r.S($"question_answer_{i}")).ToArray();
		return Ok(Profile(m));
	}

	object[] MemberProfileIntroduceUpdate(Req r, Member m)
	{
		m.Intro = r.S("user_introduce");
		return Ok(Profile(m));
	}

	object[] img_process(Req r)
	{
		var m = Data.Member(r.S("cUserID")) ?? Data.Member(r.I("cUserID"));   // the user ID (or number)
		if (m == null || r.File == null) return new object[] { E("ResultCode", E("error_no", m == null ? NoMember : NotFound)) };
		string file = $"{m.No}_{++Data.NextSeq}.png";
		Data.Photos[file] = r.File;
		return new object[] { E("ResultCode", E("error_no", 0)), E("ResultValues", E("PhotoFileName", file)) };
	}

	object[] MemberProfilePhotoUpload(Req r, Member m)
	{
		string f = r.S("photo_file_name");
		if (!Data.Photos.ContainsKey(f)) return Err(NotFound);
		if (!m.Photos.Contains(f)) m.Photos.Add(f);
		if (m.RepPhoto == "") m.RepPhoto = f;
		return Ok();
	}

	object[] MemberProfilePhotoUpdate(Req r, Member m)
	{
		string f = r.S("photo_file_name");
		if (!m.Photos.Contains(f)) return Err(NotFound);
		if (r.I("photo_status") == 1) m.RepPhoto = f;
		else
		{
			m.Photos.Remove(f);
			if (m.RepPhoto == f) m.RepPhoto = m.Photos.FirstOrDefault() ?? "";
		}
		return Ok();
	}

	object[] MemberRatingGive(Req r, Member m)
	{
		var t = Data.Member(r.I("rating_user_no"));
		if (t == null || t.No == m.No) return Err(NoMember);
		t.Grades[m.No] = r.I("rating_point");
		return Ok(Char(m), E("member_item_send_result_info", E("gold_result_value", 0)));
	}

	object[] MemberRatingList(Req r, Member m) => Ok(E("profile_rating_list_info", E("profile_rating_info",
		m.Grades.Select(g => (M: Data.Member(g.Key), P: g.Value)).Where(x => x.M != null)
			.Select(x => E("PROFILE_RATING_INFO", User(x.M, "rating_user_"), E("rating_point", x.P))))));

	// ---- CHAT
	Room RoomOf(Member m, int other)
	{
		var room = Data.Rooms.Find(x => x.A == m.No && x.B == other || x.A == other && x.B == m.No);
		if (room == null) Data.Rooms.Add(room = new Room { Seq = ++Data.NextSeq, A = m.No, B = other });
		return room;
	}

	XElement RoomX(string name, Room room, Member me, IEnumerable<Message> msgs)
	{
		bool a = room.A == me.No;
		var o = Data.Member(a ? room.B : room.A);
		int mine = a ? room.ReadA : room.ReadB, theirs = a ? room.ReadB : room.ReadA;
		return E(name, E("room_seq_no", room.Seq), E("chatting_user_no", o?.No ?? 0), E("chatting_user_name", o?.Name ?? ""), E("chatting_user_photo", o?.RepPhoto ?? ""),
			E("new_message_count", room.Messages.Count(x => x.From != me.No && x.Seq > mine)), E("chatting_list_info", E("chatting_info", msgs.Select(x => E("CHATTING_INFO",
				E("message_seq_no", x.Seq), E("send_user_no", x.From), E("message", x.Text), E("reg_date", T(x.Date)),
				E("read_count", x.From == me.No && x.Seq > theirs ? 1 : 0))))));
	}

	void MarkRead(Room room, Member me)
	{
		int last = room.Messages.Count == 0 ? 0 : room.Messages[^1].Seq;
		if (room.A == me.No) room.ReadA = last; else room.ReadB = last;
	}

	object[] ChattingRequest(Req r, Member m)
	{
		int other = r.I("chatting_user_no");
		if (Data.Member(other) == null) return Err(NoMember);
		var room = RoomOf(m, other);
		if (room.A == m.No) room.OutA = false; else room.OutB = false;
		MarkRead(room, m);
		return Ok(RoomX("chatting_result_info", room, m, room.Messages.TakeLast(20)));
	}

	object[] ChattingMessageSend(Req r, Member m)
	{
		var o = Data.Member(r.I("chatting_user_no"));
		if (o == null) return Err(NoMember);
		if (Blocked(m.No, o.No)) return Err(NoMember);
		var room = RoomOf(m, o.No);
		room.OutA = room.OutB = false;
		room.Messages.Add(new Message { Seq = ++Data.NextSeq, From = m.No, Name = m.Name, Text = r.S("message"), Extra = r.S("extra_info") });
		o.ChatCheck++;
		MarkRead(room, m);
		int last = r.I("last_message_seq_no");
		return Ok(RoomX("chatting_result_info", room, m, room.Messages.Where(x => x.Seq > last)));
	}

	object[] GetChattingRoomInfo(Req r, Member m) => Ok(E("chatting_room_list_info", Check(m), E("chatting_room_info",
		Data.Rooms.Where(x => x.A == m.No && !x.OutA || x.B == m.No && !x.OutB).Select(x => RoomX("CHATTING_ROOM_INFO", x, m, x.Messages.TakeLast(1))))));

	object[] GetChattingListInfo(Req r, Member m)
	{
		var room = Data.Rooms.Find(x => x.Seq == r.I("room_seq_no") && (x.A == m.No || x.B == m.No));
		if (room == null) return Err(NoMessage);
		int before = r.I("message_seq_no");
		MarkRead(room, m);
		return Ok(RoomX("chatting_result_info", room, m, room.Messages.Where(x => before <= 0 || x.Seq < before).TakeLast(20)));
	}

	object[] ChattingRoomOut(Req r, Member m)
	{
		var room = RoomOf(m, r.I("chatting_user_no"));
		if (room.A == m.No) room.OutA = true; else room.OutB = true;
		return Ok();
	}

	object[] ChattingReport(Req r, Member m)
	{
		Data.Reports.Add((m.No, r.I("report_user_no"), "chat", ""));
		return Ok();
	}

	// ---- NOTICE / FAQ / QNA / ACCOUNT
	object[] GetNoticeInfo(Req r) => Ok(Rows("notice_list_info", "notice_info", "NOTICE_INFO", Data.Notices));
	object[] GetFAQInfo(Req r) => Ok(Rows("faq_list_info", "faq_info", "FAQ_INFO", Data.Faqs));

	object[] QnARegist(Req r, Member m)
	{
		Data.Reports.Add((m.No, 0, "qna " + r.S("question_kind"), r.S("question_title") + "\n" + r.S("question_content")));
		return Ok();
	}

	object[] SearchMemberID(Req r)
	{
		var m = Data.Members.Find(x => !x.Seceded && x.Name == r.S("user_name") && x.Phone == r.S("user_hp"));
		return m == null ? Err(NotFound) : Ok(E("member_id_info", E("user_id", m.Id)));
	}

	object[] SearchMemberPassword(Req r)
	{
		var m = Data.Member(r.S("user_id"));
		if (m == null || m.Phone != r.S("user_hp")) return Err(NotFound);
		Data.SmsSent.Add((m.No, m.Phone));
		return Ok();
	}

	object[] MemberPasswordChange(Req r, Member m)
	{
		if (m.Password != r.S("now_user_password")) return Err(BadPassword);
		m.Password = r.S("new_user_password");
		return Ok();
	}

	object[] MemberSecede(Req r, Member m)
	{
		m.Seceded = true; m.LoggedIn = false;
		Data.Links.RemoveAll(l => l.From == m.No || l.To == m.No);
		return Ok();
	}

	object[] Member_Logout(Req r, Member m)
	{
		m.LoggedIn = false;
		return Ok();
	}

	object[] TingGameGetCheckFlagInfo(Req r, Member m) => !m.LoggedIn || r.I("auth_code") != m.AuthCode ? Err(ForcedLogout) : Ok(Check(m));

	object[] GetAdvertisementBanner(Req r) => Ok(Rows("advertisement_banner_list_info", "advertisement_banner_info", "ADVERTISEMENT_BANNER_INFO", Data.Ads));

	// ---- MESSAGE BOX / EVENTS / SETTINGS
	object[] GetMessageBoxInfo(Req r, Member m) => Ok(E("message_box_list_info", E("message_box_info", Data.Gifts.Where(g => g.To == m.No && !g.Received)
		.Select(g => E("MESSAGE_BOX_INFO", E("message_no", g.No), E("message_type", g.Kind), E("send_user_no", g.From), E("message", g.Text),
			E("reg_date", T(g.Date)), E("item_attach_tag", YN(g.ItemIndex != 0 && g.Count > 0)))))));

	object[] GetMessageBoxItem(Req r, Member m)
	{
		var g = Data.Gifts.Find(x => x.No == r.I("message_no") && x.To == m.No && !x.Received);
		if (g != null)
		{
			g.Received = true;
			var it = Data.Item(g.ItemIndex);
			if (it != null) Grant(m, it, g.Count);
		}
		return Ok(Char(m));
	}

	// event rows with this member's subscription header and counts
	XElement EventX(string name, XElement ev, Member m, bool detail)
	{
		var x = Fix(new XElement(name, ev.Elements().Where(e => e.Name != "EVENT_SUBSCRIPT_INFO")));
		if (!detail) return x;
		long no = (long)ev.Element("event_no");
		var subs = ev.Elements("EVENT_SUBSCRIPT_INFO").ToList();
		var mine = Data.Subscriptions.Where(s => s.User == m.No && s.Event == no).ToList();
		int total = (string)ev.Element("event_detail_type") == "SMS_INVITE" ? m.SmsInvites : m.LoginCount;
		int used = mine.Sum(s => V(subs[s.Seq], "subscript_need_count"));
		x.Add(E("event_header_subscript_info", E("header_count", mine.Count), E("total_subscript_count", total), E("remain_count", total - used)),
			E("event_subscript_list_info", E("event_subscript_info", subs.Select((s, i) => E("EVENT_SUBSCRIPT_INFO", E("event_seq_no", i),
				E("subscript_need_count", V(s, "subscript_need_count")), E("subscript_count", mine.Count(y => y.Seq == i)))))));
		return x;
	}

	object[] GetEventBanner(Req r) => Ok(E("banner_image_list_info", E("banner_image_info", Data.Events.Select(e => EventX("BANNER_IMAGE_INFO", e, null, false)))));

	object[] GetEventDetail(Req r, Member m)
	{
		var ev = Data.Events.Find(e => (long)e.Element("event_no") == r.I("event_no"));
		return ev == null ? Err(NotFound) : Ok(EventX("event_detail_info", ev, m, true));
	}

	object[] SetEventSubscript(Req r, Member m)
	{
		var ev = Data.Events.Find(e => (long)e.Element("event_no") == r.I("event_no"));
		if (ev == null) return Err(NotFound);
		var head = EventX("x", ev, m, true).Element("event_header_subscript_info");
		int remain = V(head, "remain_count");
		var subs = ev.Elements("EVENT_SUBSCRIPT_INFO").ToList();
		int seq = r.I("event_seq_no");
		if (seq < 0 || seq >= subs.Count || V(subs[seq], "subscript_need_count") > remain) return Err(EventShort);
		Data.Subscriptions.Add((m.No, (long)ev.Element("event_no"), seq));
		return Ok();
	}

	object[] SetTutorialInfo(Req r, Member m) { m.Tutorial = r.S("tutorial_tag") == "Y"; return Ok(); }
	object[] SetReviewInfo(Req r, Member m) { m.Review = r.S("review_tag") == "Y"; return Ok(); }
	object[] SetGameSettingInfo(Req r, Member m) { m.Push = r.S("push_tag") == "Y"; m.ChatPush = r.S("chat_push_tag") == "Y"; return Ok(); }

	object[] SMSRequest(Req r, Member m)
	{
		string hp = r.S("receive_user_hp");
		if (hp == "") return Err(NotFound);
		Data.SmsSent.Add((m.No, hp));
		m.SmsInvites++;
		return Ok();
	}

	object[] FriendInviteMemo(Req r, Member m)
	{
		var t = Data.Member(r.I("friend_user_no"));
		if (t == null) return Err(NoMember);
		int price = m.Gender == 2 ? 0 : V(Data.Settings, (string)Data.Settings.Element("memo_sale_tag") == "Y" ? "memo_sale_price" : "memo_price");
		if (!Pay(m, PayGem, price)) return Err(MemoGem);
		string memo = r.S("friend_invite_memo");
		var l = Pending(m.No, t.No);
		if (l != null) l.Memo = memo;
		Send(t.No, m.No, 1, memo);
		Data.Reports.Add((m.No, t.No, "memo", memo));
		return Ok(Char(m));
	}

	// ---- CANDY MALL / REWARDS / ATTENDANCE
	object[] GetGifticonInfo(Req r) => Ok(Rows("gifticon_list_info", "gifticon_info", "GIFTICON_INFO", Data.Gifticons));

	object[] ItemBuyPresent(Req r, Member m)
	{
		var t = Data.Member(r.I("receive_user_no"));
		var it = Data.Item(r.I("item_index"));
		if (t == null || it == null) return Err(t == null ? NoMember : NoItem);
		int times = r.I("item_buy_count");
		if (times <= 0 || !Pay(m, PayGem, V(it, "item_price") * times)) return Err(NoCandy);
		t.Items[8] += V(it, "item_count") * times;
		return Ok(Char(m));
	}

	object[] ItemChangeGifticon(Req r, Member m)
	{
		var g = Data.Gifticons.Find(x => (string)x.Element("gifticon_no") == r.S("gifticon_no"));
		if (g == null) return Err(NoItem);
		int n = V(g, "gifticon_price");
		if (m.Items[8] < n) return Err(FewCandies);
		m.Items[8] -= n;
		Data.Reports.Add((m.No, 0, "gifticon", r.S("gifticon_no")));
		return Ok(Char(m));
	}

	// free rewards: item_sort 1 Tapjoy gems (count), 2 Google review (5 gems, once), 3/4 Facebook like/invites (count)
	object[] MemberItemSend(Req r, Member m)
	{
		int sort = r.I("item_sort"), n = Math.Max(0, r.I("count"));
		if (sort == 2) { n = m.Review ? 5 : 0; m.Review = false; }
		if (sort == 4) { m.FbInvites += n; m.FbInviteDay = DateTime.Today; }
		m.Gem += n;
		return Ok(Char(m), E("member_item_send_result_info", E("gold_result_value", n)), Fb(m));
	}

	XElement Fb(Member m) => E("event_info", E("item_count", m.FbInvites), E("today_invite", YN(m.FbInviteDay == DateTime.Today)));
	object[] EventInfo(Req r, Member m) => Ok(Char(m), Fb(m));

	static readonly int[] AttendReward = { 0, 100, 200, 300, 400, 500, 5 };   // coins for day 1..5, gems on day 6

	object[] MemberAttend(Req r, Member m)
	{
		NewDay(m);
		int sort = r.I("attend_sort");
		int friends = FriendCount(m);
		bool ok = sort switch { 1 => m.LastAttend.Date != DateTime.Today, 2 => friends > m.FriendsRewarded, 3 => m.SilverToday >= 10, 4 => m.SilverToday >= 15, 5 => m.FriendsToday >= 5, _ => true };
		if (!ok || sort >= 3 && m.RewardsToday.Contains(sort)) return Err(Rewarded, Char(m));
		switch (sort)
		{
			case 1: m.LastAttend = DateTime.Now; if (m.LoginCount >= 6) m.Gem += AttendReward[6]; else m.Coin += AttendReward[Math.Max(1, m.LoginCount)]; break;
			case 2: m.Gem += friends - m.FriendsRewarded; m.FriendsRewarded = friends; break;
			case 3: case 4: case 5: m.RewardsToday.Add(sort); m.Gem += sort == 5 ? 2 : sort - 2; break;
		}
		return Ok(Char(m), E("member_attend_result_info", E("login_count", m.LoginCount), E("friend_count", friends), E("daily_quest_friend_count", Math.Min(5, m.FriendsToday)),
			E("daily_quest_silver_mode", m.SilverToday), E("reward_yn", YN(m.LastAttend.Date == DateTime.Today)), E("daily10_silver_reward_yn", YN(m.RewardsToday.Contains(3))),
			E("daily15_silver_reward_yn", YN(m.RewardsToday.Contains(4))), E("daily5_friend_reward_yn", YN(m.RewardsToday.Contains(5))),
			E("last_login_time", T(m.LastLogin)), E("server_current_time", T(DateTime.Now))));
	}

	// ---- PAYLETTER (billing answers unpaid: balance 0, a purchase refused unless a test sets Data.PurchasesPay; BILLPARAM checked)
	const string PlKey = "wedate-payletter-key";
	static bool Bill(Req r, string data) => r.S("BILLPARAM").ToLower() == Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.ASCII.GetBytes(data + PlKey))).ToLower();
	static object[] Pl(int code, params object[] more) => new object[] { E("RETCODE", E("error_no", code)) }.Concat(more).Append(E("ERRMSG", code == 0 ? "" : code == BadBill ? "Invalid BILLPARAM" : "Not enough balance")).ToArray();
	object[] GetBalance(Req r) => Pl(Bill(r, r.S("USERID")) ? 0 : BadBill, E("CASHTOTAL", 0), E("CASHREAL", 0));
	object[] ItemPurchase(Req r) => Pl(Bill(r, r.S("USERID") + (r.Form.ContainsKey("CHARGENO") ? r.S("CHARGENO") : r.S("ITEMID") + r.S("GAMECODE") + r.S("CHARGEMENT"))) ? (Data.PurchasesPay ? 0 : NoGem) : BadBill,
		E("CASHTOTAL", 0), E("CASHREAL", 0));
	object[] GetItemList(Req r) => Bill(r, r.S("GAMECODE")) ? Pl(0, Fix(E("LISTRESULT", Data.Items.Select(i => new XElement("ITEM_TABLE_INFO", i.Elements()))))) : Pl(BadBill);
}
