// Stand-in for Unity's WWW, WWWForm and the coroutine yield instructions (engine not available here): real HTTP through HttpClient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_until;
		internal int m_frame;
		internal bool m_done;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	// A request runs on a background task; the frame loop waits for it at the start of the next frame, so it is done one frame later.
	public class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		Task<Tuple<byte[], string>> m_task;
		bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public string url { get; private set; }
		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Debug.Log("[www] " + url);
			m_task = Task.Run(() => Fetch(url, form));
			Engine.s_requests.Add(this);
		}

		static async Task<Tuple<byte[], string>> Fetch(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					string path = "/" + Uri.UnescapeDataString(url.Substring(7)).TrimStart('/');
					return File.Exists(path) ? Tuple.Create(File.ReadAllBytes(path), (string)null) : Tuple.Create(new byte[0], "Couldn't open file " + path);
				}
				using (HttpResponseMessage res = form == null ? await s_http.GetAsync(url) : await s_http.PostAsync(url, form.Content()))
				{
					byte[] body = await res.Content.ReadAsByteArrayAsync();
					return Tuple.Create(body, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
				}
			}
			catch (Exception e) { return Tuple.Create(new byte[0], e.InnerException?.Message ?? e.Message); }
		}

		internal void Finish()
		{
			if (m_task.Wait(TimeSpan.FromSeconds(35))) { m_bytes = m_task.Result.Item1; m_error = m_task.Result.Item2; }
			else m_error = "Request timeout";
			m_done = true;
		}

		public bool isDone { get { return m_done; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

		// A blank picture of the downloaded PNG's size.
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				bool png = b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return png ? new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) : new Texture2D(256, 256);
			}
		}

		public void Dispose() { }

		// Unity's WWW.EscapeURL: space as '+', lower-case %xx, Unity's set of reserved characters and every byte outside 32..126.
		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e)
		{
			var sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || "@&;:<>=?\"'/\\!#%+$,{}|^[]`".IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}
	}

	// Without binary data the body is urlencoded (each name and value escaped as WWW.EscapeURL does); with it, multipart.
	public class WWWForm
	{
		List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		List<KeyValuePair<string, byte[]>> m_files = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value, Encoding e) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddBinaryData(string fieldName, byte[] contents) { m_files.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }

		internal HttpContent Content()
		{
			if (m_files.Count == 0)
			{
				var body = new List<string>();
				foreach (var f in m_fields) body.Add(WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value));
				return new StringContent(string.Join("&", body), Encoding.ASCII, "application/x-www-form-urlencoded");
			}
			var multi = new MultipartFormDataContent();
			foreach (var f in m_fields) multi.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
			foreach (var f in m_files)
			{
				var file = new ByteArrayContent(f.Value);
				file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
				multi.Add(file, f.Key, f.Key + ".dat");
			}
			return multi;
		}
	}
}
