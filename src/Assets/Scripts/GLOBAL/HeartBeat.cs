/*
 * Sends a heartbeat through ClientMgr while enabled, spacing the calls by
 * Config.instance.HEART_BEAT_TIME seconds. The object keeps its name and survives scene loads, and
 * StartBeat and PauseBeat switch both the work flag and the GameObject. If a beat fails with error
 * code -9010110, it logs the user out, shows a popup, stops beating and returns to the Intro scene
 * when the popup is answered.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeartBeat : MonoBehaviour {

	private bool m_bInWork = false;
	private float m_nextBeatTime = 0;

	private GlobalMgr m_global;
	private ClientMgr m_client;

	private static Dictionary<string, int> hr;

	public static readonly string GO_NAME = "HEART_BEATER";

	void Start() {
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		name = GO_NAME;
		transform.position = new Vector3(0, 0, -10000);
		DontDestroyOnLoad(gameObject);
	}

	// Update is called once per frame
	void Update () {
		Check();
	}

	private void Check() {

		if (!m_bInWork)
			return;

		float fCurTime = Time.time;

		if (fCurTime < m_nextBeatTime)
			return;

		// The next beat is scheduled from the send time and then reset when OnResult runs, so a
		// slow reply delays the following beat by that much.
		m_client.DoHeartBeat(OnResult);
		
		m_nextBeatTime = fCurTime + Config.instance.HEART_BEAT_TIME;
	}

	public void OnResult(bool bSuccess, string strError) {
		if (!bSuccess) {

			string strMsg = ErrorMsg.instance.GetMsg(strError);
			Transform tr = m_global.GetCameraMgr().transform;

			switch(strError) {
			case "-9010110":
				Tools.Logout();
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, OnLogout, tr, 5.0f);
				m_bInWork = false;
				break;
			}
		}
			
		m_nextBeatTime = Time.time + Config.instance.HEART_BEAT_TIME;
	}

	public void OnLogout(UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {

		Tools.ShowPopupLoading(transform, -10f);

		m_global.ClearSceneHistory();
		m_global.GoScene("Intro");
	}

	public void	 PauseBeat() {
		m_bInWork = false;
		gameObject.SetActive(false);
	}

	public void	 StartBeat() {
		gameObject.SetActive(true);
		m_bInWork = true;
	}
}
