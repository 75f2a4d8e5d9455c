/*
 * Shows one advertising banner and opens its link when tapped. Set builds a local cache path and a
 * server URL from the ADInfo. If CheckNeedPatch reports no patch is needed, the cached file is
 * shown at once. Otherwise it is downloaded, written to the cache path and then shown. The
 * showBanner coroutine reads the cached file through WWW and sizes the sprite at 0.01 world units
 * per pixel. A null ADInfo hides the whole cell.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ADBannerCell : MonoBehaviour {
	public SimpleSprite			m_img;
	public UIButton				m_btn;
	
	private ADInfo				m_obj;
	
	private GlobalMgr			m_global;
	
	private DownLoader			m_downloader;
	
	private string				m_strBannerLocalPath;
	private string				m_strBannerServerPath;
	
	/// <summary>
	/// Runs on every Set, so the button is wired to OnClick (by method name) even when Set is the
	/// first call the cell receives.
	/// </summary>
	private void Init()
	{
		m_global	= GlobalMgr.instance;
		m_downloader 				= m_global.GetDownloader();
		m_btn.scriptWithMethodToInvoke	= this;
		m_btn.methodToInvoke		= "OnClick";
	}
	
	public void Set(ADInfo obj)
	{
		Init();
		
		m_obj			= obj;
		
		if(m_obj == null)
		{
			gameObject.SetActive(false);
			return;
		}
		else
		{
			gameObject.SetActive(true);
		}

		// No separator is inserted between "/banner" and the image file name; the same suffix is
		// rebuilt in showBanner.
		m_strBannerLocalPath 	= Tools.GetDefaultLocalPath() + "/banner" + m_obj.m_imageFileName;
		m_strBannerServerPath	= m_obj.m_imageServerPath + m_obj.m_imageFileName;

		if(!m_obj.CheckNeedPatch(m_strBannerLocalPath))
		{
			ShowBanner();
		}
		else
		{
			m_downloader.Download(m_strBannerServerPath, OnDownloadImage);
		}
	}

	public void OnClick()
	{
		Debug.Log(m_obj.m_linkURL);
		
		// A null or empty link plays no sound and opens nothing.
		if(m_obj.m_linkURL == null || m_obj.m_linkURL == string.Empty)
		{
			return;
		}
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Application.OpenURL(m_obj.m_linkURL);
	}
	
	public void OnDownloadImage(bool bSuccess, WWW www, int delSeq)
	{
		// On a failed download nothing is written, and the banner keeps whatever it showed before.
		if(bSuccess)
		{
			Tools.CheckDirectory(m_strBannerLocalPath);
			using (FileStream	writeAssetBundle	= Tools.SafeOpenFile(m_strBannerLocalPath))
			{
				writeAssetBundle.Write(www.bytes, 0, www.bytes.Length);
				
				writeAssetBundle.Flush();
				writeAssetBundle.Close();
			}
			
			ShowBanner();
		}
	}

	void ShowBanner()
	{
		StartCoroutine(showBanner());
	}
	
	IEnumerator showBanner()
	{
		string strFile = Tools.GetLocalPath("/banner" + m_obj.m_imageFileName);

		WWW www = new WWW(strFile);
		yield return www;

		Texture2D tex = www.texture;
		
		if(tex != null)
		{
			m_img.SetTexture(tex);
			Vector2 texSize = new Vector2(tex.width, tex.height);
			// The lower-left pixel is (0, height-1), and the full texture is used. For example, a
			// 300x100 texture gives a 3 x 1 world-unit sprite with ll (0, 99).
			Vector2 ll = new Vector2(0, texSize.y-1);
			m_img.Setup(tex.width * 0.01f, tex.height * 0.01f, ll, texSize);
		}
	}
}
