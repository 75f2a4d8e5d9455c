// Stand-in for Prime31's Google Cloud Messaging plugin (GoogleCloudMessaging, GoogleCloudMessagingEventListener): no push service here.
using System;
using System.Collections;
using UnityEngine;

public class GoogleCloudMessaging
{
	// Registration fails (no Google Play services), so the game logs in with "NODATA" as its key.
	public static void register(string gcmSenderId)
	{
		Debug.Log("GoogleCloudMessaging.register(" + gcmSenderId + "): SERVICE_NOT_AVAILABLE");
		GoogleCloudMessagingEventListener.Report(false, "SERVICE_NOT_AVAILABLE");
	}
}

public class GoogleCloudMessagingEventListener : MonoBehaviour
{
	static GoogleCloudMessagingEventListener s_current;
	Action<bool, string> m_del;

	void Awake() { s_current = this; }
	public void SetDel(Action<bool, string> del) { m_del = del; }

	internal static void Report(bool success, string value) { if (s_current != null) s_current.StartCoroutine(s_current.Deliver(success, value)); }
	IEnumerator Deliver(bool success, string value) { yield return null; if (m_del != null) m_del(success, value); }
}
