/// <summary>
/// Shows a status icon: 0, 1 or 2 unhides it and plays the animation with that index, and any other
/// value hides it; SetStatus stores the value and applies it.
/// </summary>
public class UIConfirmStatus : UnityEngine.MonoBehaviour {
	public PackedSprite m_icon;

	private int m_status;

	public void Init(){
		switch( m_status ){
		case 0:
		case 1:
		case 2:
			m_icon.Hide( false );
			m_icon.PlayAnim( m_status );
			break;
		default:
			m_icon.Hide( true );
			break;
		}
	}

	public void Hide(){
		m_icon.Hide( true );
	}

	public void SetStatus( int status ){
		m_status = status;
		Init();
	}

	public void OnClick(){
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
	}
}
