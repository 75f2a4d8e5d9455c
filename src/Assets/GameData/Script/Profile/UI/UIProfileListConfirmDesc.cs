/// <summary>
/// Wires its button to OnClick at Start; a click plays a sound and opens the confirm description
/// popup 30 units in front.
/// </summary>
public class UIProfileListConfirmDesc :  UnityEngine.MonoBehaviour {
	public UIButton m_btnDesc;
	
	void Start () {
		m_btnDesc.scriptWithMethodToInvoke = this;
		m_btnDesc.methodToInvoke           = "OnClick";
	}
	
	public void OnClick(){
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupConfirmDesc( transform, -30f );
	}
}
