/*
 * Shows a user profile, either as a full screen (PM_NORMAL) or as a popup over another view
 * (PM_OTHER, chosen by calling SetProfileMode before Start runs). Start reads the profile to show
 * from GlobalMgr, registers as a popup and requests fresh data from the server. The reply triggers
 * Refresh, which rebuilds the photo list and the sectioned profile list from cached row prefabs.
 * Edit and grade buttons open child popups that receive this object so they can call back into it.
 * OnBack either plays a close animation and destroys the object or returns to the previous scene.
 */
using UnityEngine;
using System.Collections;

public class UIProfile : UIPopup 
{
	private enum ProfileMode
	{
		PM_NORMAL,
		PM_OTHER
	}

	public delegate void delOnClick(int key);
	public delegate void delOnClose();

	public UIPhotoList  m_listPhoto;
	public UIScrollList m_listProfile;

	public UIButton		m_btnCertDesc;

	/// <summary>
	/// Optional callback, run first in OnBack before the popup is popped.
	/// </summary>
	private delOnClose m_del;
	private ProfileMode m_mode;

	private Profile	 m_profile;
	private GameObject[] m_prefRow = new GameObject[6];

	GlobalMgr m_global;
	AddressDB m_addr;
	CodeTable m_code;
	ClientMgr m_client;

	bool	  m_bMine;
	
	public void SetDel(delOnClose del)
	{
		m_del = del;
	}

	public void SetProfileMode(Transform transParent, float zDelta)
	{
		m_mode = ProfileMode.PM_OTHER;

		// The world-space assignment comes last, so the final placement is x 0, y 0 and z equal to
		// the parent's z plus zDelta.
		transform.localPosition = new Vector3(-6.5f, 0.0f, 0.0f);
		transform.position = new Vector3(0.0f, 0.0f, transParent.position.z + zDelta);
	}

	// Use this for initialization
	void Start()
	{
		m_global = GlobalMgr.instance;		
		m_addr = m_global.m_address;
		m_code = m_global.m_codeTable;
		m_client = m_global.GetClientMgr();

		m_profile = m_global.m_showProfile;

		switch (m_mode)
		{
			case ProfileMode.PM_OTHER: 
				animation.Play("Appear4Way"); 
				Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
				break;
				
			case ProfileMode.PM_NORMAL: break; 
		}	
			
		m_global.AddPopup(this);

		// m_bMine drives the edit controls below: the certification button, the title rows and the
		// cells all receive it.
		m_bMine = (m_profile.m_no == m_global.m_myInfo.m_no);

		RefreshAll();

		Tools.PreloadShopPopup();
	}

	public void RefreshAll()
	{
		Tools.ShowPopupLoading(transform, -30.0f);
		// The loading overlay stays up until OnProfileResult. The request uses the viewer's number
		// and the shown profile's number.
		m_client.DoGetProfile(m_global.m_myInfo.m_no, m_profile.m_no, OnProfileResult);
	}

	public void OnProfileResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		// Refresh runs whether or not the request succeeded, so on failure the rows are rebuilt
		// from the profile data already held.
		Refresh();

