/*
 * Lays out up to six recommended-user slots inside a popup. PopupRecommend loads the slot prefab
 * once and instantiates each slot on first request, caching it by index 0 to 5.
 * UIRecommendSlot.Set activates a slot, names it Slot_<seq> and parents it under the popup. Clear
 * only deactivates it, so it can be set again.
 */
using UnityEngine;
using System.Collections;

public class UIRecommendSlot : MonoBehaviour 
{
	public SimpleSprite m_thumbnail;
	public SpriteText m_txtName;
	public SpriteText m_txtInfo;
	public UIButton m_btnRequest;

	UserInfo m_user;
	int m_seq;

	PopupRecommend m_parent;

	/// <summary>
	/// Six positions in two columns (x -2.61 and 0.21) and three rows, filled left to right then
	/// downward: index 1 is top-right and index 2 is middle-left.
	/// </summary>
	public static readonly Vector3[] SLOT_POS = 
	{ 
	new Vector3( -2.61f, 2.36f, 0.0f)
	, new Vector3( 0.21f, 2.36f, 0.0f)
	, new Vector3( -2.61f, 0.43f, 0.0f)
	, new Vector3( 0.21f, 0.43f, 0.0f)
	, new Vector3( -2.61f, -1.49f, 0.0f)
	, new Vector3( 0.21f, -1.49f, 0.0f)
	};

	public void Set(UserInfo user, int seq, PopupRecommend parent)
	{
		gameObject.SetActive(true);

		m_user = user;
		m_seq = seq;
		gameObject.name = "Slot_" + m_seq;

		m_parent = parent;
		transform.parent = m_parent.transform;
	}	

	public void Clear()
	{
		gameObject.SetActive(false);
	}	
}

public class PopupRecommend : MonoBehaviour 
{
	public const int MAX_SLOT = 6;
	public const int MAX_PRICE_CIPHER = 2;

	GameObject m_prefSlot;

	public SpriteText m_txtRemainTime;
	public UIButton m_btnRefresh;
	UIRecommendSlot[] m_slot = new UIRecommendSlot[MAX_SLOT];

	public PackedSprite[] m_price = new PackedSprite[MAX_PRICE_CIPHER];

	UserInfoList m_userList = new UserInfoList();

	void Start()
	{
	}

	GameObject GetSlotPref()
	{
		if (m_prefSlot == null)
			m_prefSlot = Resources.Load("Recommend/pref/prefSlot") as GameObject;

		return m_prefSlot;
	}

	UIRecommendSlot GetSlotUI(int slot)
	{
		if (m_slot[slot] == null)
		{
			GameObject prefSlot = GetSlotPref();
			GameObject objSlot = Instantiate(prefSlot) as GameObject;
			m_slot[slot] = objSlot.GetComponent<UIRecommendSlot>();
		}

		return m_slot[slot];
	}

	private IEnumerator coMakeList()
	{
		yield return new WaitForSeconds(0.01f);
	}
}
