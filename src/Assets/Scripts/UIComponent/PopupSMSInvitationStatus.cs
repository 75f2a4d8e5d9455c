/*
 * Works the same way as the Facebook stamp popup, but is driven by the SMS invite count. ShowPopup
 * hides all five stamps and starts coShowStamp, which reveals each reached milestone one every 0.3
 * s before binding the close button. ClosePopup pops the popup from the global manager, animates
 * it out over 0.5 s and reopens the SMS invitation list when requested. It then destroys the
 * object 0.1 s later. OnSMSInviteResult closes the loading popup and shows either a fixed message
 * or the error text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SMSInviteAchievement
{
	public static readonly int[] ACHIEVE_STANDARD = {5, 10, 20, 30, 50};
	public const int MAX_ACHIEVEMENT = 5;

	
	/// <summary>
	/// Returns the number of thresholds reached. For example, 12 returns 2, 50 or more returns 5,
	/// and anything under 5 returns 0.
	/// </summary>
	public static int CheckAchieveCount(int count)
	{
		for(int i = (MAX_ACHIEVEMENT - 1); i >= 0; i--)
		{
			if(ACHIEVE_STANDARD[i] <= count)
			{
				return i + 1;
			}
		}
		return 0;
	}
}

public class PopupSMSInvitationStatus : UIPopup
{
	public GameObject m_goPopup;
	public UIButton m_btnX;
	public SpriteText m_txtCount;
	public PackedSprite[] m_stamp = new PackedSprite[SMSInviteAchievement.MAX_ACHIEVEMENT]; 
	
	GlobalMgr 	m_global;
	ClientMgr 	m_client;
	
	int			m_achieveCount;
	bool		m_bNeedShowSmsPopup;
	
	public void ShowPopup(Transform transParent, float zPos, bool bShowSmsPopup)
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		
		m_bNeedShowSmsPopup = bShowSmsPopup;
		
		transform.position = new Vector3(0f, 0f, transParent.position.z + zPos);
		m_global.AddPopup(this);
		m_goPopup.animation.Play("PopupAppearVertical");

		
		// The label shows m_FriendsTotalCount, while the stamps follow m_smsInviteCount.
		m_txtCount.Text = m_global.m_myCharInfo.m_FriendsTotalCount.ToString();
		m_achieveCount = SMSInviteAchievement.CheckAchieveCount( m_global.m_myCharInfo.m_smsInviteCount );
		for(int i=0; i<SMSInviteAchievement.MAX_ACHIEVEMENT; ++i)
		{
			m_stamp[i].Hide(true);
		}
		
		StartCoroutine(coShowStamp());
	}
	
	IEnumerator coShowStamp()
	{
		yield return new WaitForSeconds(0.3f);
		
		for(int seq=0; seq<m_achieveCount; ++seq)
		{
			m_stamp[seq].Hide(false);
			m_stamp[seq].animation.Play("Appear4Way");
			yield return new WaitForSeconds(0.3f);
		}
		
		// The close button is bound only after the reveal, so the X button cannot close the popup
		// while the stamps are animating.
		m_btnX.scriptWithMethodToInvoke = this;
		m_btnX.methodToInvoke = "ClosePopup";
		
		yield return null;
	}
	
	public void ClosePopup()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();
		StartCoroutine(coClosePopup());
	}
	
	IEnumerator coClosePopup()
	{
		m_goPopup.animation.Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.5f);
		
		if(m_bNeedShowSmsPopup)
		{
			// The invitation list is opened before this object is destroyed and placed at this
			// popup's depth.
			Tools.ShowPopupSmsInvitation(transform, 0.0f);
		}
		
		yield return new WaitForSeconds(0.1f);
		gameObject.SetActive(false);
		Object.DestroyImmediate(gameObject);
	}
	
	public override void OnEscape()
	{
		ClosePopup();
	}
	
	public void OnSMSInviteResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		if(bSuccess)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, "Terimakasih", null, transform, -1);
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -1);
		}
	}
}
