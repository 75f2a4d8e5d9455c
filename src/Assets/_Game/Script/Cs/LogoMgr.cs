/*
 * Runs the logo scene. It registers itself as a popup, fades in the logo, plays the intro sound
 * and then requests server info. On success it checks maintenance and then the version. With no
 * patch it moves on; a forced patch shows an OK popup leading to the store; a recommended patch
 * shows a yes/no popup. A failed server-info request also moves on. GoNextStep pops this popup and
 * loads the Intro scene. Returning from pause while the maintenance popup is up hides it and
 * checks again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LogoMgr : UIPopup 
{
	public SimpleSprite			m_logoSynergy;
	
	public FadeEffector 		m_effect;
	public PopupServerMaintenance	m_popupServerMaintenance;

	private GlobalMgr			m_global;
	private ClientMgr			m_client;
	
	// Use this for initialization
	void Start ()
	{
		UIFriend.m_bShowFriend	= false;
		GlobalMgr.instance.AddPopup(this);

		Application.targetFrameRate	= 60;

		StartCoroutine(logoAni());
	}
	
	IEnumerator logoAni()
	{
		m_effect.FadeIn(m_logoSynergy.transform, 2f);
		
		// Waits 2.2 seconds, a little past the 2-second fade.
		yield return new WaitForSeconds(2.2f);
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_INTRO);
				
		yield return new WaitForSeconds(0.8f);

		Tools.AdbrixSession(false);
		DoCheck();
	}
	
	void OnApplicationPause(bool paused) 
	{
        // Only a resume with the maintenance popup active triggers a new check.
        if(!paused && m_popupServerMaintenance.gameObject.activeSelf)
		{
			m_popupServerMaintenance.gameObject.SetActive(false);
			DoCheck();
		}
    }
	
	void DoCheck()
	{
		m_global				= GlobalMgr.instance;
		m_client				= m_global.GetClientMgr();
		
		m_client.DoGetServerInfo(OnServerInfo);
	}
	
	public void OnServerInfo(bool bSuccess, string strError)
	{
		if(bSuccess)
		{
			Debug.Log("SUCCESS");
			// In maintenance, IsInMaintenance shows its popup and nothing else happens until the
			// app resumes from pause.
			if(!m_popupServerMaintenance.IsInMaintenance())
			{
				Debug.Log("IsInMaintenance FALSE");
				switch(Config.instance.CheckVersion())
				{
				case Config.PATCH_STATE.PS_NONE:
					GoNextStep();
					break;
				case Config.PATCH_STATE.PS_ENFORCE:
					string strMsg = ErrorMsg.instance.GetMsg("-9999999");
					// With a forced patch, OK leads to GoStore, which opens the store without
					// advancing the scene.
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, GoStore, transform, 10f);
					break;
				case Config.PATCH_STATE.PS_RECOMM:
					strMsg = ErrorMsg.instance.GetMsg("-9999998");
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strMsg, GoStore, transform, 10f);
					break;
				}
			}
		}
		else
		{
			GoNextStep();
		}
	}
	
	public void GoStore(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_OK:
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			Application.OpenURL(Config.instance.STORE_URL);
		  	break;
		// Covers PAT_NO from the recommended-patch popup, which continues into the game.
		default:
			GoNextStep();
			break;
		}
	}
	
	public void GoNextStep()
	{
		// Undoes the AddPopup from Start before the scene changes.
		GlobalMgr.instance.PopPopup();

		Application.LoadLevel("Intro");
	}
}
