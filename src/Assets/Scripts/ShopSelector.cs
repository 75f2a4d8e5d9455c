/*
 * Handles the shop's tab bar: each numbered handler selects one mode, disables that tab's button,
 * re-enables the others, and tells PopupShop to switch.
 */
using UnityEngine;

public class ShopSelector : MonoBehaviour
{
	public PopupShop m_popup;
	/// <summary>
	/// Six slots, but only indices 1 to 5 are used; index 0 is never touched.
	/// </summary>
	public UIButton[] m_tab = new UIButton[6];
	int m_mode;

	public void OnSelect_1() { OnSelect(1); }
	public void OnSelect_2() { OnSelect(2); }
	public void OnSelect_3() { OnSelect(3); }
	public void OnSelect_4() { OnSelect(4); }
	public void OnSelect_5() { OnSelect(5); }


	public void OnSelect(int mode)
	{
		m_mode = mode;

		Tools.PlayCommonSound (CommonSoundMgr.SOUND.LS_TAB);

		for(int i=1; i<6; ++i)
		{
			// The chosen tab is disabled so it can't be pressed again, and every other tab goes
			// back to normal.
			m_tab[i].SetControlState(m_mode == i ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}

		m_popup.OnSelect(m_mode);
	}
}
