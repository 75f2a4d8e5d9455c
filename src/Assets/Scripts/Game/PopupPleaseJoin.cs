/*
 * Yes/no popup: yes flags a direct join in GlobalMgr and loads the Intro scene, while no plays the
 * disappear animation and destroys the popup after 0.05 s.
 */
using UnityEngine;
using System.Collections;

public class PopupPleaseJoin : MonoBehaviour 
{
	public UIButton		m_btnY;	
	public UIButton		m_btnN;
	public GameObject	m_goPopup;
	
	private GlobalMgr m_global;

	public void ShowPopup()
	{
		m_global = GlobalMgr.instance;
		
		// Set to zero height first, so the appear animation played at the end of this method
		// starts from a flat popup.
		m_goPopup.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		
		m_btnY.scriptWithMethodToInvoke = this;		
		m_btnN.scriptWithMethodToInvoke = this;	

		m_btnN.methodToInvoke = "OnSelectN";
		m_btnY.methodToInvoke = "OnSelectY";

		 m_goPopup.animation.Play("PopupAppearVertical");
	}

	public void OnSelectY()
	{
		// do login
		m_global.m_directJoin = true;
		
		Tools.AdbrixSession(false);
		Application.LoadLevel("Intro");
	}

	public void OnSelectN()
	{
		StartCoroutine(coClose());
	}

	private IEnumerator coClose()
	{
		m_goPopup.animation.Play("PopupDisappearVertical");
		
		yield return new WaitForSeconds(0.05f);
		
		DestroyImmediate(gameObject, false);
	}
}
