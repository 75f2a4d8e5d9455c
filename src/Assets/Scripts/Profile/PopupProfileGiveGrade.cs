/*
 * Lets the player rate a profile with a slider and send the rating. The slider value times ten,
 * rounded, is the grade, which sets how much of the star sprite shows and a three-digit number
 * equal to ten times the grade. OnGiveGrade sends the rounded grade; success shows a message,
 * refreshes the whole parent screen and closes, while failure keeps the popup open.
 */
using UnityEngine;
using System.Collections;

public class PopupProfileGiveGrade : UIPopup
{
	const int MAX_CIPHER = 3;
	const float DEFAULT_GRADE = 0.7f;
	public GameObject	m_goPopup;
	
	public UISlider	m_inputSlider;
	
	public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];
	
	public PackedSprite m_gradeStar;
	
	Profile				m_profile;
	GlobalMgr			m_global;
	ClientMgr			m_client;
	UIProfile			m_uiProfile;
	
	// Use this for initialization
	void Start () {
		m_goPopup.animation.Play("Appear4Way");
	}
	
	public void ShowPopup(Profile profile, Transform transParent, float zGap, UIProfile parent)
	{
		m_profile = profile;
		m_uiProfile = parent;
		transform.position = new Vector3(0f, 0f, transParent.position.z + zGap);
		
		Init();
	}
	
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		m_global.AddPopup(this);
		
		m_inputSlider.defaultValue = DEFAULT_GRADE;
		// OnScroll now runs on each slider change to redraw the star and the number.
		m_inputSlider.AddValueChangedDelegate(OnScroll);
		
		m_goPopup.transform.localScale = new Vector3(0f, 0f, 1f);
	}
	
	public void OnScroll(IUIObject obj)
	{
		float current = m_inputSlider.Value;
		
		// Values below 0.1 snap back to 0.1, so the lowest grade is 1; the redraw is skipped for
		// this change.
		if (current < 0.1f) {
			m_inputSlider.Value = 0.1f;
			return;
		}
		
		int grade = GetGridGrade(current);
		SetGrade(grade);
	}
	
	void SetGrade(int grade)
	{
		// For grade 7 the star shows 0.7 of its width and the number drawn is 70.
		float gg = grade * 0.1f;
		m_gradeStar.TruncateRight(gg);
		
		// draw number
		int num = grade * 10;
		Tools.DrawSpriteNum(num, MAX_CIPHER, m_num, true);
		
		// Below 100 only two digits are needed, so the third digit sprite is hidden; a grade of 10
		// gives 100 and keeps all three.
		if (num < 100) {
			m_num[2].Hide(true);	
		}
	}
	
	public int GetGridGrade(float val)
	{
		// Scales and rounds to the nearest whole grade; for example, 0.74 gives 7 and 0.76 gives
		// 8.
		return Mathf.RoundToInt(val * 10f);
	}
	
	public void OnGiveGrade()
	{
		Tools.ShowPopupLoading(transform, -5f);
		int grade = GetGridGrade(m_inputSlider.Value);
		m_client.DoProfileGiveGrade(m_profile, grade, OnGiveGradeResult);
	}
	
	public void OnGiveGradeResult(bool bSuccess, string error)
	{
		if (bSuccess) {
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.PROFILE_GIVE_GRADE_SUCCESS), null, transform, -5f);
			m_uiProfile.RefreshAll();
			Close();
		}
		else {
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(error), null, transform, -5f);
			Tools.ClosePopupLoading();
		}
	}
	
	public void Close()
	{
		m_global.PopPopup();
		StartCoroutine(coClose());
	}
	
	IEnumerator coClose()
	{
		m_goPopup.animation.Play("Disappear4Way");
		// Closes the loading popup from OnGiveGrade, since the success path does not close it
		// before Close.
		Tools.ClosePopupLoading();
		yield return new WaitForSeconds(0.3f);
		DestroyImmediate(gameObject);
	}
	
	public override void OnEscape()
	{
		Close();
	}
}