		if (m_bMine)
		{
			for (int i=0;i<Profile.MAX_PHOTO_COUNT;i++)
			{			
				// For the viewer's own profile, the cached photo in m_myInfo becomes the
				// representative photo, or the empty string when m_representPhotoSeq is negative,
				// such as -1.
				if (m_profile.m_representPhotoSeq >= 0)
					m_global.m_myInfo.m_photo = m_profile.m_profilephoto[m_profile.m_representPhotoSeq];
				else
					m_global.m_myInfo.m_photo = string.Empty;
			}
		}
	}

	public void Refresh()
	{
		Init();
		MakePhotoUI();
		MakeProfileUI();
	}

	void Init()
	{		
		// Prefabs are loaded lazily once and reused across refreshes. By their use below, index 1
		// is a section title, 2 a basic-info cell, 3 the etc cell, 4 a blank spacer and 5 the
		// grade cell.
		if (m_prefRow[0] == null)
			m_prefRow[0] = Resources.Load("Profile/pref/prefUIProfilePhotoRow") as GameObject;
		
		if (m_prefRow[1] == null)
			m_prefRow[1] = Resources.Load("Profile/pref/prefUIProfileTitleRow") as GameObject;
		
		if (m_prefRow[2] == null)
			m_prefRow[2] = Resources.Load("Profile/pref/prefUIProfileListBasicInfo") as GameObject;
		
		if (m_prefRow[3] == null)
			m_prefRow[3] = Resources.Load("Profile/pref/prefUIProfileListEtc") as GameObject;
		
		if (m_prefRow[4] == null)
			m_prefRow[4] = Resources.Load("Profile/pref/prefUIProfileListEmpty") as GameObject;
		
		if (m_prefRow[5] == null)
			m_prefRow[5] = Resources.Load("Profile/pref/prefUIProfileListGrade") as GameObject;
	}
	
	void MakePhotoUI()
	{	
		m_listPhoto.Set(m_profile, this);
	}

	void MakeProfileUI()
	{
		m_listPhoto.transform.parent = transform;
		
		// ClearList(true) empties the list first, so rows appear in the order they are created
		// below: grade section, blank, basic section, blank, etc section.
		m_listProfile.ClearList(true);
		// Hide(!m_bMine) hides the certification description button on other users' profiles.
		m_btnCertDesc.Hide(!m_bMine);

		AddGradeInfo();
		AddPhotoInfo();
		
		UIListItem blank = m_listProfile.CreateItem(m_prefRow[4]) as UIListItem;

		AddBasicInfo();
		
		blank = m_listProfile.CreateItem(m_prefRow[4]) as UIListItem;

		AddEtcInfo();
		Tools.ClearMemory();
	}

	void AddGradeInfo()
	{
		UIListItem title = m_listProfile.CreateItem(m_prefRow[1]) as UIListItem;
		UIProfileTitleRow titleRow = title.GetComponent<UIProfileTitleRow>();
		
		// The title row sends its clicks to OnGrade; which popup opens depends on the type value
		// passed in.
		titleRow.Set(0, m_bMine, -1);
		titleRow.SetDel(OnGrade);

		UIListItem gradeList = m_listProfile.CreateItem(m_prefRow[5]) as UIListItem;
		UIProfileListGradeCell uiGradeCell = gradeList.GetComponent<UIProfileListGradeCell>();
		uiGradeCell.Set(m_profile.m_grade.m_grade, m_profile.m_grade.m_participatedNum, m_bMine);
	}

	void AddPhotoInfo()
	{
	}

	void AddBasicInfo()
	{
		UIListItem title = m_listProfile.CreateItem(m_prefRow[1]) as UIListItem;
		UIProfileTitleRow titleRow = title.GetComponent<UIProfileTitleRow>();
		
		// Section 2 carries the basic confirmation status, and its title opens the basic edit
		// popup.
		titleRow.Set(2, m_bMine, m_profile.m_basicConfirmStatus);
		titleRow.SetDel(OnEditProfile);
		titleRow.name = "Title_Basic";
		
		CellProfileBasic info;
		
		info = GetNewBasicProfileCell();
		info.name = "Cell_Basic_Name";
		// Each row's label is a CODE_TYPE_ETC description from 1000 to 1011. Values are looked up
		// by category in m_basicCode, where the first index selects the category and the second
		// selects the first or second choice.
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1000), m_profile.m_name);
		
		info = GetNewBasicProfileCell();
		info.name = "Cell_Basic_Gender";
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1001), m_profile.GetGenderString());
		
		info = GetNewBasicProfileCell();
		// The age value is the code-1 description followed by a space and the number.
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1002), m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1) + " " + m_profile.m_age);
		
		info = GetNewBasicProfileCell();
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1004), m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_BLOOD, m_profile.m_basicCode[0, 0]));
		
		info = GetNewBasicProfileCell();
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1008), m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_HEIGHT, m_profile.m_basicCode[4, 0]));
		
		info = GetNewBasicProfileCell();
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1005), m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_RELIGION, m_profile.m_basicCode[1, 0]));
		
		info = GetNewBasicProfileCell();
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1007), m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ATTAINMENT, m_profile.m_basicCode[3, 0]));
		
		info = GetNewBasicProfileCell();
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1006), m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_JOB, m_profile.m_basicCode[2, 0]));
		
		info = GetNewBasicProfileCell();
		// The address joins the top-level name with the second-level name, which is looked up
		// using both codes.
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1003), m_addr.GetAddr1(m_profile.m_addr1) + " " + m_addr.GetAddr2(m_profile.m_addr1, m_profile.m_addr2));

		
		info = GetNewBasicProfileCell();
		// Two-choice categories join both descriptions with a comma, as with the first and second
		// favorite here.
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1009), m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_FAVORITE, m_profile.m_basicCode[5, 0]) + ", " + m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_FAVORITE, m_profile.m_basicCode[5, 1]));

		info = GetNewBasicProfileCell();
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1010), m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_IDEAL, m_profile.m_basicCode[6, 0]) + ", " + m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_IDEAL, m_profile.m_basicCode[6, 1]));

		info = GetNewBasicProfileCell();
		info.Set(m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1011), m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_PROUD, m_profile.m_basicCode[7, 0]) + ", " + m_code.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_PROUD, m_profile.m_basicCode[7, 1]));

	}

	CellProfileBasic GetNewBasicProfileCell()
	{
		UIListItem basicInfo = m_listProfile.CreateItem(m_prefRow[2]) as UIListItem;
		CellProfileBasic profileBasicInfo = basicInfo.GetComponent<CellProfileBasic>();
		
		return profileBasicInfo;
	}

	void AddEtcInfo()
	{
		UIListItem mood = m_listProfile.CreateItem(m_prefRow[1]) as UIListItem;
				
 		UIProfileTitleRow moodTitle = mood.GetComponent<UIProfileTitleRow>();
		moodTitle.Set(3, m_bMine, m_profile.m_etcConfirm);
		moodTitle.SetDel(OnEditETC);
		moodTitle.name = "Title_ETC";
		
		// The etc cell is instantiated directly, added to the list with AddItem, then renamed
		// Cell_ETC.
		GameObject objMoodCell = Instantiate(m_prefRow[3]) as GameObject;

		mood = objMoodCell.GetComponent<UIListItem>();
		UIProfileListEtcInfo moodCell = mood.GetComponent<UIProfileListEtcInfo>();
		moodCell.Set(m_profile.m_etc);
		moodCell.name = "Cell_ETC";
		m_listProfile.AddItem(mood);
	}

	public int GetKeywordConfirmStatus()
	{
		return -1;
	}

	public void OnEditProfile(int none)
	{		
		GameObject prefEditProfileBasicPopup = Resources.Load("Profile/pref/popup/prefPopupEditProfileBasic") as GameObject;
		GameObject objEditProfileBasicPopup = Instantiate(prefEditProfileBasicPopup) as GameObject;
		PopupEditProfileBasic popupEditProfileBasic = objEditProfileBasicPopup.GetComponent<PopupEditProfileBasic>();
		
		// Edit popups are placed relative to this transform with a z offset of -10 and receive
		// this object so they can call back into it.
		popupEditProfileBasic.Show(m_profile, transform, -10.0f, this);
	}

	public void OnEditETC(int none)
	{
		GameObject prefEditProfileETCPopup = Resources.Load("Profile/pref/popup/prefPopupEditProfileEtc") as GameObject;
		GameObject objEditProfileETCPopup = Instantiate(prefEditProfileETCPopup) as GameObject;
		PopupEditProfileEtc popupEditProfileETC = objEditProfileETCPopup.GetComponent<PopupEditProfileEtc>();
		
		popupEditProfileETC.Show(m_profile, transform, -10.0f, this);
	}

	public void OnGrade(int type)
	{
		// Types other than 0 and 1 open nothing.
		switch (type)
		{
		case 0:
			{
				GameObject prefGradeList = Resources.Load("Profile/pref/popup/prefPopupGradeList") as GameObject;
				GameObject objGradeList = Instantiate(prefGradeList) as GameObject;
				PopupGradeList popupGradeList = objGradeList.GetComponent<PopupGradeList>();
				
				popupGradeList.ShowPopup(transform, -5.0f);
				break;
			}

		case 1:
			{
				GameObject prefGradeToSomeone = Resources.Load("Profile/pref/popup/prefPopupProfileGiveGrade") as GameObject;
				GameObject objGradeToSomeone = Instantiate(prefGradeToSomeone) as GameObject;
				PopupProfileGiveGrade popupGradeToSomeone = objGradeToSomeone.GetComponent<PopupProfileGiveGrade>();
				
				popupGradeToSomeone.ShowPopup(m_profile, transform, -5.0f, this);
				break;
			}
		}
	}

	public void OnEditKeyword(int keyword)
	{
		UIEditKeyword popupEditKeyword = (Instantiate(Resources.Load("Profile/pref/popup/prefPopupEditKeyword")) as GameObject).GetComponent<UIEditKeyword>();
		popupEditKeyword.m_uiProfile = this;
		KeywordInfo keywordInfo = new KeywordInfo();
		// Answers start as empty strings, so the edit popup's labels show empty text. The keyword
		// argument becomes the popup's 1-based question index.
		for (int i=0;i<KeywordInfo.MAX_ANSWER_COUNT;i++)
			keywordInfo.m_answer[i] = string.Empty;
		popupEditKeyword.ShowPopup(keyword, keywordInfo);
	}

	public void OnCertDesc()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupConfirmDesc(transform, -30f);
	}

	public void OnBack()
	{
		// The close callback runs before the popup is popped and before the mode-specific exit.
		if (m_del != null)
			m_del();
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_global.PopPopup();
		
		switch (m_mode)
		{
			case ProfileMode.PM_OTHER: 
				Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
				StartCoroutine( coClose()); 
				break;

			case ProfileMode.PM_NORMAL:
				{
					m_global.GoPrevScene();
					break;
				}
		}
	}
	
	IEnumerator coClose()
	{
		animation.Play("Disappear4Way");

		// Waits 0.5 s for the disappear animation, then destroys the object and frees memory.
		yield return new WaitForSeconds(0.5f);

		DestroyImmediate(gameObject, false);
		Tools.ClearMemory();
	}

	public override void OnEscape()
	{
		OnBack();
	}
}
