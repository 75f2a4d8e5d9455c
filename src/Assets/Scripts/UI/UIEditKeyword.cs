/*
 * Popup for editing the four answers of a KeywordInfo with the on-screen keyboard. ShowPopup binds
 * the data and fills the labels. An edit button opens a keyboard for one slot, and Update polls it
 * every frame to mirror, truncate, cancel or commit the text. OnEditComplete sends the answers to
 * the server, and OnEditResult closes the popup and refreshes the owning UIProfile on success.
 */
using UnityEngine;

public class UIEditKeyword : UIPopup
{
	public UIProfile m_uiProfile;
	public PackedSprite m_spriteTitle;

	public UIButton[] m_btnEdit = new UIButton[4];
	public SpriteText[] m_text = new SpriteText[4];

	private int m_questionIndex;
	private KeywordInfo m_keyword;
	TouchScreenKeyboard m_keyBoard;

	GlobalMgr m_global;
	ClientMgr m_client;

	const int MAX_KEYWORD_LEN = 20;
	int		m_curIndex = -1;

	void Update() 
	{ 
		CheckKeyboard();
	}

	public void CheckKeyboard()
	{
		// Polling only runs while a slot is being edited and a keyboard is open; committing sets
		// m_keyBoard to null, which stops it.
		if (m_curIndex < 0)
			return;
		
		if (m_keyBoard == null)
			return;

		// Text longer than 20 characters, for example 23, is cut to its first 20 and an alert is
		// shown. This frame then skips the done check, so handling resumes on the next frame.
		if (m_keyBoard.text.Length > MAX_KEYWORD_LEN)
		{
			m_keyBoard.text = m_keyBoard.text.Substring(0, MAX_KEYWORD_LEN);

			string msg = MAX_KEYWORD_LEN + ErrorMsg.instance.GetMsg(ErrorMsg.ERROR_INPUT_LEN.ToString());
			Tools.ShowSystemAlert("WeDate", msg, "OK");
			
			return;
		}
		
		if (m_keyBoard.wasCanceled)
		{		
			// Cancel restores the last committed answer, so text that was shown live while typing
			// is discarded.
			m_text[m_curIndex].Text = m_keyword.m_answer[m_curIndex];
			m_curIndex = -1;
			m_keyBoard = null;
			MakeInputDefaultState();
		}
		else
		{
			string keyword = m_keyBoard.text;
			m_text[m_curIndex].Text = keyword;

			if (m_keyBoard.done)
			{
				m_text[m_curIndex].Text = keyword;
				m_keyword.m_answer[m_curIndex] = keyword;				
				m_keyBoard = null;
				MakeInputDefaultState();
			}
		}
	}

	public void ShowPopup(int questionIndex, KeywordInfo obj)
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_global.AddPopup(this);

		m_questionIndex = questionIndex;
		m_keyword = obj;

		// questionIndex is treated as 1-based here: question 1 plays title animation 0.
		m_spriteTitle.PlayAnim(m_questionIndex-1);

		animation.Play("AniUIIn");

		for (int i=0;i<4;i++)
		{
			m_text[i].Text = m_keyword.m_answer[i];
		}
	}

	void MakeInputDefaultState()
	{	
		for(int i=0;i<4;i++)
			m_btnEdit[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}

	public void OnEdit_0() { OnEdit(0); }
	public void OnEdit_1() { OnEdit(1); }
	public void OnEdit_2() { OnEdit(2); }
	public void OnEdit_3() { OnEdit(3); }

	void OnEdit(int index)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		MakeInputDefaultState();
		
		m_curIndex = index;
		m_btnEdit[index].SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_keyBoard = TouchScreenKeyboard.Open ("", TouchScreenKeyboardType.Default, false, false, false);
	}

	public void OnEditComplete()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		// Only the first two answers are required; the last two may be empty.
		if (m_keyword.m_answer[0] == null || m_keyword.m_answer[1] == null ||
			m_keyword.m_answer[0].Length == 0 || m_keyword.m_answer[1].Length == 0)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(ErrorMsg.PROFILE_KEYWORD_EDIT_MIN_2) , null, transform, -10f);
			return;
		}

		Tools.ShowPopupLoading(transform, -10f);
		m_client.DoUpdateKeywordProfile(m_questionIndex, m_keyword, OnEditResult);
	}

	public void OnEditResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		m_global.PopPopup();
		if (bSuccess)
			m_uiProfile.Refresh();
		
		animation.Play("AniUIOut");
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);	
	}

	public void OnBack() 
	{ 		
		m_global.PopPopup(); 
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		animation.Play("AniUIOut");
	}

	public override void OnEscape()
	{
		OnBack();
	}
}
