/*
 * Popup that wraps the photo editing view and uploads the cropped result. Set registers the popup,
 * works out the screen rectangle between the two anchors, wires the buttons to this script's
 * handlers by name and passes the texture to m_photo. Upload hides the background and controls,
 * reads that screen area from a rendered frame, scales it to the standard photo size and hands PNG
 * bytes to m_parent. Cancel, or a confirmed escape, returns to the profile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPhotoEditor : UIPopup {

	private const int MAX_BOX_COUNT = 4;

	public UIEditorPhoto	m_photo;					//UI이미지사진

	public UIButton			m_btnUpload;				//업로드버튼			
	public UIButton			m_btnCancel;				//취소버튼
	
	public UIButton			m_btnRotateLeft;			//좌회전버튼
	public UIButton			m_btnRotateRight;			//우회전버튼
	public UIButton			m_btnInit;					//초기화버튼

	public UIButton[]		m_btnBox = new UIButton[MAX_BOX_COUNT];		//버튼들
	public Transform[]		m_anchor = new Transform[2];				//앵커들

	public SimpleSprite		m_spriteBG;

	public GameObject		m_goUI;

	private Rect			m_picRect = new Rect();

	private Camera			m_mainCamera;

	private GlobalMgr		m_global = GlobalMgr.instance;

	public UploadPictureMgr m_parent;

	public void Set(Texture2D tex) 
	{
		m_global.AddPopup(this);
		m_spriteBG.Hide(false);
		m_goUI.SetActive(true);
		gameObject.SetActive(true);

		m_mainCamera = Camera.mainCamera;
		Vector3 anchor0						= m_mainCamera.WorldToScreenPoint(m_anchor[0].position);
		Vector3 anchor1						= m_mainCamera.WorldToScreenPoint(m_anchor[1].position);

		// The screen rect runs from anchor 0 to anchor 1, truncated to whole pixels; anchors at
		// (100, 200) and (500, 600) give a 400 by 400 area at (100, 200).
		m_picRect.Set((int)anchor0.x, (int)anchor0.y, (int)anchor1.x - (int)anchor0.x, (int)anchor1.y - (int)anchor0.y);

		m_btnUpload.scriptWithMethodToInvoke = this;
		m_btnCancel.scriptWithMethodToInvoke = this;

		m_btnRotateLeft.scriptWithMethodToInvoke = this;
		m_btnRotateRight.scriptWithMethodToInvoke = this;
		m_btnInit.scriptWithMethodToInvoke = this;

		// Buttons call their handlers by name, so renaming any of these methods breaks the binding
		// without a compile error.
		m_btnUpload.methodToInvoke = "OnUpload";
		m_btnCancel.methodToInvoke = "OnCancle";
		m_btnInit.methodToInvoke = "OnInit";
		m_btnRotateLeft.methodToInvoke = "OnRotateLeft";
		m_btnRotateRight.methodToInvoke = "OnRotateRight";

		for (int i = 0; i < MAX_BOX_COUNT; i++)
		{
			m_btnBox[i].scriptWithMethodToInvoke = this;
			// The box buttons get an empty handler, so they take taps without doing anything.
			m_btnBox[i].methodToInvoke = "OnDoNothing";
		}

		m_photo.SetPhoto(tex);
	}

	IEnumerator UploadPhoto()
	{
		m_spriteBG.Hide(true);
		m_goUI.SetActive(false);

		int width = (int)PhotoInfo.PHOTO_STANDARD_SIZE.x;
		int height = (int)PhotoInfo.PHOTO_STANDARD_SIZE.y;

		// Two end-of-frame waits let a frame render with the background and controls hidden and
		// the photo brought forward; ReadPixels reads the current screen buffer, so it has to come
		// after such a wait.
		m_photo.ShowFirst();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		Texture2D pic = new Texture2D((int)m_picRect.width, (int)m_picRect.height, TextureFormat.ARGB32, false);

		pic.ReadPixels(m_picRect, 0, 0, true);
		pic.Apply();
		
		// Scaled to the standard photo size, whatever size the frame has in pixels on this screen.
		Texture2D resizedTex = Tools.ScaleTexture(pic, width, height);

		yield return new WaitForEndOfFrame();

		m_photo.ShowOrigin();
		m_spriteBG.Hide(false);
		m_goUI.SetActive(true);

		yield return new WaitForEndOfFrame();

		byte[] pngData = resizedTex.EncodeToPNG();

		// The parent receives the PNG bytes; the scaled texture is destroyed afterwards.
		m_parent.DoUploadPic(pngData);

		pngData = null;

		Destroy(resizedTex);
	}

	public void OnUpload()
	{
		 m_global.PopPopup();
		
		StartCoroutine(UploadPhoto());
	}

	public void OnCancle()
	{
		m_global.PopPopup();
		//	uploadpicturemgr.return to profile
		m_parent.ReturnToProfile();
	}

	public void OnDoNothing()
	{
	}

	public void OnRotateLeft()
	{
		m_photo.OnRotateLeft();
	}

	public void OnRotateRight()
	{
		m_photo.OnRotateRight();
	}

	public void OnInit()
	{
		m_photo.Init();
	}

	public override void OnEscape()
	{
		// Escape asks for confirmation first; a yes answer goes through OnCancle.
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, "Apakah kamu ingin keluar ?", 
			OnQuitReply, transform, -10f);
	}

	public void OnQuitReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			OnCancle();
			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;

		}
	}
}
