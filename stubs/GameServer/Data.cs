// Stand-in for the TingGame server's database: the state the server pages read and change, seeded from seed.xml.
using System.Xml.Linq;

namespace GameServer;

public class Member
{
	public int No, Gender, Addr1, Addr2, Step = 3, AuthCode, Gem, Coin, Life, MaxScore, LoginCount, FreeInvites, SmsInvites, FriendCheck = 1, ChatCheck = 1, LastScore;   // check values: a change means "new" to the client (its default is 1)
	public string Id = "", Password = "", Name = "", Birth = "", Phone = "", Udid = "", CharacterNo = "", Intro = "", RepPhoto = "", CertNo = "";
	public int[] Items = new int[10];
	public string[] Basic = new string[11];
	public Dictionary<int, string[]> Keywords = new();
	public List<string> Photos = new();
	public Dictionary<int, int> Grades = new();   // rater no -> point
	public string GameNo = "";
	public int SilverToday, FriendsToday, FriendsRewarded;
	public DateTime QuestDay = DateTime.Today, FbInviteDay;
	public int FbInvites;
	public Dictionary<int, DateTime> Periods = new();   // period items: item_group -> end time (4 = friend pass)
	public HashSet<int> RewardsToday = new();   // attend sorts rewarded today
	public DateTime RegDate = DateTime.Now, LastCharge = DateTime.Now, LastLogin = DateTime.Now, LastAttend = DateTime.MinValue;
	public bool Tutorial = true, Push = true, ChatPush = true, Review = true, LoggedIn, Seceded, SuperInviteUsed;
	public int Age => Birth.Length < 8 ? 0 : (int.Parse(DateTime.Now.ToString("yyyyMMdd")) - int.Parse(Birth)) / 10000;
}

public class Link { public int From, To; public string State = "I", Memo = ""; public DateTime Date = DateTime.Now; }   // I invited, F friends, R refused, B blocked, C cancelled
public class Message { public int Seq, From; public string Name = "", Text = "", Extra = "0"; public DateTime Date = DateTime.Now; }
public class Room { public int Seq, A, B, ReadA, ReadB; public bool OutA, OutB; public List<Message> Messages = new(); }
public class Gift { public int No, To, From, Kind, ItemIndex, Count; public string Text = ""; public DateTime Date = DateTime.Now; public bool Received; }
public class Order { public string No = "", Sku = ""; public int User, ItemIndex, Price; public string State = "P"; }   // P pre-order, O ordered (paid), S finished, F failed

public class Data
{
	public List<Member> Members = new();
	public List<Link> Links = new();
	public List<Room> Rooms = new();
	public List<Gift> Gifts = new();
	public List<Order> Orders = new();
	public List<XElement> Items = new(), Notices = new(), Faqs = new(), Events = new(), Banners = new(), Ads = new(), Loading = new(), Gifticons = new();
	public List<(int User, long Event, int Seq)> Subscriptions = new();
	public List<(int User, string Phone)> SmsSent = new();
	public List<(int User, int Target, string Kind, string Text)> Reports = new();   // chat reports, QnA, memos
	public Dictionary<string, byte[]> Photos = new();
	public XElement Version, Settings, Inspection, Premium;
	public List<string> Requests = new();
	public bool PurchasesPay;   // PayLetter's ItemPurchase never pays unless a test sets this
	public HashSet<string> GooglePurchases = new();   // Google purchases (their JSON) already credited
	public bool Busy;   // server full: every page answers -1042 (Config.SERVER_FULL)
	public int NextNo = 2000, NextSeq = 100;

	public Member Member(int no) => Members.Find(m => m.No == no && !m.Seceded);
	public Member Member(string id) => Members.Find(m => m.Id == id && !m.Seceded);
	public XElement Item(int index) => Items.Find(i => (int)i.Element(Server.ItemIndex) == index);

	public static Data Load(string path)
	{
		var d = new Data();
		var x = XElement.Load(path);
		static DateTime D(XElement e) => DateTime.Parse((string)e.Attribute("date"));
		XElement[] Rows(string n) => x.Element(n)?.Elements().ToArray() ?? Array.Empty<XElement>();
		d.Version = x.Element("client_version_info"); d.Settings = x.Element("server_setting_info");
		d.Inspection = x.Element("game_inspection_info"); d.Premium = x.Element("premium_game_info");
		d.Items.AddRange(Rows("items")); d.Notices.AddRange(Rows("notices")); d.Faqs.AddRange(Rows("faqs"));
		d.Events.AddRange(Rows("events")); d.Banners.AddRange(Rows("banners")); d.Ads.AddRange(Rows("ads"));
		d.Loading.AddRange(Rows("loading")); d.Gifticons.AddRange(Rows("gifticons"));
		foreach (var e in x.Elements("member"))
		{
			string A(string n) => (string)e.Attribute(n) ?? "";
			int N(string n) => int.TryParse(A(n), out int v) ? v : 0;
			var m = new Member { No = N("no"), Id = A("id"), Password = A("password"), Name = A("name"), Gender = N("gender"), Birth = A("birth"),
				Addr1 = N("addr1"), Addr2 = N("addr2"), Phone = A("phone"), Step = e.Attribute("step") == null ? 3 : N("step"), Gem = N("gem"), Coin = N("coin"),
				Life = N("life"), MaxScore = N("max_score"), FreeInvites = N("free_invites"), Intro = A("intro"), Tutorial = A("tutorial") != "N",
				CharacterNo = (N("no") + 50000).ToString() };
			if (A("items") != "") m.Items = A("items").Split(',').Select(int.Parse).ToArray();
			if (A("basic") != "") m.Basic = A("basic").Split(',');
			if (A("photos") != "") m.Photos = A("photos").Split(',').ToList();
			m.RepPhoto = m.Photos.FirstOrDefault() ?? "";
			if (A("regdate") != "") m.RegDate = DateTime.Parse(A("regdate"));
			foreach (var k in e.Elements("keyword")) m.Keywords[(int)k.Attribute("no")] = k.Value.Split(',');
			d.Members.Add(m);
		}
		foreach (var e in x.Elements("link"))
			d.Links.Add(new Link { From = (int)e.Attribute("from"), To = (int)e.Attribute("to"), State = (string)e.Attribute("state"), Memo = e.Value, Date = D(e) });
		foreach (var e in x.Elements("room"))
		{
			var r = new Room { Seq = (int)e.Attribute("no"), A = (int)e.Attribute("a"), B = (int)e.Attribute("b") };
			foreach (var msg in e.Elements("msg"))
				r.Messages.Add(new Message { Seq = ++d.NextSeq, From = (int)msg.Attribute("from"), Name = d.Member((int)msg.Attribute("from"))?.Name ?? "", Text = msg.Value, Date = D(msg) });
			d.Rooms.Add(r);
		}
		foreach (var e in x.Elements("gift"))
			d.Gifts.Add(new Gift { No = ++d.NextSeq, To = (int)e.Attribute("to"), From = (int)e.Attribute("from"), Kind = (int)e.Attribute("kind"),
				ItemIndex = (int?)e.Attribute("item") ?? 0, Count = (int?)e.Attribute("count") ?? 0, Text = e.Value, Date = D(e) });
		return d;
	}
}
