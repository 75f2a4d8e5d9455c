/*
 * Shows a terms popup with two scrolling lists of page images. ShowPopup sets the layout for the
 * intro or common state, plays the open animation and registers with the global popup manager. It
 * also starts Set, which waits 0.3 s and then fills both lists from the textures under
 * Intro/tex/Term_N. In the intro state two check toggles are shown, and OnCheck closes the popup
 * and moves the intro manager on only once both are checked. Back closes the popup at once in the
 * common state, but asks for confirmation first in the intro state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITerm : UIPopup
{
	const int MAX_TERM_COUNT = 2;
	public const int STATE_INTRO = 0;
	public const int STATE_COMMON = 1;
	const int MAX_STATE = 2;
	
	public UIScrollList[] m_listTerm = new UIScrollList[MAX_TERM_COUNT];
	public UIStateToggleBtn[] m_check = new UIStateToggleBtn[MAX_TERM_COUNT];
	public PackedSprite[] m_listBG = new PackedSprite[MAX_TERM_COUNT];
	public GameObject[] m_goListGroup = new GameObject[MAX_TERM_COUNT];
	
	/// <summary>
	/// Per-state layout tables indexed by [state, term], refilled by Init every time SetListControl
	/// runs.
	/// </summary>
	Vector3[,] m_posList = new Vector3[MAX_STATE, MAX_TERM_COUNT];
	Vector2[,] m_sizeList = new Vector2[MAX_STATE, MAX_TERM_COUNT];
	bool m_bSet = false;
	
	/// <summary>
	/// Page counts per term: term 0 has pages 0 to 8, and term 1 has pages 0 and 1.
	/// </summary>
	static readonly int[] MAX_PAGE = {9, 2};
	static readonly Vector2[] LIST_SIZE = {new Vector2(5.47f, 2.18f), new Vector2(5.47f, 2.9f)};
	IntroMgr m_intro;
	int m_state;
	GlobalMgr m_global;
	
	public override void OnEscape()
	{
		OnBack();
	}
	
	public void OnBack()
	{
		UIAccountPwd.m_bShowInput = true;
		switch(m_state)
		{
		case STATE_INTRO:
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, Tools.GetErrorMsg(ErrorMsg.JOIN_QUIT_CONFIRM), OnQuitResult, this.transform, -5);
			break;
		case STATE_COMMON:
			Close();
			break;
		}
	}
	
	public void OnQuitResult(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if(answer != UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES)	return;
		Close();	
	}
	
	/// <summary>
	/// Removes itself from the popup manager before the 0.5 s disappear animation, then destroys
	/// the object.
	/// </summary>
	void Close()
	{
		m_global.PopPopup();
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		animation.Play("Disappear4Way");
		StartCoroutine(destroy());
	}
	
	IEnumerator destroy()
	{
		yield return new WaitForSeconds(0.5f);
		Object.DestroyImmediate(gameObject);
	}
	
	public void ShowPopup(IntroMgr mgr, int state, Transform parentTrans, float zDelta)
	{
		m_global = GlobalMgr.instance;
		transform.position = new Vector3(0f, 0f, parentTrans.position.z + zDelta);
		m_intro = mgr;
		m_state = state;
		
		m_check[0].gameObject.SetActive(m_state == STATE_INTRO);
		m_check[1].gameObject.SetActive(m_state == STATE_INTRO);
		// Both toggles start unchecked, so OnCheck cannot pass until the user checks each one.
		m_check[0].SetToggleState(0);
		m_check[1].SetToggleState(0);

		SetListControl();
		
		gameObject.name = "PopupTerms";
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		animation.Play("Appear4Way");
		StartCoroutine(Set());
		
		m_global.AddPopup(this);
	}
	
	void Init()
	{
		m_posList[STATE_INTRO, 0] = new Vector3(0f, 0.0f, -0.1f);
		m_posList[STATE_INTRO, 1] = new Vector3(0f, 0.0f, -0.1f);
		m_sizeList[STATE_INTRO, 0] = new Vector2(5.20f, 2.10f);
		m_sizeList[STATE_INTRO, 1] = new Vector2(5.20f, 2.10f);
		
		m_posList[STATE_COMMON, 0] = new Vector3(0f, -0.4f, -0.1f);
		m_posList[STATE_COMMON, 1] = new Vector3(0f, -0.4f, -0.1f);
		m_sizeList[STATE_COMMON, 0] = new Vector2(5.20f, 2.8f);
		m_sizeList[STATE_COMMON, 1] = new Vector2(5.20f, 2.8f);
	}
	
	void SetListControl()
	{
		Init();
		// m_state must be STATE_INTRO or STATE_COMMON, because it indexes the layout tables and
		// LIST_SIZE directly.
		m_listTerm[0].viewableArea = m_sizeList[m_state,0];
		m_listTerm[1].viewableArea = m_sizeList[m_state,1];
		m_listTerm[0].SetupCameraAndSizes();
		m_listTerm[1].SetupCameraAndSizes();

		m_listBG[0].SetSize(LIST_SIZE[m_state].x, LIST_SIZE[m_state].y);
		m_listBG[1].SetSize(LIST_SIZE[m_state].x, LIST_SIZE[m_state].y);
		
		m_goListGroup[0].transform.localPosition = m_posList[m_state, 0];
		m_goListGroup[1].transform.localPosition = m_posList[m_state, 1];
	}
	
	public void OnCheck()
	{
		bool bConfirm = true;
		for(int i = 0; i < MAX_TERM_COUNT; i++)
		{
			// StateNum 1 is the checked state, and any unchecked toggle stops the popup from
			// closing.
			bConfirm &= (m_check[i].StateNum == 1);
		}
		if(!bConfirm) return;
		Close();
		if(m_intro != null)
		{
			m_intro.ShowJoin2();
		}
	}
	
	IEnumerator Set()
	{
		yield return new WaitForSeconds(0.3f);
		m_bSet = true;
		GameObject pref = Resources.Load("Intro/pref/prefTermCell") as GameObject;
		
		// Page 0 of both terms is added first so that each list shows content before the remaining
		// pages load.
		for(int termType = 0 ; termType < MAX_TERM_COUNT ; termType++)
		{
			int page = 0;
			
			GameObject goCell = Instantiate(pref) as GameObject;
			UITermCell cell = goCell.GetComponent<UITermCell>();
			UIListItem item = goCell.GetComponent<UIListItem>();
			string strFile = "Intro/tex/Term_" + termType + "/" + page;
			cell.Set(item, strFile);
			m_listTerm[termType].AddItem(item);
		}
		
		for(int termType = 0 ; termType < MAX_TERM_COUNT ; termType++)
		{
			for(int page = 1 ; page < MAX_PAGE[termType] ; page++)
			{
				GameObject goCell = Instantiate(pref) as GameObject;
				UITermCell cell = goCell.GetComponent<UITermCell>();
				UIListItem item = goCell.GetComponent<UIListItem>();
				string strFile = "Intro/tex/Term_" + termType + "/" + page;
				
				cell.Set(item, strFile);
				m_listTerm[termType].AddItem(item);
				
				// Yields briefly after pages 2, 5 and 8 to spread the instantiation over several
				// frames; term 1 has only page 1, so it never yields.
				if(page % 3 == 2)
					yield return new WaitForSeconds(0.01f);
			}
		}
		
		// Input is enabled again only after every page cell has been added.
		m_global.EnableInput(true);
	}
}
