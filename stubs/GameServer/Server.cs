// Stand-in for the TingGame web game server (ASMX pages, img_process.php, PayLetter): HTTP on 127.0.0.1, raw XML answers.
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace GameServer;

public class Req
{
	public Dictionary<string, string> Form = new();
	public byte[] File;
	public string S(string n) => Form.TryGetValue(n, out var v) ? v : "";
	public int I(string n) => int.TryParse(S(n), out int v) ? v : 0;
}

public partial class Server
{
	public string Url { get; private set; }
	public Data Data { get; private set; }
	public bool Log;
	HttpListener m_listener;
	static readonly string[] Single = { "signature", "json_data", "receipt" };
	static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

	string m_seed;

	public static Server Start(int port = 0, string seed = null)
	{
		var s = new Server { m_seed = seed ?? Path.Combine(AppContext.BaseDirectory, "seed.xml") };
		s.Reset();
		for (int tries = 0; ; tries++)
		{
			int p = port;
			if (p == 0) { var t = new TcpListener(IPAddress.Loopback, 0); t.Start(); p = ((IPEndPoint)t.LocalEndpoint).Port; t.Stop(); }
			s.Url = "http://127.0.0.1:" + p;
			s.m_listener = new HttpListener();
			s.m_listener.Prefixes.Add(s.Url + "/");
			try { s.m_listener.Start(); break; }
			catch (HttpListenerException) when (port == 0 && tries < 10) { }
		}
		new Thread(s.Loop) { IsBackground = true }.Start();
		return s;
	}

	// back to the seeded state
	public void Reset() => Data = Data.Load(m_seed);

	public void Stop() { try { m_listener.Stop(); m_listener.Close(); } catch (ObjectDisposedException) { } }

	void Loop()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext c;
			try { c = m_listener.GetContext(); } catch (Exception) { return; }
			ThreadPool.QueueUserWorkItem(_ => Handle(c));
		}
	}

	void Handle(HttpListenerContext c)
	{
		string path = c.Request.Url.AbsolutePath;
		string page = path.Substring(path.LastIndexOf('/') + 1);
		byte[] body;
		string type = "text/xml; charset=utf-8";
		try
		{
			if (path.StartsWith("/photo/") || path.StartsWith("/img/"))
			{
				type = "image/png";
				lock (Data) body = Data.Photos.TryGetValue(page, out var b) ? b : Png;
			}
			else
			{
				var r = Read(c.Request);
				string xml;
				lock (Data)
				{
					Data.Requests.Add(page);
					xml = Answer(page, r);
				}
				if (Log) Console.WriteLine("[server] " + page + " " + string.Join("&", r.Form.Select(kv => kv.Key + "=" + kv.Value)) + "\n  -> " + xml);
				body = new UTF8Encoding(false).GetBytes(xml);
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("[server] " + page + ": " + e);
			body = new UTF8Encoding(false).GetBytes(Doc(Err(-10000)));
		}
		c.Response.StatusCode = 200;
		c.Response.ContentType = type;
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body);
		c.Response.Close();
	}

	string Answer(string page, Req r)
	{
		var f = GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
			.FirstOrDefault(x => x.Name == page.Replace(".php", "") && x.GetParameters().Length > 0 && x.GetParameters()[0].ParameterType == typeof(Req) && x.GetParameters().Length <= 2);
		if (f == null) return Doc(Err(-10000));
		if (Data.Busy) return Doc(Err(-1042));
		var m = Data.Member(r.I("user_no"));
		if (f.GetParameters().Length == 2 && m == null) return Doc(Err(NoMember));
		return Doc((object[])f.Invoke(this, f.GetParameters().Length == 2 ? new object[] { r, m } : new object[] { r }));
	}

	static string Doc(IEnumerable<object> blocks) => "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + new XElement("result", blocks).ToString(SaveOptions.DisableFormatting);

	static Req Read(HttpListenerRequest q)
	{
		var r = new Req();
		byte[] raw;
		using (var ms = new MemoryStream()) { q.InputStream.CopyTo(ms); raw = ms.ToArray(); }
		string ct = q.ContentType ?? "";
		if (ct.StartsWith("multipart/form-data"))
		{
			byte[] sep = Encoding.ASCII.GetBytes("--" + ct.Substring(ct.IndexOf("boundary=") + 9).Trim('"'));
			int i = IndexOf(raw, sep, 0);
			while (i >= 0)
			{
				int start = i + sep.Length + 2, next = IndexOf(raw, sep, start);
				if (next < 0) break;
				int head = IndexOf(raw, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
				string h = Encoding.UTF8.GetString(raw, start, head - start);
				int n = h.IndexOf("name=") + 5;
				string name = h.Substring(n).Split(';', '\r')[0].Trim('"');   // quoted or not (.NET does not quote)
				byte[] val = raw[(head + 4)..(next - 2)];
				if (h.Contains("filename=")) r.File = val; else r.Form[name] = HttpUtility.UrlDecode(Encoding.UTF8.GetString(val));
				i = next;
			}
		}
		else
		{
			var f = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(raw) + (q.Url.Query.Length > 1 ? "&" + q.Url.Query[1..] : ""));
			foreach (string k in f.AllKeys)
				if (k != null) r.Form[k] = Single.Contains(k) ? f[k] : HttpUtility.UrlDecode(f[k]);
		}
		return r;
	}

	static int IndexOf(byte[] a, byte[] b, int from)
	{
		for (int i = from; i <= a.Length - b.Length; i++)
			if (a.AsSpan(i, b.Length).SequenceEqual(b)) return i;
		return -1;
	}

	// XML helpers
	static XElement E(string name, params object[] content) => new(name, content);
	static object[] Ok(params object[] blocks) => Err(0, blocks);
	static object[] Err(int code, params object[] blocks) => new object[] { E("error_info", E("error_no", code)) }.Concat(blocks).ToArray();
	static string T(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss");
	static XElement List(string list, string info, string row, IEnumerable<XElement> rows) => E(list, E(info, rows.Select(x => new XElement(row, x.Elements()))));
	XElement Fix(XElement x) => x == null ? null : XElement.Parse(x.ToString().Replace("$URL", Url).Replace("$CRC", Crc(Png).ToString()));

	// CRC-32 (IEEE) of a file, as the client's CRCTool compares it (signed)
	static int Crc(byte[] b)
	{
		uint c = 0xFFFFFFFF;
		foreach (byte x in b) { c ^= x; for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320 & (0 - (c & 1))); }
		return (int)~c;
	}
}
