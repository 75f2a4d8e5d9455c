// Stand-in for Unity's Application, Time, Debug, PlayerPrefs, Input, Screen, Resources and device APIs (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		internal static string s_dataPath;
		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; }
		public static string persistentDataPath
		{
			get { return s_dataPath ??= Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wedate-data", Guid.NewGuid().ToString("N"))).FullName; }
		}
		public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }
		public static void OpenURL(string url) { Debug.Log("[openurl] " + url); }
		public static void Quit() { Debug.Log("[quit]"); Engine.s_quit = true; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.Step; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Write("" + message); }
		public static void LogWarning(object message) { Write("[warning] " + message); }
		public static void LogError(object message) { Write("[error] " + message); }
		static void Write(string line)
		{
			lock (Engine.Log) Engine.Log.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> s_values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { return s_values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { s_values[key] = value; }
	}

	public enum KeyCode { None = 0, Escape = 27, Home = 278, Menu = 319 }

	public static class Input
	{
		internal static KeyCode s_key;
		internal static int s_keyFrame = -1;
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
		public static bool GetKeyDown(KeyCode key) { return key == s_key && s_keyFrame == Engine.s_frame; }
	}

	public static class Screen
	{
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("TINGGAME_DEVICE_ID") ?? "device-0001"; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("[vibrate]"); }
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	// Prefabs and pictures are not here: a GameObject is an empty template named after the path (its scripts are added
	// when the code asks for them), a sound or picture is blank; Data/* text tables are read from Assets/Resources.
	public static class Resources
	{
		internal static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (s_cache.TryGetValue(path, out Object o) && o) return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".txt");
			if (File.Exists(file)) o = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			else if (path.StartsWith("Data/")) return null;
			else if (path.Contains("/pref/")) o = new GameObject(Path.GetFileName(path), true);
			else if (path.StartsWith("Sound/")) o = new AudioClip { name = Path.GetFileName(path) };
			else if (path.Contains("/tex/") || path.Contains("SamplePhoto")) o = new Texture2D(256, 256) { name = Path.GetFileName(path) };
			else o = new GameObject(Path.GetFileName(path), true);
			return s_cache[path] = o;
		}
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	// The Android activity host: calls are logged; the phone number, contacts and album/camera picture answer from the settings.
	public class AndroidJavaObject : IDisposable
	{
		string m_class;
		public AndroidJavaObject(string className, params object[] args) { m_class = className; }
		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args)
		{
			Debug.Log("[android] " + m_class + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
			string contacts = Environment.GetEnvironmentVariable("TINGGAME_CONTACTS"), album = Environment.GetEnvironmentVariable("TINGGAME_ALBUM");
			object answer = null;
			if (methodName == "GetMyPhoneNumber") answer = Environment.GetEnvironmentVariable("TINGGAME_PHONE") ?? "01012345678";
			else if (methodName == "GetContactList" && File.Exists(contacts)) answer = File.ReadAllText(contacts);
			else if ((methodName == "GetPhotoFromAlbum" || methodName == "TakePhoto") && Directory.Exists(album))
				answer = Directory.GetFiles(album).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
			return answer is T t ? t : default(T);
		}
		public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
		public T GetStatic<T>(string fieldName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_class + "." + fieldName) : default(T);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_last;
		public string text;
		public bool done, wasCanceled, active = true;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure)
		{
			return s_last = new TouchScreenKeyboard { text = text };
		}
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder)
		{
			return Open(text, type, autocorrection, multiline, secure);
		}
	}

	public class Event
	{
		public static Event current { get; } = new Event();
	}

	// Immediate-mode text entry: a control returns what it was given, unless text was typed into it (Engine.TypeInto);
	// controls are told apart by the order in which a frame's OnGUI passes draw them.
	public static class GUI
	{
		internal static int s_control;
		internal static Dictionary<int, string> s_typed = new Dictionary<int, string>();
		public static GUISkin skin { get; set; }
		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { }
		public static string TextField(Rect position, string text, int maxLength) { return Draw(text, maxLength); }
		public static string PasswordField(Rect position, string password, char maskChar) { return Draw(password, -1); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return Draw(password, maxLength); }
		public static string TextArea(Rect position, string text) { return Draw(text, -1); }
		public static string TextArea(Rect position, string text, int maxLength) { return Draw(text, maxLength); }
		static string Draw(string text, int maxLength)
		{
			int id = s_control++;
			if (!s_typed.TryGetValue(id, out string typed)) return text;
			s_typed.Remove(id);
			return maxLength > 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
		}
	}
}
