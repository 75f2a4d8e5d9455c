// Stand-in for EZ GUI's (Above and Beyond Software) UIScrollList and UIManager: items kept in order, no drawing or pointer input.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour, IUIObject
{
	public Vector2 viewableArea;
	List<UIListItem> m_items = new List<UIListItem>();

	public float ScrollPosition { get; private set; }
	public int Count { get { return m_items.Count; } }
	public UIListItem GetItem(int index) { return m_items[index]; }

	public UIListItem CreateItem(GameObject prefab) { return CreateItem(prefab, m_items.Count); }
	public UIListItem CreateItem(GameObject prefab, int index)
	{
		UIListItem item = ((GameObject)Object.Instantiate(prefab)).GetComponent<UIListItem>();
		InsertItem(item, index);
		return item;
	}
	public void AddItem(GameObject item) { InsertItem(item.GetComponent<UIListItem>(), m_items.Count); }
	public void AddItem(UIListItem item) { InsertItem(item, m_items.Count); }
	void InsertItem(UIListItem item, int index)
	{
		item.transform.parent = transform;
		item.gameObject.SetActive(true);
		m_items.Insert(index, item);
		PositionItems();
	}

	// A removed item is destroyed, or else taken out of the list and switched off.
	public void RemoveItem(int index, bool destroy)
	{
		UIListItem item = m_items[index];
		m_items.RemoveAt(index);
		if (destroy) Destroy(item.gameObject);
		else { item.transform.parent = null; item.gameObject.SetActive(false); }
		PositionItems();
	}
	public void ClearList(bool destroy) { while (m_items.Count > 0) RemoveItem(m_items.Count - 1, destroy); }

	public void ScrollListTo(float pos) { ScrollPosition = System.Math.Max(0f, System.Math.Min(1f, pos)); }
	public void ScrollToItem(UIListItem item, float scrollTime)
	{
		int i = m_items.IndexOf(item);
		if (i >= 0) ScrollListTo(m_items.Count > 1 ? i / (float)(m_items.Count - 1) : 0f);
	}
	public void SetupCameraAndSizes() { PositionItems(); }

	// Items stacked top-down by their heights, as the vertical lists in src are.
	void PositionItems()
	{
		float y = 0f;
		foreach (UIListItem item in m_items)
		{
			item.transform.localPosition = new Vector3(0f, -y - item.height * 0.5f, item.transform.localPosition.z);
			y += item.height;
		}
	}
}

public class UIManager : MonoBehaviour
{
	static List<UIManager> s_all = new List<UIManager>();
	public bool blockInput;

	void Awake() { s_all.Add(this); }

	// UI input is off while a live UIManager blocks it or is switched off (GlobalMgr.EnableInput, Tools.DisableInput).
	public static bool InputBlocked
	{
		get
		{
			s_all.RemoveAll(m => m == null);
			return s_all.Exists(m => m.blockInput || !m.gameObject.activeSelf);
		}
	}
	public void SetActive(bool enable) { blockInput = !enable; }
	public bool DidAnyPointerHitUI() { return false; }	// no pointer reaches the UI here: touches go to the scene
}
