/*
 * Full-view popup for one profile photo, with delete and represent actions for the owner. Show
 * sets up the managers and button wiring, copies two image URLs and downloads the first, and
 * OnTextureLoad either applies the texture or retries with the second URL. Both actions ask for
 * confirmation and send DoUpdatePhotoStatus with the stored photo key; on success they refresh the
 * parent UIProfile and close. The popup registers with GlobalMgr when shown and pops itself on
 * Close, which escape also triggers.
 */
using UnityEngine;
using System.Collections;

public class PopupPhoto : UIPopup
{
	public GameObject		m_goPopup;

	public SimpleSprite		m_photo;

	public UIButton			m_btnDel;
	public UIButton			m_btnRepresent;
	public UIButton			m_btnClose;

	GlobalMgr				m_global;
	DownLoader				m_downloader;
	ClientMgr				m_client;

	string					m_strPhoto;

	UIProfile				m_uiProfile;

	/// <summary>
	/// Counts failed downloads; Init resets it on every Show, and it serves as the index into
	/// m_strURL for the retry.
	/// </summary>
	int						m_tryCount;

	Vector2					m_texSize = new Vector2(0, 0);
	/// <summary>
	/// World size the photo sprite is stretched to, whatever the texture size.
	/// </summary>
	Vector2					m_imageSize = new Vector2(5.45f, 7);

	/// <summary>
	/// Primary and fallback URLs; Show needs strURL to hold at least two entries.
	/// </summary>
	string[]				m_strURL = new string[2];

	public void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_downloader = m_global.GetDownloader();
		
		m_btnDel.scriptWithMethodToInvoke = this;
		m_btnRepresent.scriptWithMethodToInvoke = this;
		
		m_btnDel.methodToInvoke = "OnDelClick";
		m_btnRepresent.methodToInvoke = "OnRepresentClick";

		m_tryCount = 0;
	}

	public void Show(UIProfile parent, Transform trans, float zPos, string[] strURL, bool bMine, bool bRepresent, string strKey)
	{
		Init();
		m_uiProfile = parent;

		m_goPopup.SetActive(true);
		// Y scale 0 before the appear animation, as in the other popups.
		m_goPopup.transform.localScale = new Vector3(1, 0, 1);

		for(int i = 0; i < 2; ++i)
		{
			m_strURL[i] = strURL[i];
		}
		m_downloader.Download(m_strURL[0], OnTextureLoad);


		// Offsets only z, by zPos from the given transform; x and y are fixed at 0.
		transform.position = new Vector3(0, 0, trans.position.z + zPos);

		m_goPopup.animation.Play("PopupAppearVertical");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		m_global.AddPopup(this);

		m_strPhoto = strKey;

		m_btnDel.gameObject.SetActive(bMine);
		// Delete shows for the owner's photos; represent also needs the photo not to be the
		// current represent one.
		m_btnRepresent.gameObject.SetActive(bMine & !bRepresent);
	}

	void OnTextureLoad(bool bSuccess, WWW www, int delSeq)
	{
		if (bSuccess)
		{
			if (null == www.error)
			{
				Texture2D tex = www.texture;
				if (null == tex)
					return;

				m_photo.SetTexture(tex);
				m_texSize.Set(tex.width, tex.height);
				// For a 256x512 texture, UV00 is (0, 511) and the size 256x512 is passed with it
				// onto the 5.45 by 7 sprite.
				Vector2 UV00 = new Vector2(0, m_texSize.y - 1);
				m_photo.Setup(m_imageSize.x, m_imageSize.y, UV00, m_texSize);
			}
		}

		else
		{
			++m_tryCount;
			if (m_tryCount < 2)
			{
				m_downloader.Download(m_strURL[m_tryCount], OnTextureLoad);
			}
		}

	}

	public void Close()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		// Pops from the GlobalMgr stack first, then animates out and destroys the object after 0.5
		// seconds.
		m_global.PopPopup();

		m_goPopup.animation.Play("PopupDisappearVertical");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		StartCoroutine(close());
	}

	public void OnDelClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(ErrorMsg.NORMAL_DELETE), OnDelReply, transform, -5);
	}

	public void OnDelReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		// Only a yes answer sends the request; this path sends status 2, while OnRepresentReply
		// sends 1.
		if (UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES == answer)
		{
			Tools.ShowPopupLoading(transform, -5);
			m_client.DoUpdatePhotoStatus(m_strPhoto, 2, OnResult);
		}
	}

	public void OnRepresentClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(ErrorMsg.PROFILE_REPRESENT_PHOTO), OnRepresentReply, transform, -5);
	}

	public void OnRepresentReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if (UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES == answer)
		{
			Tools.ShowPopupLoading(transform, -5);
			m_client.DoUpdatePhotoStatus(m_strPhoto, 1, OnResult);
		}
	}

	public void OnResult(bool bSuccess, string strError)
	{
		// On failure the popup stays open with an error message; on success the profile refreshes
		// before closing.
		Tools.ClosePopupLoading();
		if (bSuccess)
		{
			m_uiProfile.RefreshAll();
			Close();
		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -5);
		}
	}

	IEnumerator close()
	{
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
	}

	/// <summary>
	/// Escape goes through the same Close path as the buttons.
	/// </summary>
	public override void OnEscape()
	{
		Close();
	}
}
