using UnityEngine;
using System.Collections.Generic;

public class CameraMgr : MonoBehaviour
{
	private Stack<UIPopup>	m_popups	= new Stack<UIPopup>();

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			while(m_popups.Count > 0 && (m_popups.Peek() == null || !m_popups.Peek().gameObject.activeInHierarchy))
				m_popups.Pop();
			if(m_popups.Count > 0)
			{
				m_popups.Peek().OnEscape();
			}
			else
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, UICommonPopupSmall.POPUP_TEXT_QUIT_APP, OnQuitReply, transform, 10f);
			}
		}
	}

	public void OnQuitReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if(answer == UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES)
		{
			Tools.QuitApplication();
		}
	}

	public void PushPopup(UIPopup popup)
	{
		if(m_popups.Count == 0 || m_popups.Peek() != popup)
			m_popups.Push(popup);
	}

	public UIPopup PopPopup()
	{
		return m_popups.Count > 0 ? m_popups.Pop() : null;
	}

	public void ShowLoading()
	{
		Tools.ShowPopupLoading(transform, 10f);
	}

	public void GoScene(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}

	public UIManager GetUIManager()
	{
		return GameObject.Find("UIManager").GetComponent<UIManager>();
	}
}
