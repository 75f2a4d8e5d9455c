/*
 * Lets a guest pick a gender before play. ShowPopup wires both buttons to methods by name, places
 * the popup in front of the parent and registers it. Either choice stores the gender and loads the
 * game scene.
 */
using UnityEngine;
using System.Collections;

public class PopupSelectGender : UIPopup {
	public UIButton		m_btnF;
	public UIButton		m_btnM;
	public GameObject	m_goPopup;
	
	private GlobalMgr m_global;

	public void ShowPopup(Transform transParent, float zPos) {
		m_global = GlobalMgr.instance;

		gameObject.SetActive(true);

		m_btnF.scriptWithMethodToInvoke = this;
		m_btnM.scriptWithMethodToInvoke = this;
		m_btnF.methodToInvoke = "OnSelectF";
		m_btnM.methodToInvoke = "OnSelectM";

		m_goPopup.transform.localScale = new Vector3(1.0f, 0.0f, 1f);
		m_goPopup.animation.Play("Appear4Way");
		transform.position = new Vector3(0.0f, 0.0f, transParent.position.z + zPos);
		m_goPopup.transform.localScale = new Vector3(0.0f, 0.0f, 1f);

		name = "PopupSelectGender";

		m_global.AddPopup(this);
	}

	void Start() {
		// Re-enables input that OnGuestLoginResult disabled. This relies on ShowPopup having set
		// m_global before Start runs.
		m_global.EnableInput( true );
	}

	public void OnSelectF() {
		m_global.m_guestTargetGender = Gender.GENDER_F;
		
		Tools.AdbrixSession(false);

		Application.LoadLevel("Game_block");
	}

	public void OnSelectM() {
		m_global.m_guestTargetGender = Gender.GENDER_M;

		//게임 플레이 부분 서버로 통계 전송.
		Tools.AdbrixSession(false);

		Application.LoadLevel("Game_block");
	}

	public void Close() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);

		m_global.PopPopup();

		StartCoroutine(coClose());
	}

	/// <summary>
	/// Waits out the 0.5-second disappear animation before destroying the popup.
	/// </summary>
	IEnumerator coClose() {
		m_goPopup.animation.Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);

		DestroyImmediate(gameObject);
	}
	
	public override void OnEscape() {
		Close();
	}

}
