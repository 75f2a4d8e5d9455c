using UnityEngine;
using System.Collections;

public class UploadPictureMgr : UIPopup {

	public UIPhotoEditor	m_editor;

	private GlobalMgr		m_global;
	private ClientMgr		m_client;

	void Start()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_global.AddPopup(this);

		string method = m_global.m_photoUploadMode == GlobalMgr.UPLOAD_PIC_MODE.UPM_CAMERA ? "TakePhoto" : "GetPhotoFromAlbum";
		string strPath = GlobalMgr.CallNativeFunc<string>(method);
		Tools.AdbrixSession(true);

		if (string.IsNullOrEmpty(strPath))
		{
			ReturnToProfile();
			return;
		}

		StartCoroutine(LoadPicture(strPath));
	}

	IEnumerator LoadPicture(string strPath)
	{
		WWW www = new WWW("file://" + strPath.Replace("\\", "/"));
		yield return www;

		Texture2D tex = www.error == null ? www.texture : null;
		if (tex == null)
		{
			ReturnToProfile();
			yield break;
		}

		m_editor.Set(tex);
	}

	public void DoUploadPic(byte[] pngData)
	{
		Tools.ShowPopupLoading(transform, -10f);
		m_client.DoUploadPhoto(m_global.m_myInfo.m_ID, pngData, OnUploadResult);
	}

	public void OnUploadResult(bool bSuccess, string strPhoto)
	{
		if (!bSuccess)
		{
			OnFail(strPhoto);
			return;
		}

		m_client.DoSendtoUploadPhotoInfo(strPhoto, OnSendInfoResult);
	}

	public void OnSendInfoResult(bool bSuccess, string strError)
	{
		if (!bSuccess)
		{
			OnFail(strError);
			return;
		}

		Tools.ClosePopupLoading();
		ReturnToProfile();
	}

	void OnFail(string strError)
	{
		Tools.ClosePopupLoading();
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), OnFailReply, transform, -10f);
	}

	public void OnFailReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		ReturnToProfile();
	}

	public void ReturnToProfile()
	{
		m_global.GetCameraMgr().GoScene("Profile");
	}

	public override void OnEscape()
	{
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, "Apakah kamu ingin keluar ?", OnQuitReply, transform, -10f);
	}

	public void OnQuitReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		if (answer == UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES)
		{
			ReturnToProfile();
		}
	}
}
