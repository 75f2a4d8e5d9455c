/*
 * Shows a popup for editing a profile's basic fields, each chosen from a list rather than typed.
 * Show binds a Profile and collects the field buttons. Each OnEdit handler disables its button and
 * opens a scroll selector over a code table or address list. The matching OnSelect callback
 * re-enables every button and, when an entry was picked, writes its code into m_profile and its
 * text into the label. OnUpdateProfile checks that every required code is set and then sends the
 * profile through the client manager; a successful reply refreshes the parent screen and closes
 * the popup through OnBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEditProfileBasic : UIPopup
{
	const int MAX_INPUT_COUNT = 13;
	
	/// <summary>
	/// The profile screen passed to Show; OnUpdateProfileResult calls Refresh on it after a
	/// successful save.
	/// </summary>
	UIProfile m_uiProfile;
	
	/// <summary>
	/// Each button opens a selector for one field, and the SpriteText beside it shows the chosen
	/// description. Favorite, Ideal and Proud each have two slots, stored in the NORMAL and DETAIL
	/// columns of one m_basicCode row.
	/// </summary>
	public UIButton m_btnBlood;
	public SpriteText m_txtBlood;
	public UIButton m_btnHeight;
	public SpriteText m_txtHeight;
	public UIButton m_btnReligion;
	public SpriteText m_txtReligion;
	public UIButton m_btnAttainment;
	public SpriteText m_txtAttainment;
	public UIButton m_btnJob;
	public SpriteText m_txtJob;
	public UIButton m_btnAddr1;
	public SpriteText m_txtAddr1;
	public UIButton m_btnAddr2;
	public SpriteText m_txtAddr2;
	public UIButton m_btnFavorite1;
	public SpriteText m_txtFavorite1;
	public UIButton m_btnFavorite2;
	public SpriteText m_txtFavorite2;
	public UIButton m_btnIdeal1;
	public SpriteText m_txtIdeal1;
	public UIButton m_btnIdeal2;
	public SpriteText m_txtIdeal2;
	public UIButton m_btnProud1;
	public SpriteText m_txtProud1;
	public UIButton m_btnProud2;
	public SpriteText m_txtProud2;

	/// <summary>
	/// The profile being edited; the select handlers write codes into it, and OnUpdateProfile
	/// validates it and sends it.
	/// </summary>
	Profile					m_profile;
	/// <summary>
	/// These four references are fetched in Set, not declared with values, so Set must run before
	/// any of them is used.
	/// </summary>
	GlobalMgr 				m_global;
	CodeTable 				m_code;
	AddressDB 				m_address;
	ClientMgr 				m_client;
	
	public GameObject m_goPopup;
	
	/// <summary>
	/// Show fills this list with all thirteen field buttons so MakeDefaultState can re-enable every
	/// one of them after a selector closes.
	/// </summary>
	List<UIButton> m_btns = new List<UIButton>();

	void Start()
	{
		m_goPopup.animation.Play("Appear4Way");
	}
	
	/// <summary>
	/// Set runs first because it fetches GlobalMgr, which the AddPopup call at the end needs. The
	/// list is cleared before it is filled, so calling Show again does not add each button twice.
	/// </summary>
	public void Show(Profile obj, Transform transParent, float zGap, UIProfile parent)
	{
		name = "PopupEditProfileBasic";
		m_profile = obj;
		Set();
		m_btns.Clear();
		m_btns.Add(m_btnBlood);
		m_btns.Add(m_btnHeight);
		m_btns.Add(m_btnReligion);
		m_btns.Add(m_btnAttainment);
		m_btns.Add(m_btnJob);
		m_btns.Add(m_btnAddr1);
		m_btns.Add(m_btnAddr2);
		m_btns.Add(m_btnFavorite1);
		m_btns.Add(m_btnFavorite2);
		m_btns.Add(m_btnIdeal1);
		m_btns.Add(m_btnIdeal2);
		m_btns.Add(m_btnProud1);
		m_btns.Add(m_btnProud2);
		
		// Collapses the popup to zero X and Y scale; Start plays the Appear4Way clip on this same
		// object.
		m_goPopup.transform.localScale = new Vector3(0f, 0f, 1f);
		// Places the popup in front of its parent along z, at the parent's z plus zGap; for
		// example, a parent at -10 with a zGap of -5 gives -15.
		transform.position = new Vector3(0f, 0f, transParent.position.z + zGap);
		m_global.AddPopup(this);
		m_uiProfile = parent;
	}
	
	public void Close()
	{
		animation.Play("AniUIOut");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
	}

	/// <summary>
	/// Refuses to send while any required field is still unset, treating 0 as an unset code and -1
	/// as an unset second address.
	/// </summary>
	public void OnUpdateProfile()
	{
		// 입력 자료 체크
		bool bInput = true;
		// OnSelectAddr1 resets m_addr2 to -1, so changing the first address forces the second one
		// to be picked again before saving.
		bInput &= (m_profile.m_addr2 != -1);
		// Rows 0 to 7 must all have a NORMAL code, which covers blood, religion, job, attainment,
		// height and the first favorite, ideal and proud slots.
		for ( int i = 0; i < 8; ++i )
			bInput &= (m_profile.m_basicCode[i, (int)Profile.CODE.NORMAL] != 0);
		// The second slots of favorite, ideal and proud are also required, so each of these fields
		// needs two different entries.
		bInput &= (m_profile.m_basicCode[5, (int)Profile.CODE.DETAIL] != 0);
		bInput &= (m_profile.m_basicCode[6, (int)Profile.CODE.DETAIL] != 0);
		bInput &= (m_profile.m_basicCode[7, (int)Profile.CODE.DETAIL] != 0);
		
		if ( !bInput )
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(ErrorMsg.PROFILE_EDIT_EMPTY), null, transform, -5f);
			return;
		}
		
		// The loading popup stays up until OnUpdateProfileResult closes it.
		Tools.ShowPopupLoading(transform, -10f);
		m_client.DoUpdateProfile(m_profile, OnUpdateProfileResult);
	}
	
	public void OnUpdateProfileResult(bool bSuccess, string strError)
	{
		// Set redraws every label from m_profile whether or not the update succeeded; on failure
		// the popup stays open.
		Tools.ClosePopupLoading();
		
		Set();
		
		if ( bSuccess )
		{
			m_uiProfile.Refresh();
			OnBack();
		}
	}
	
	/// <summary>
	/// Fetches the managers, then fills every label from the profile's stored codes. The row
	/// indices here are fixed (0 blood, 1 religion, 2 job, 3 attainment, 4 height, 5 favorite, 6
	/// ideal, 7 proud), while the select handlers write rows through Profile.PROFILE_BASIC, so both
	/// must name the same rows.
	/// </summary>
	void Set()
	{
		m_global = GlobalMgr.instance;
		m_code = m_global.m_codeTable;
		m_address = m_global.m_address;
		m_client = m_global.GetClientMgr();
		
		m_txtBlood.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_BLOOD, m_profile.m_basicCode[0, 0]);
		m_txtHeight.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_HEIGHT, m_profile.m_basicCode[4, 0]);
		m_txtReligion.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_RELIGION, m_profile.m_basicCode[1, 0]);
		m_txtAttainment.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ATTAINMENT, m_profile.m_basicCode[3, 0]);
		m_txtJob.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_JOB, m_profile.m_basicCode[2, 0]);
		// The second address text depends on both address levels, so it is looked up with m_addr1
		// as well.
		m_txtAddr1.Text = m_address.GetAddr1(m_profile.m_addr1);
		m_txtAddr2.Text = m_address.GetAddr2(m_profile.m_addr1, m_profile.m_addr2);
		m_txtFavorite1.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_FAVORITE, m_profile.m_basicCode[5, (int)Profile.CODE.NORMAL]);
		m_txtFavorite2.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_FAVORITE, m_profile.m_basicCode[5, (int)Profile.CODE.DETAIL]);
		m_txtIdeal1.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_IDEAL, m_profile.m_basicCode[6, (int)Profile.CODE.NORMAL]);
		m_txtIdeal2.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_IDEAL, m_profile.m_basicCode[6, (int)Profile.CODE.DETAIL]);
		m_txtProud1.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_PROUD, m_profile.m_basicCode[7, (int)Profile.CODE.NORMAL]);
		m_txtProud2.Text = m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_PROUD, m_profile.m_basicCode[7, (int)Profile.CODE.DETAIL]);
	}
	
	/// <summary>
	/// Returns every field button to NORMAL. The select callbacks call this on both pick and
	/// cancel, undoing the DISABLED state set by whichever OnEdit handler opened the selector.
	/// </summary>
	void MakeDefaultState()
	{
		for ( int i = 0; i < m_btns.Count; ++i )
			m_btns[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}
	
	/// <summary>
	/// Disables this field's button while the selector is open and passes OnSelectBloodType as its
	/// callback. The other OnEdit handlers follow the same steps with their own code table and
	/// callback.
	/// </summary>
	public void OnEditBloodType()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnBlood.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_BLOOD), OnSelectBloodType, transform, false);
	}
	
	/// <summary>
	/// bSelect is false when the selector was dismissed without a choice; the buttons are still
	/// reset, but the stored code and label stay as they were.
	/// </summary>
	public void OnSelectBloodType(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.BLOOD_TYPE, (int)Profile.CODE.NORMAL] = code;
			m_txtBlood.Text = strDesc;
		}
	}
	
	public void OnEditHeight()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnHeight.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_HEIGHT), OnSelectHeight, transform, false);
	}
	
	public void OnSelectHeight(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.HEIGHT, (int)Profile.CODE.NORMAL] = code;
			m_txtHeight.Text = strDesc;
		}
	}

	public void OnEditReligion()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnReligion.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_RELIGION), OnSelectReligion, transform, false);
	}
	
	public void OnSelectReligion(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.RELIGION, (int)Profile.CODE.NORMAL] = code;
			m_txtReligion.Text = strDesc;
		}
	}
	
	public void OnEditAttainment()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnAttainment.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_ATTAINMENT), OnSelectAttainment, transform, false);
	}
	
	/// <summary>
	/// Uses an early return instead of an if block, with the same result as the other select
	/// handlers.
	/// </summary>
	public void OnSelectAttainment(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( !bSelect )
			return;
		
		m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.ATTAINMENT, (int)Profile.CODE.NORMAL] = code;
		m_txtAttainment.Text = strDesc;
	}
	
	public void OnEditJob()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnJob.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_JOB), OnSelectJob, transform, false);
	}
	
	public void OnSelectJob(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.JOB, (int)Profile.CODE.NORMAL] = code;
			m_txtJob.Text = strDesc;
		}
	}

	public void OnEditAddr1()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnAddr1.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		// Takes its entries from the address database's first-level list rather than from the code
		// table.
		selector.Set(m_address.GetAddressList1(), OnSelectAddr1, transform, false, true);
	}
	
	public void OnSelectAddr1(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			// The selector passes an int, but the profile stores addresses as short.
			m_profile.m_addr1 = (short)code;
			m_txtAddr1.Text = strDesc;
			// A new first address makes the old second address meaningless, so it is cleared to
			// -1. The label is redrawn with -1 for that unset state, and OnUpdateProfile rejects
			// saving until a second address is chosen.
			m_profile.m_addr2 = -1;
			m_txtAddr2.Text = m_address.GetAddr2(m_profile.m_addr1, -1);
		}
	}
	
	public void OnEditAddr2()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnAddr2.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		// The list offered depends on the current m_addr1, so the first address should be chosen
		// before this one.
		selector.Set(m_address.GetAddressList2(m_profile.m_addr1), OnSelectAddr2, transform, false, true);
	}
	
	public void OnSelectAddr2(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			m_profile.m_addr2 = (short)code;
			m_txtAddr2.Text = strDesc;
		}
	}

    public void OnEditFavorite1()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnFavorite1.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_FAVORITE), OnSelectFavorite1, transform, false);
	}
	
	/// <summary>
	/// The two favorite slots may not hold the same code. A pick equal to the code in the DETAIL
	/// slot shows the duplicate message and is discarded; for example, with slot 2 holding 3,
	/// picking 3 here leaves slot 1 unchanged.
	/// </summary>
	public void OnSelectFavorite1(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			if ( code == m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.FAVORITE, (int) Profile.CODE.DETAIL]  )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.PROFILE_OPTION_DUPLICATE), null, transform, -5f);
				return;
			}
			
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.FAVORITE, (int)Profile.CODE.NORMAL] = code;
			m_txtFavorite1.Text = strDesc;
		}
	}
	
		public void OnEditFavorite2()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnFavorite2.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_FAVORITE), OnSelectFavorite2, transform, false);
	}
	
	/// <summary>
	/// Mirror of OnSelectFavorite1: the pick is checked against the NORMAL slot and, if accepted,
	/// stored in DETAIL.
	/// </summary>
	public void OnSelectFavorite2(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			if ( code == m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.FAVORITE, (int)Profile.CODE.NORMAL]  )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.PROFILE_OPTION_DUPLICATE), null, transform, -5f);
				return;
			}
			
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.FAVORITE, (int)Profile.CODE.DETAIL] = code;
			m_txtFavorite2.Text = strDesc;
		}
	}
	
	public void OnEditIdeal1()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnIdeal1.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_IDEAL), OnSelectIdeal1, transform, false);
	}
	
	/// <summary>
	/// Same duplicate rule as the favorite slots, applied to the IDEAL row.
	/// </summary>
	public void OnSelectIdeal1(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			if ( code == m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.IDEAL, (int)Profile.CODE.DETAIL] )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.PROFILE_OPTION_DUPLICATE), null, transform, -5f);
				return;
			}
			
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.IDEAL, (int)Profile.CODE.NORMAL] = code;
			m_txtIdeal1.Text = strDesc;
		}
	}
	
	public void OnEditIdeal2()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnIdeal2.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_IDEAL), OnSelectIdeal2, transform, false);
	}
	
	public void OnSelectIdeal2(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			if ( code == m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.IDEAL, (int)Profile.CODE.NORMAL] )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.PROFILE_OPTION_DUPLICATE), null, transform, -5f);
				return;
			}
		
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.IDEAL, (int)Profile.CODE.DETAIL] = code;
			m_txtIdeal2.Text = strDesc;
		}
	}
	
	public void OnEditProud1()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnProud1.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_PROUD), OnSelectProud1, transform, false);
	}
	
	/// <summary>
	/// Same duplicate rule as the favorite slots, applied to the PROUD row.
	/// </summary>
	public void OnSelectProud1(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			if ( code == m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.PROUD, (int)Profile.CODE.DETAIL] )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.PROFILE_OPTION_DUPLICATE), null, transform, -5f);
				return;
			}
			
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.PROUD, (int)Profile.CODE.NORMAL] = code;
			m_txtProud1.Text = strDesc;
		}
	}
	
	public void OnEditProud2()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_btnProud2.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		UIScrollSelector selector = Tools.ShowSelector();
		selector.Set(m_code.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_PROUD), OnSelectProud2, transform, false);
	}
	
	public void OnSelectProud2(bool bSelect, int code, string strDesc)
	{
		MakeDefaultState();
		
		if ( bSelect )
		{
			if ( code == m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.PROUD, (int)Profile.CODE.NORMAL] )
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.PROFILE_OPTION_DUPLICATE), null, transform, -5f);
				return;
			}
			
			m_profile.m_basicCode[(int)Profile.PROFILE_BASIC.PROUD, (int)Profile.CODE.DETAIL] = code;
			m_txtProud2.Text = strDesc;
		}
	}
	
	/// <summary>
	/// Removes the popup from the global popup stack right away, then lets coClose play the exit
	/// clip before destroying it.
	/// </summary>
	public void OnBack()
	{
		m_global.PopPopup();
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		StartCoroutine(coClose());
	}
	
	/// <summary>
	/// Waits half a second so the Disappear4Way clip can play before the whole object is destroyed.
	/// </summary>
	IEnumerator coClose()
	{
		m_goPopup.animation.Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
	}

	/// <summary>
	/// The escape key takes the same path as the back button.
	/// </summary>
	public override void OnEscape()
	{
		OnBack();
	}
}
