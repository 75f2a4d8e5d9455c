/// <summary>
/// Sets up a profile section title row. It plays the background animation matching titleType and
/// always hides all three buttons and both grade icons first. Type 0 shows grade view with an icon
/// for the owner and grade give with a balloon for others. Types 2 and 3 show edit only for the
/// owner. Each shown button calls OnClick. OnClick does nothing until SetDel supplies a delegate.
/// Otherwise it plays a sound and passes 1 for the give case and 0 otherwise. m_delArg keeps its
/// last value when no case sets it.
/// </summary>
public class UIProfileTitleRow :  UnityEngine.MonoBehaviour {
	public UIProfile.delOnClick m_del;

	public PackedSprite m_bg;
	
	public UIButton     m_btnEdit;
	public UIButton     m_btnGradeView;
	public UIButton     m_btnGradeGive;
	
	public PackedSprite m_btnGradeIcon;
	public PackedSprite m_btnGradeBalloon;
	
	public UIConfirmStatus m_uiStatus;
	
	private int m_titleType;
	
	private int m_delArg = 0;
	

	public void Set( int titleType,
	 				 bool bMine,
					 int confirmStatus ){
		m_titleType = titleType;
		
		// bg는 무조건 초기화
		m_btnGradeIcon.Hide  ( true );
		m_btnGradeBalloon.Hide( true );
		// uistatus 설정.
		if( bMine ) {
			m_uiStatus.SetStatus( confirmStatus );
		}
		else {
			m_uiStatus.Hide();
		}
			
		m_btnEdit    .Hide( true );
		m_btnGradeView.Hide( true );
		m_btnGradeGive.Hide( true );
		
		m_bg.PlayAnim(m_titleType);
		
		switch( m_titleType )
		{
		case 0:
			if( bMine )
			{
				m_btnGradeView.Hide( false );
				m_btnGradeView.scriptWithMethodToInvoke = this;
				m_btnGradeView.methodToInvoke           = "OnClick";
				
				m_btnGradeIcon.Hide( false );
				m_delArg = 0;
			}
			else {
				m_btnGradeGive.Hide( false );
				m_btnGradeGive.scriptWithMethodToInvoke = this;
				m_btnGradeGive.methodToInvoke           = "OnClick";
				
				m_btnGradeBalloon.Hide( false );
				m_delArg = 1;
			}
			break;
		case 2:
			if(bMine)
			{
				m_btnEdit.Hide( false );
				m_btnEdit.scriptWithMethodToInvoke = this;
				m_btnEdit.methodToInvoke           = "OnClick";
				m_delArg = 0;
			}
			break;
		case 3:
			if(bMine)
			{
				m_btnEdit.Hide( false );
				m_btnEdit.scriptWithMethodToInvoke = this;
				m_btnEdit.methodToInvoke           = "OnClick";
				m_delArg = 0;
			}
			break;
		}	
		
	}
	
	public void SetDel( UIProfile.delOnClick del ){
		m_del = del;
	}
	
	public void OnClick() {
		if( m_del == null )
			return;
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_del( m_delArg );
	}
}
