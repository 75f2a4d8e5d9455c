/*
 * Runs WWW requests as coroutines on this MonoBehaviour and reports each outcome to a delReturn
 * callback along with the caller's delSeq. Both overloads clean up the URL, send a GET or, when a
 * form is given, a POST, wait until the request is done or has an error, then call the callback
 * with true if there is no error and false otherwise. A null callback is skipped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DownLoader : MonoBehaviour {
	
	public delegate void delReturn(bool bSuccess, WWW www, int delSeq);
	
	// Use this for initialization
	public DownLoader () {

	}

	public void Download(string strURL, delReturn del, WWWForm form = null, int delSeq = 0) {
		StartCoroutine(download(strURL, del, form, delSeq));
	}

	private System.Collections.IEnumerator download(string strURL, delReturn del, WWWForm form, int delSeq) {

		strURL = strURL.Replace("\\", "/");
		
		if (strURL.IndexOf("http") >= 0) {
			strURL = strURL.Replace("///", "//");
		}
		
		WWW www = null;
		
		if (form == null) {
			www = new WWW(strURL);
		} else {
			www = new WWW(strURL, form);
		}
		
		yield return www;
		
		while(!www.isDone && www.error == null) {
			yield return new WaitForSeconds(0.01f);
		}
		
		if (www.error == null) {
			
			if (del != null)
				del(true, www, delSeq);
			
			yield return null;
		} else {
			if (del != null)
				del(false, www, delSeq);
			
			yield return null;
		}
		
		yield return null;
	}
	
	public void Download(WWW www, string strURL, delReturn del, WWWForm form = null, int delSeq = 0) {
		StartCoroutine(download(www, strURL, del, form, delSeq));
	}
	
	/// <summary>
	/// The www argument is replaced by a new request here, so the caller's object is not the one
	/// that downloads; the callback receives the new one.
	/// </summary>
	private System.Collections.IEnumerator download(WWW www, string strURL, delReturn del, WWWForm form, int delSeq) {
		strURL = strURL.Replace("\\", "/");
		
		if (strURL.IndexOf("http") >= 0) {
			strURL = strURL.Replace("///", "//");
		}
		
		if (form == null) {
			www = new WWW(strURL);
		} else {
			www = new WWW(strURL, form);
		}
		
		yield return www;
		
		while(!www.isDone && www.error == null) {
			yield return new WaitForSeconds(0.01f);
		}
		
		if (www.error == null) {
			
			if (del != null)
				del(true, www, delSeq);
			
			yield return null;
		} else {
			if (del != null)
				del(false, www, delSeq);
			
			yield return null;
		}
		
		yield return null;
	}
}
