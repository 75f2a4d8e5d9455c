/*
 * Pause menu shown by GameMgr.OnPause; it rebinds its buttons on each showing and forwards the
 * retire and resume choices back to GameMgr.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour
{
	public UIButton		m_btnRetire;	
	public UIButton		m_btnResume;

	private GameMgr		m_gameMgr;
	private bool		m_bShow;

	private void Init()
	{
		m_btnRetire.scriptWithMethodToInvoke = this;
		m_btnResume.scriptWithMethodToInvoke = this;

		m_btnRetire.methodToInvoke = "OnRetire";
		m_btnResume.methodToInvoke = "OnResume";
	}

	public void ShowPopup(GameMgr gameMgr)
	{
		// Calls made while it is visible do nothing, so the buttons are bound and m_gameMgr is set
		// once per showing.
		if( m_bShow ) return; // 이미 보여지고 있을 때

		Init();

		m_gameMgr = gameMgr;
		Show(true);
	}

	private void Show(bool bShow)
	{
		m_bShow = bShow;
		gameObject.SetActive(m_bShow);
	}

	public void OnRetire()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_gameMgr.OnRetire();
		
	}

	public void OnRetry()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_gameMgr.OnRetry();
	}

	public void OnResume()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		// Hidden first, so the next pause can show it again.
		Show(false);
		m_gameMgr.OnResume();
	}
}
