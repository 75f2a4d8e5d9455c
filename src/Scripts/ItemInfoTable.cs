/*
 * Keeps a list of ItemInfo whose indexed access returns null outside the range, and can sort the
 * list by count.
 */
using System.Collections;
using System.Collections.Generic;

public class ItemInfoTable
{
	public List<ItemInfo>		m_list = new List<ItemInfo> ();

	public ItemInfoTable() {
		
	}
	public void Clear() {
		m_list.Clear ();
	}

	public void Add(ItemInfo obj) {
		m_list.Add (obj);

	}

	public ItemInfo GetAt( int index ) {
		if (index < 0 || index >= m_list.Count) {
			return null;
		}

		return m_list [index];
	}

	public void SortByCount() {
		ItemInfoSortByCount obj = new ItemInfoSortByCount();
		m_list.Sort (obj);
	}
}

public class ItemInfoSortByCount : IComparer<ItemInfo> {
	/// <summary>
	/// Sorts ascending by count: with counts 5 and 2 the result is 3, so the item with count 2
	/// comes first.
	/// </summary>
	public int Compare( ItemInfo a, ItemInfo b ) { 
		return a.m_count - b.m_count; 
	}
}
