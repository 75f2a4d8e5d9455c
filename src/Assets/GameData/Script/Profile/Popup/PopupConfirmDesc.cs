/*
 * Shows a description popup that is flattened vertically, wires its close button to Close by name,
 * registers with the popup manager and plays a vertical appear animation. ShowPopup must run
 * before Close or OnEscape because it sets m_global. Closing pops the manager, plays the disappear
 * animation, and half a second later destroys the object and clears memory.
 */
using System.Collections;

public class PopupConfirmDesc : UIPopup {
	//////////////////////////////////////////
	// 전역
	GlobalMgr m_global;
	
	//////////////////////////////////////////
	// LinkObject 변수
	public UIButton m_btnClose;
	
	public void ShowPopup( UnityEngine.Transform transParent, float zDeltaPos ){
		// 1. 이름 변경.
		gameObject.name = "PopupConfirmDesc";
		m_global        = GlobalMgr.instance;
		
		// A Y scale of zero lets the vertical appear animation grow the popup from a flat line.
		transform.localScale = new  UnityEngine.Vector3(1f,0f,1f);
		
		//닫기 버튼.
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "Close";
		
		gameObject.SetActive(true);
		// 2. 팝업 매니저에 등록.
		m_global.AddPopup( this );
		animation.Play("PopupAppearVertical");
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		transform.position = new UnityEngine.Vector3( 0, 0, transParent.position.z + zDeltaPos );	
		
	}

	public void Close(){
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();
		StartCoroutine(close());
	}
	
	IEnumerator close()
	{
		animation.Play("PopupDisappearVertical");
		yield return new UnityEngine.WaitForSeconds( 0.5f );
		UnityEngine.Object.DestroyImmediate( gameObject, false);
        Tools.ClearMemory();
	}
	
	public override void OnEscape(){
		Close();
	}
}
