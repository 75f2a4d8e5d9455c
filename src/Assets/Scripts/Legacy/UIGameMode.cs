/*
 * Base type for the lobby mode panels; Escape closes the panel with animation and passes no lobby.
 */
using UnityEngine;

public class UIGameMode : UIPopup
{
	protected LobbyMgr 			m_lobbyMgr;
	protected bool				m_canStart;
	
	public virtual void Show(bool bShow, LobbyMgr lobbyMgr, bool bNeedAni)
	{
	}

	public override void OnEscape()
	{
		Show(false, null, true);
	}
}
