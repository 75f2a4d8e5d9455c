// Stand-in for Unity's UnityEngine.GameObject and Transform (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_comps = new List<Component>();
		internal bool m_active = true, m_keep, m_asset, m_sceneRoot;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			transform = new Transform { _go = this };
			m_comps.Add(transform);
			if (!asset) Engine.s_objects.Add(this);
		}

		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && !m_asset && !_dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { m_active = value; if (!value) Engine.DropInactiveRoutines(); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.s_objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// A component the code expects is in the prefab or scene is added when missing.
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_comps) if (type.IsInstanceOfType(c)) return c;
			return type.IsAbstract ? null : AddComponent(type);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.Add(this, type, true, !m_asset); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}
		static void Collect(GameObject go, Type type, bool inactive, List<Component> list)
		{
			if (!inactive && !go.m_active) return;
			foreach (Component c in go.m_comps) if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform t in go.transform.m_children) Collect(t.gameObject, type, inactive, list);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				m_parent?.m_children.Remove(this);
				m_parent = value;
				value?.m_children.Add(this);
			}
		}
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		// The named children come from prefabs that are not here: a missing one is created.
		public Transform FindChild(string name)
		{
			foreach (Transform t in m_children) if (t.name == name) return t;
			GameObject go = new GameObject(name, gameObject.m_asset);
			go.transform.parent = this;
			return go.transform;
		}
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}
}
