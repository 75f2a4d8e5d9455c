/*
 * Shows server-listed banners one at a time as a popup. ShowPopup validates the banner at
 * m_curSeq, skips those the user chose to hide, downloads the image when the local copy needs
 * patching, then loads the local file into the sprite and scroll list. Close advances m_curSeq,
 * records the hide checkbox, pops the popup and shows the next banner until the list is used up.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class PopupBanner : UIPopup {
	public static readonly Vector2 IMG_SIZE = new Vector2(6.1f, 7.9f);

	public SimpleSprite		m_bannerImg;
	public UIScrollList		m_list;
	public UIListItem		m_item;
	public UIStateToggleBtn	m_checkHide;

	GlobalMgr	m_global;
	DownLoader	m_downloader;

	BannerInfo	m_bannerInfo;
	string		m_strBannerLocalPath;
	string		m_strBannerServerPath;

	/// <summary>
	/// Index into the global banner list; only Close advances it.
	/// </summary>
	int			m_curSeq = 0;

	BannerHidden m_hiddenInfo;

	void Start() {
		gameObject.SetActive(false);
	}

	public void Init() {
		m_global		= GlobalMgr.instance;
		m_downloader	= m_global.GetDownloader();
	}

	public void ShowPopup() {
		if(null == m_hiddenInfo) {
			m_hiddenInfo = new BannerHidden();
		}

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		Init();

		// 배너정보 점검
		if(m_global.m_bannerInfo.GetCount() <= m_curSeq) {
			return;
		}
		m_bannerInfo = m_global.m_bannerInfo.GetAt(m_curSeq);
		if(null == m_bannerInfo) {
			return;
		}
		if(0 == m_bannerInfo.m_strFileName.Length) {
			return;
		}
		if(0 == m_bannerInfo.m_strPath.Length) {
			return;
		}
		// The local file path must resolve inside the default local folder; a file name that
		// climbs out of it, such as one containing "..", is rejected.
		if(!IsInsideFolder(Tools.GetDefaultLocalPath(), Tools.GetDefaultLocalPath() + m_bannerInfo.m_strFileName)) {
			return;
		}

		// 테이블에 가려졌다면 보여주기 안함
		if(!m_hiddenInfo.NeedShow(m_bannerInfo.m_key)) {
			Close();
			return;
		}
		

		m_checkHide.SetToggleState(0);

		// 우선 팝업부터 관리에 등록
		m_list.ClearList(false);
		m_global.AddPopup(this);

		m_strBannerLocalPath	= Tools.GetDefaultLocalPath() + m_bannerInfo.m_strFileName;
		m_strBannerServerPath	= m_bannerInfo.m_strPath + m_bannerInfo.m_strFileName;
		gameObject.SetActive(true);
		// 다운로드가 필요하면 다운로드
		if(m_bannerInfo.CheckNeedPatch(m_strBannerLocalPath)) {
			Tools.ShowPopupLoading(transform, -10.0f);

			m_downloader.Download(m_strBannerServerPath, OnDownloadImage);
		}
		// 보여주기
		else {
			ShowBanner();
		}

	}

	/// <summary>
	/// Writes the downloaded bytes to the local path and then shows the banner from that file. On
	/// failure the loading popup is closed and Close moves on to the next banner.
	/// </summary>
	public void OnDownloadImage(bool bSuccess, WWW www, int delSeq) {
		if(bSuccess) {
			Tools.CheckDirectory(m_strBannerLocalPath);

			using(FileStream file = Tools.SafeOpenFile(m_strBannerLocalPath)) {
				file.Write(www.bytes, 0, www.bytes.Length);
				file.Flush();
				file.Close();
			}

			ShowBanner();
		}
		// 실패했으면 닫아버리기
		else {
			Tools.ClosePopupLoading();
			Close();
		}
	}

	void ShowBanner() {
		StartCoroutine(showBanner());
	}

	/// <summary>
	/// Compares absolute paths. The trailing separator keeps a base like "/data/a" from matching
	/// "/data/ab/x". Any path error counts as outside.
	/// </summary>
	private static bool IsInsideFolder(string strBase, string strPath) {
		try {
			string strFullBase = Path.GetFullPath(string.IsNullOrEmpty(strBase) ? "." : strBase);
			if(!strFullBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !strFullBase.EndsWith(Path.AltDirectorySeparatorChar.ToString())) {
				strFullBase += Path.DirectorySeparatorChar;
			}
			string strFull = Path.GetFullPath(strPath);
			return strFull.StartsWith(strFullBase, StringComparison.Ordinal);
		}
		catch(Exception) {
			return false;
		}
	}

	IEnumerator showBanner() {
		WWW www = new WWW(Tools.GetLocalPath(m_bannerInfo.m_strFileName));
		yield return www;

		Texture2D tex = www.texture;
		
		// 스프라이트 세팅
		if (tex != null) {
			m_bannerImg.SetTexture(tex);
			Vector2 texSize = new Vector2(tex.width, tex.height);

			// The lower-left pixel (0, height − 1) plus the full pixel size maps the whole texture
			// onto the sprite.
			Vector2 ll = new Vector2(0, texSize.y - 1.0f);

			m_bannerImg.Setup(tex.width * 0.01f, tex.height * 0.01f, ll, texSize);

			// 가로픽셀 * 0.01(떱 유닛크기) = width 값.  700픽셀 * 0.01 = 7
			m_item.SetSize(tex.width * 0.01f, tex.height * 0.01f);

			m_list.AddItem(m_item);
		}

		Tools.ClosePopupLoading();
	}

	// 배너 클릭했을 때
	public void OnLinkClick() {
		// Only link type 0 acts; it opens m_linkURL when that is not empty.
		switch(m_bannerInfo.m_linkType) {
		case 0:
			if(string.Empty != m_bannerInfo.m_linkURL) {
				Application.OpenURL(m_bannerInfo.m_linkURL);
			}
			break;
		}
	}

	public void Close() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);

		// Advanced first; m_bannerInfo still refers to the closing banner when the hide choice is
		// recorded.
		++m_curSeq;
		// 내역 추가하고
		if(1 == m_checkHide.StateNum) {
			m_hiddenInfo.Add(m_bannerInfo.m_key);
		}

		// 팝업은 닫아버리기
		m_global.PopPopup();

		// 개수체크해서 보여줄 배너 없으면 닫아버림
		if(m_global.m_bannerInfo.GetCount() <= m_curSeq) {
			gameObject.SetActive(false);
			return;
		}

		// 아니라면 보여줌
		ShowPopup();
	}
	
	public override void OnEscape() {
		Close();
	}
}
