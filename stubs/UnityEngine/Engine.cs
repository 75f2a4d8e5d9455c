// Stand-in for the Unity player loop: object world, frame loop on virtual time, scenes, Inspector wiring (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 1f / 30f;
		public static readonly List<string> Log = new List<string>();
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<KeyValuePair<float, Object>> s_destroyQueue = new List<KeyValuePair<float, Object>>();
		internal static List<Coroutine> s_routines = new List<Coroutine>();
		internal static List<WWW> s_requests = new List<WWW>();
		internal static string s_pendingLevel;
		internal static bool s_quit;
		internal static int s_frame;
		static Dictionary<string, List<KeyValuePair<string, string[]>>> s_scenes;
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		// Fields the scenes set by hand where no generic rule can tell: element types of an array, or a path from the same script.
		static readonly Dictionary<string, string> s_override = new Dictionary<string, string> {
			{ "LobbyMgr.m_uiMode", "UIGameModeSilver,UIGameModeGold,UIGameModeVIP" },
			{ "PopupShop.m_shop", ",UIShopGame,UIShopCash,UIShopCoin,UIShopLife,UIShopVip" },
			{ "MarbleGameMgr.m_marble", "=m_holder.m_marble" },
		};

		// Positions the scenes give objects the code measures: the photo editor's crop frame corners (bottom-left, top-right), 480x640 px at 0.01 unit a pixel.
		static readonly Dictionary<string, Vector3> s_place = new Dictionary<string, Vector3> {
			{ "UIPhotoEditor.m_anchor_0", new Vector3(-2.4f, -3.2f, 0f) },
			{ "UIPhotoEditor.m_anchor_1", new Vector3(2.4f, 3.2f, 0f) },
		};

		public static bool Quitting { get { return s_quit; } }

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) DestroyNow(go);
			s_objects.Clear();
			s_routines.Clear();
			s_destroyQueue.Clear();
			s_requests.Clear();
			s_pendingLevel = null;
			s_quit = false;
			s_frame = 0;
			Time.time = 0;
			Application.loadedLevelName = "";
			Application.s_dataPath = null;
			PlayerPrefs.s_values.Clear();
			GUI.s_typed.Clear();
			TouchScreenKeyboard.s_last = null;
			Input.s_keyFrame = -1;
			Resources.s_cache.Clear();
			global::GoogleIAB.Reset();
			Log.Clear();
		}

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			LoadPending();
		}

		public static void Frame()
		{
			s_frame++;
			Time.time += Step;
			foreach (WWW w in s_requests.ToArray()) w.Finish();
			s_requests.Clear();
			RunStarts();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb && mb._started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			Resume(false);
			GUI.s_control = 0;
			foreach (MonoBehaviour mb in Behaviours())
				if (mb && mb._started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnGUI");
			Resume(true);
			Predicate<KeyValuePair<float, Object>> isDue = d => d.Key <= Time.time + 0.0001f;
			var due = s_destroyQueue.FindAll(isDue);
			s_destroyQueue.RemoveAll(isDue);
			foreach (var d in due) DestroyNow(d.Value);
			LoadPending();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Step); i > 0 && !s_quit; i--) Frame();
		}

		public static bool RunUntil(Func<bool> cond, float maxSeconds = 30)
		{
			for (int i = (int)Math.Round(maxSeconds / Step); !cond(); i--)
			{
				if (i <= 0 || s_quit) return false;
				Frame();
			}
			return true;
		}

		public static void TypeInto(int controlIndex, string text) { GUI.s_typed[controlIndex] = text; }

		// The key (e.g. the Android back key, KeyCode.Escape) is down during the next frame.
		public static void PressKey(KeyCode key)
		{
			Input.s_key = key;
			Input.s_keyFrame = s_frame + 1;
		}

		public static void TypeOnKeyboard(string text)
		{
			TouchScreenKeyboard.s_last.text = text;
			TouchScreenKeyboard.s_last.done = true;
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationPause", paused);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				foreach (Component c in go.m_comps) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in Behaviours())
					if (!mb._started && mb && mb.enabled && mb.gameObject.activeInHierarchy)
					{
						mb._started = any = true;
						Call(mb, "Start");
					}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!s_methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				s_methods[key] = m;
			}
			return m;
		}

		// Calls a message the script may define; an exception is logged and the loop goes on, as in Unity.
		internal static void Call(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null || m.GetParameters().Length != args.Length) return;
			try
			{
				if (m.Invoke(c, args) is IEnumerator e) StartRoutine((MonoBehaviour)c, e);
			}
			catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException); }
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Coroutine { m_owner = owner };
			r.m_stack.Push(e);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return r;
			}
			s_routines.Add(r);
			Advance(r);
			return r;
		}

		static void Advance(Coroutine r)
		{
			r.m_frame = s_frame;
			try
			{
				while (r.m_stack.Count > 0)
				{
					IEnumerator e = r.m_stack.Peek();
					if (!e.MoveNext()) { r.m_stack.Pop(); continue; }
					if (e.Current is IEnumerator sub) { r.m_stack.Push(sub); continue; }
					r.m_wait = e.Current;
					if (r.m_wait is WaitForSeconds w) r.m_until = Time.time + w.m_seconds;
					return;
				}
			}
			catch (Exception ex) { Debug.LogError(ex); }
			r.m_done = true;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine r in s_routines.ToArray())
			{
				if (r.m_done || !r.m_owner || !r.m_owner.gameObject.activeInHierarchy) { r.m_done = true; s_routines.Remove(r); continue; }
				object w = r.m_wait;
				bool ready = w is WaitForEndOfFrame ? endOfFrame : !endOfFrame && r.m_frame < s_frame &&
					(w is WaitForSeconds ? Time.time >= r.m_until - 0.0001f : w is WWW www ? www.isDone : !(w is Coroutine c) || c.m_done);
				if (ready) Advance(r);
				if (r.m_done) s_routines.Remove(r);
			}
		}

		internal static void DropInactiveRoutines()
		{
			foreach (Coroutine r in s_routines) if (!r.m_owner || !r.m_owner.gameObject.activeInHierarchy) r.m_done = true;
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.m_children.ToArray()) DestroyNow(t.gameObject);
				go.transform.parent = null;
				s_objects.Remove(go);
				foreach (Component c in go.m_comps) c._dead = true;
			}
			else if (obj is Component c && !(c is Transform)) c.gameObject.m_comps.Remove(c);
			obj._dead = true;
			DropInactiveRoutines();
		}

		// Adds a script: the Inspector's references are wired, then Awake runs (Start waits for the next frame).
		internal static Component Add(GameObject go, Type type, bool wire, bool awake)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._go = go;
			go.m_comps.Add(c);
			if (wire) Wire(c);
			if (awake && go.activeInHierarchy) Call(c, "Awake");
			return c;
		}

		static bool Wirable(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(MonoBehaviour) && t != typeof(Behaviour);
		}

		static void Wire(Component c)
		{
			var paths = new List<KeyValuePair<FieldInfo, string>>();
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.IsInitOnly || f.DeclaringType.Namespace == "UnityEngine") continue;
				s_override.TryGetValue(f.DeclaringType.Name + "." + f.Name, out string over);
				object v = f.GetValue(c);
				Type t = f.FieldType;
				if (over != null && over.StartsWith("=")) paths.Add(new KeyValuePair<FieldInfo, string>(f, over.Substring(1)));
				else if (t.IsArray && t.GetArrayRank() == 1 && v is Array a && Wirable(t.GetElementType()))
				{
					string[] types = over?.Split(',');
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null) a.SetValue(Make(c, types == null || types[i] == "" ? t.GetElementType() : FindType(types[i]), f.Name + "_" + i), i);
				}
				else if (v == null && Wirable(t)) f.SetValue(c, Make(c, t, f.Name));
				else if (v == null && typeof(Object).IsAssignableFrom(t) && t.Namespace == "UnityEngine" && t.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(t));
			}
			foreach (var p in paths)
			{
				object v = c;
				foreach (string part in p.Value.Split('.')) v = v.GetType().GetField(part).GetValue(v);
				p.Key.SetValue(c, v);
			}
		}

		// A referenced script that is on an ancestor (a back-reference) or on a scene root is that one; else a new child holds it.
		static object Make(Component owner, Type t, string name)
		{
			if (t != typeof(GameObject) && t.Namespace != "UnityEngine")
			{
				for (Transform p = owner.transform.parent; p != null; p = p.parent)
					foreach (Component c in p.gameObject.m_comps) if (t.IsInstanceOfType(c)) return c;
				foreach (GameObject go in s_objects)
					if (go.m_sceneRoot) foreach (Component c in go.m_comps) if (t.IsInstanceOfType(c)) return c;
			}
			var child = new GameObject(name, owner.gameObject.m_asset);
			child.transform.parent = owner.transform;
			if (s_place.TryGetValue(owner.GetType().Name + "." + name, out Vector3 at)) child.transform.localPosition = at;
			if (t == typeof(GameObject)) return child;
			return child.GetComponent(t);
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		// Instantiate: a copy of the object tree with the scripts' serialized (public) field values, references inside the tree remapped.
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component)
					foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
						if (!f.IsInitOnly && Serialized(f.FieldType)) f.SetValue(pair.Value, MapValue(f.GetValue(pair.Key), map));
			foreach (var pair in map)
				if (pair.Value is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Call(mb, "Awake");
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { m_active = src.m_active, tag = src.tag };
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_comps)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc._go = go;
				go.m_comps.Add(nc);
				map[c] = nc;
			}
			foreach (Transform t in src.transform.m_children) CopyTree(t.gameObject, map).transform.parent = go.transform;
			return go;
		}

		static bool Serialized(Type t)
		{
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray && t.GetArrayRank() == 1
				|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : v;
			if (v is Array a)
			{
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(MapValue(a.GetValue(i), map), i);
				return b;
			}
			if (v is IList list)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) l.Add(MapValue(x, map));
				return l;
			}
			return v;
		}

		// Scenes.txt: "[Scene]" starts a scene, each following "Object name: Script, Script" line is one root object ("-name": starts inactive).
		static void LoadPending()
		{
			string name = s_pendingLevel;
			if (name == null) return;
			s_pendingLevel = null;
			if (s_scenes == null)
			{
				s_scenes = new Dictionary<string, List<KeyValuePair<string, string[]>>>();
				List<KeyValuePair<string, string[]>> cur = null;
				foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Assets", "Scenes.txt")))
				{
					string line = raw.Trim();
					if (line.StartsWith("[")) s_scenes[line.Trim('[', ']')] = cur = new List<KeyValuePair<string, string[]>>();
					else if (line.Length > 0 && !line.StartsWith("#"))
					{
						int i = line.IndexOf(':');
						cur.Add(new KeyValuePair<string, string[]>(line.Substring(0, i).Trim(),
							line.Substring(i + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray()));
					}
				}
			}
			if (!s_scenes.TryGetValue(name, out var roots))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene list");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.parent == null && !go.m_keep) DestroyNow(go);
			var added = new List<Component>();
			foreach (var root in roots)
			{
				var go = new GameObject(root.Key.TrimStart('-')) { m_sceneRoot = true, m_active = !root.Key.StartsWith("-") };
				foreach (string script in root.Value)
				{
					Type t = FindType(script);
					if (t == null) Debug.LogError("Scene " + name + ": no script class " + script);
					else added.Add(go.m_comps.FirstOrDefault(t.IsInstanceOfType) ?? Add(go, t, false, false));
				}
			}
			foreach (Component c in added) Wire(c);
			foreach (Component c in added) Call(c, "Awake");
			Application.loadedLevelName = name;
			Debug.Log("[scene] " + name);
		}
	}
}
