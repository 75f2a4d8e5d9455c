/*
 * Three radio buttons that pick a game mode. Each button calls OnSelect0, OnSelect1 or OnSelect2,
 * which pass its index to the lobby manager and save it as the last selected mode.
 */
using UnityEngine;

public class UIModeSelector : MonoBehaviour 
{
	bool m_bInit;

	public UIButton[] m_radio = new UIButton[3];
	
	int m_selectedMode = GameInfo.GAME_MODE.GM_NULL;

	Setting m_setting;

	LobbyMgr m_lobbyMgr;

	public int GetSelectedMode()
	{
		return m_selectedMode;
	}

	public void	SetMgr(LobbyMgr mgr)
	{
		m_lobbyMgr = mgr;
	}

	void Start()
	{
		Init();
	}
	
	void Init()
	{
		m_setting = Setting.instance;

		// The guard makes repeated calls cheap; OnSelect calls Init in case it runs before Start.
		if ( m_bInit )
			return;

		string strMethod = string.Empty;

		for ( int i = 0 ; i < 3 ; ++i )
		{
			strMethod = "OnSelect" + i;
			m_radio[i].scriptWithMethodToInvoke = this;
			m_radio[i].methodToInvoke = strMethod;
		}

		m_bInit = true;
	}

	public void OnSelect(int selected, bool bEffect = true)
	{
		Init();

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_TAB);

		m_selectedMode = selected;
		// SetMgr must have been called first, or m_lobbyMgr is null here.
		m_lobbyMgr.OnSelectMode(selected, bEffect);

		m_setting.m_lastSelectedMode = selected;
		m_setting.Save();
	}

	public void OnSelect0()
	{
		OnSelect(0, true);
	}
	
	public void OnSelect1()
	{
		OnSelect(1, true);
	}

	public void OnSelect2()
	{
		OnSelect(2, true);
	}
}
