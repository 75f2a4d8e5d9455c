/*
 * Shows a small chooser that lets a photo cell take a picture from the album or the camera. Each
 * button plays a click and forwards the choice to the UIPhotoCell given to Show, then plays the
 * closing clip and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class PopupPhotoSelector : MonoBehaviour
{
	UIPhotoCell		m_parent;
	
	// 생성
	public void Show(UIPhotoCell parent) {
		m_parent = parent;
		
		gameObject.SetActive(true);
		transform.position = new Vector3(0f, 0f ,0f);
		// Starts flattened vertically so the PopupAppearVertical clip can open it out.
		transform.localScale = new Vector3(1f, 0f, 0f);
		animation.Play("PopupAppearVertical");
		name = "PopupPhotoSelector";
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
	}

	public void OnAlbum() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_parent.OnSelectAtAlbum();
		StartCoroutine( close() );		
	}

	public void OnCamera() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_parent.OnSelectAtCamera();
		StartCoroutine( close() );
	}

	public void OnCancel() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		StartCoroutine( close() );
	}

	// 닫을 때는 이펙트를 출력하고 닫는다
	IEnumerator close() {		
		animation.Play("PopupDisappearVertical");		
		yield return new WaitForSeconds(0.3f);		
		// ClearMemory runs after the destroy, once the 0.3 s closing clip has played.
		DestroyImmediate(gameObject, false);
		Tools.ClearMemory();
	}
}
