using UnityEngine;
using System.Collections;

public class PopupWithdraw : UIPopup
{
	public GameObject m_goPopup;
	public UIButton m_btnOK;
	public UIButton m_btnCancel;

	GlobalMgr m_global;

	public void ShowPopup(Transform transParent, float zPos)
	{
		m_global = GlobalMgr.instance;
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnWithdraw";
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnCancel.methodToInvoke = "OnCancel";

		transform.position = new Vector3(0f, 0f, transParent.position.z + zPos);
		m_global.AddPopup(this);
		m_goPopup.animation.Play("PopupAppearVertical");
	}

	public void OnWithdraw()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLoading(transform, -5f);
		m_global.GetClientMgr().DoWithdraw(OnWithdrawResult);
	}

	public void OnWithdrawResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (!bSuccess)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -5f);
			return;
		}

		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(ErrorMsg.WITHDRAW_OK), OnWithdrawDone, transform, -5f);
	}

	public void OnWithdrawDone(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		StartCoroutine(coLogout());
	}

	IEnumerator coLogout()
	{
		Tools.Logout();

		Tools.ShowPopupLoading(transform, -5f);
		yield return new WaitForSeconds(0.5f);
		m_global.ClearSceneHistory();
		m_global.GoScene("Logo");
	}

	public void OnCancel()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();
		UIAccountPwd.m_bShowInput = true;
		StartCoroutine(coClose());
	}

	IEnumerator coClose()
	{
		m_goPopup.animation.Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
	}

	public override void OnEscape()
	{
		OnCancel();
	}
}
