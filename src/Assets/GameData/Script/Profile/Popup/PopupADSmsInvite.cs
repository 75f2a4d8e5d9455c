/*
 * Shows an invitation ad popup that starts at zero scale, registers with the global popup manager
 * and plays its appear animation half a second after Start. ShowPopup must run before Close or
 * OnEscape, since it is the only place m_global is set. Closing pops the manager, plays the
 * disappear animation and destroys the object half a second later; the invite action closes first,
 * then opens the invitation status popup.
 */
using System.Collections;

public class PopupADSmsInvite : UIPopup
{
	//--------------------------------------------------------------------------------
	// 전역
	GlobalMgr m_global;

	//--------------------------------------------------------------------------------
	// 일반 변수 초기화
	private void Start(){
		StartCoroutine( coOpen() );
	}

	IEnumerator coOpen(){
		yield return new UnityEngine.WaitForSeconds (0.5f);	
		m_goPopup.animation.Play ("Appear4Way");
	}

	public void ShowPopup(UnityEngine.Transform transParent, float zPos){
		m_global = GlobalMgr.instance;
		transform.position = new UnityEngine.Vector3 (0, 0, transParent.position.z + zPos);
		m_goPopup.transform.localScale = new UnityEngine.Vector3( 0, 0, 1f);
		gameObject.name = "PopupADSmsInvite";
		m_global.AddPopup( this );
	}

	public UnityEngine.GameObject m_goPopup;

	public void ShowSmsInvitePopup(){
		Close ();
		Tools.ShowPopupSmsInvitationStatus( transform, 0, true );
	}

	public void Close(){
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();
		StartCoroutine (coClose ());
	}
	IEnumerator coClose(){
		m_goPopup.animation.Play("Disappear4Way");
		yield  return new UnityEngine.WaitForSeconds( 0.5f );
		UnityEngine.Object.DestroyImmediate( gameObject );
	}
	
	public override void OnEscape(){
		Close();
	}
}
