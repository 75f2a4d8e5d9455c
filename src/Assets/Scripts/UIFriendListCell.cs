/*
 * Drives one row of a friend-style list. Set binds a user, fills in the name, photo and an
 * age/address line, routes each button and the row itself to methods here by name, and shows the
 * buttons that fit the cell mode. Buttons report back through one delegate with an action code and
 * the user, so the owning list decides what each code means. Edit mode swaps which button is
 * visible, and every rebuild fades the button group in.
 */
using UnityEngine;
using System.Collections;

public class UIFriendListCell : MonoBehaviour {
	public enum TAB { BLACKLIST = 2 }
	
	/// <summary>
	/// Codes sent are -1 for chat, 0 for unblock or add friend, 1 for block or accept, 2 for refuse
	/// and 3 for cancel. Codes 0 and 1 are each shared, so the receiver must know the cell mode to
	/// tell them apart.
	/// </summary>
	public delegate void OnClick( int type, UserInfo user );	
	public OnClick	m_del;
	/// <summary>
	/// In hours, because CheckNew compares it against TotalHours since registration.
	/// </summary>
	public const int NEW_GAP_TIME = 24; // 1DAY	
	public const int MAX_GRADE_CIPHER = 3;
	public UIThumbNail m_photo;
	public SpriteText m_txtName;
	public SpriteText m_txtInfo;
	public SpriteText m_txtRegTime;
	public PackedSprite m_iconNew;
	public FadeEffector m_effectorButton;	
	
	public UIButton m_btnChat;
	public UIButton m_btnAccept;
	public UIButton m_btnRefuse;
	public UIButton m_btnCancel;
	public UIButton m_btnBlock;
	public UIButton m_btnUnblock;
	public UIButton m_btnAddFriend;
	
	UIListItem	m_listItem;
	GlobalMgr	m_global;
	private	Transform m_layerProfile;
	private const float	FADE_TIME = 0.15f;
	private	int	m_cellMode = 1;
	private	UserInfo m_user;
	private AddressDB m_addr;
	
	private	bool	m_bEditMode;
	public PackedSprite[] m_gradeNum = new PackedSprite[MAX_GRADE_CIPHER];
	public PackedSprite m_gradeBG;
	public PackedSprite m_gradeNumDot;
	
	public void Set( UserInfo user, int cellMode, OnClick del, Transform profileLayer )
	{
		m_global = GlobalMgr.instance;
		m_addr = m_global.m_address;
		m_user = user;
		m_del = del;
		m_layerProfile = profileLayer;
		m_photo.Set( m_user.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_SMALL), m_user.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_MIDDLE) );
		m_txtName.Text = m_user.m_name;
		m_txtInfo.Text =  "(" + m_global.m_codeTable.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1 )+ " " + m_user.GetAge().ToString() + " / " + m_addr.GetAddr1(user.m_addr1) + ")";
		m_cellMode = cellMode;
		
		// Buttons call back by method name string, so these names must match the public handlers
		// below exactly.
		m_btnChat.scriptWithMethodToInvoke = this;
		m_btnChat.methodToInvoke = "OnChat";
		
		m_btnAccept.scriptWithMethodToInvoke = this;
		m_btnAccept.methodToInvoke = "OnAccept";
		
		m_btnRefuse.scriptWithMethodToInvoke = this;
		m_btnRefuse.methodToInvoke = "OnRefuse";
		
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnCancel.methodToInvoke = "OnCancel";		
		
		m_btnUnblock.scriptWithMethodToInvoke = this;
		m_btnUnblock.methodToInvoke = "OnUnblock";				
		
		m_btnBlock.scriptWithMethodToInvoke = this;
		m_btnBlock.methodToInvoke = "OnBlock";	
		
		m_btnAddFriend.scriptWithMethodToInvoke = this;
		m_btnAddFriend.methodToInvoke = "OnAddFriend";				
				
		
		// The UIListItem on this object invokes OnProfile, which opens this user's profile popup.
		m_listItem = GetComponent<UIListItem>();
		m_listItem.scriptWithMethodToInvoke = this;
		m_listItem.methodToInvoke = "OnProfile";
		m_bEditMode = false;
		
		
		
		SetControlOffAll();
		
		
		SetControl();
			
		CheckNew();	
	
	}
	
	/// <summary>
	/// Shows the new icon only while the user registered at most 24 hours ago. For example, 30
	/// hours after m_regdate the icon is hidden.
	/// </summary>
	void CheckNew()
	{
		System.TimeSpan ts = System.DateTime.Now - m_user.m_regdate;
		m_iconNew.Hide( ts.TotalHours > NEW_GAP_TIME );		
	}
	
	public void OnEditMode( bool bEdit )
	{
		m_bEditMode = bEdit;
		SetControl();
	
	}
	
	/// <summary>
	/// Baseline state that every build starts from. All buttons, the registration time and the
	/// grade sprites are hidden. Chat is left enabled but hidden; the other buttons are disabled.
	/// </summary>
	void SetControlOffAll()
	{
		m_btnChat.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		m_btnAccept.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		m_btnRefuse.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		m_btnCancel.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		m_btnUnblock.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		m_btnBlock.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		m_btnAddFriend.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		m_txtRegTime.Text = string.Empty;
		m_btnChat.Hide(true);
		m_btnAccept.Hide(true);
		m_btnRefuse.Hide(true);
		m_btnCancel.Hide(true);
		m_btnUnblock.Hide(true);
		m_btnBlock.Hide(true);
		m_btnAddFriend.Hide(true);
		m_gradeBG.Hide(true);
		m_gradeNumDot.Hide(true);
		for( int i = 0; i < MAX_GRADE_CIPHER; i++ )
		{
			m_gradeNum[i].Hide(true);
		}
		
	}
	/// <summary>
	/// Mode 1 shows block in edit mode and chat otherwise. Modes 3 and 4 also show the registration
	/// time, with refuse or accept and cancel or add-friend respectively. Mode 2 shows unblock only
	/// in edit mode. Mode 5 ignores edit mode and shows add-friend plus the grade digits. Any other
	/// mode leaves everything hidden.
	/// </summary>
	void SetControl()
	{
		SetControlOffAll();

		switch( m_cellMode)
		{
			case 1:
				if( m_bEditMode )
				{	
					m_btnBlock.SetControlState( UIButton.CONTROL_STATE.NORMAL );	
					m_btnBlock.Hide(false);
				}else{
					m_btnChat.SetControlState( UIButton.CONTROL_STATE.NORMAL );	
					m_btnChat.Hide(false);
				}
				break;
			case 4:
				m_txtRegTime.Text = Tools.GetDateTimeFormat(m_user.m_regdate);
				if( m_bEditMode )
				{
					m_btnCancel.SetControlState( UIButton.CONTROL_STATE.NORMAL );
					m_btnCancel.Hide(false);
				}else{
					m_btnAddFriend.SetControlState( UIButton.CONTROL_STATE.NORMAL );
					m_btnAddFriend.Hide(false);
				}
				break;
			case 3:
				m_txtRegTime.Text = Tools.GetDateTimeFormat(m_user.m_regdate);
				if( m_bEditMode )
				{
					m_btnRefuse.SetControlState( UIButton.CONTROL_STATE.NORMAL );
					m_btnRefuse.Hide(false);
				}else{
					m_btnAccept.SetControlState( UIButton.CONTROL_STATE.NORMAL );
					m_btnAccept.Hide(false);
				}
				break;
			case 2:
				if( m_bEditMode )
				{
					m_btnUnblock.SetControlState( UIButton.CONTROL_STATE.NORMAL );
					m_btnUnblock.Hide(false);
				}
				break;
			case 5:
				m_btnAddFriend.SetControlState( UIButton.CONTROL_STATE.NORMAL );
				m_btnAddFriend.Hide(false);
				m_gradeBG.Hide(false);
				m_gradeNumDot.Hide(false);
				for( int i = 0; i < MAX_GRADE_CIPHER; i++ )
				{
					m_gradeNum[i].Hide(false);
				}
				SetGradeNum();
				break;	
		}
		
		// Fades the button group in over FADE_TIME after every rebuild, edit-mode toggles
		// included.
		m_effectorButton.FadeIn( m_effectorButton.transform, FADE_TIME );
	}
	
	/// <summary>
	/// The grade is scaled by 10 and truncated, so 4.56 becomes 45 and 12.3 becomes 123. Below 100
	/// the sprite at index 2 is hidden, leaving two of the three digit sprites.
	/// </summary>
	void SetGradeNum()
	{
		int grade = (int)(m_user.m_grade*10);
		Tools.DrawSpriteNum( grade, MAX_GRADE_CIPHER, m_gradeNum, true );
		if( grade < 100 )
		{
			m_gradeNum[2].Hide(true);
		}			
	}
	
	/// <summary>
	/// Delayed variant of SetControl: after waiting FADE_TIME it rebuilds the same way. It sets no
	/// registration time, has no mode 5 case, and in mode 4 shows cancel only in edit mode.
	/// </summary>
	IEnumerator setControlEffect()
	{
		yield return new WaitForSeconds( FADE_TIME );
		SetControlOffAll();
		
		switch( m_cellMode)
		{
			case 1:
				if( m_bEditMode )
				{	
					m_btnBlock.SetControlState( UIButton.CONTROL_STATE.NORMAL );	
					m_btnBlock.Hide(false);
				}else{
					m_btnChat.SetControlState( UIButton.CONTROL_STATE.NORMAL );	
					m_btnChat.Hide(false);
				}
				break;
			case 4:
				if( m_bEditMode )
				{
					m_btnCancel.SetControlState( UIButton.CONTROL_STATE.NORMAL );
					m_btnCancel.Hide(false);
				}
				break;
			case 3:
				if( m_bEditMode )
				{
					m_btnRefuse.SetControlState( UIButton.CONTROL_STATE.NORMAL );
					m_btnRefuse.Hide(false);
				}else{
					m_btnAccept.SetControlState( UIButton.CONTROL_STATE.NORMAL );
					m_btnAccept.Hide(false);
				}
				break;
			case 2:
				if( m_bEditMode )
				{
					m_btnUnblock.SetControlState( UIButton.CONTROL_STATE.NORMAL );
					m_btnUnblock.Hide(false);
				}
				break;
		}		
		

		m_effectorButton.FadeIn( m_effectorButton.transform, FADE_TIME );
	}
	

	/// <summary>
	/// Writes the row's user number to the global profile slot before opening the profile popup.
	/// </summary>
	public void OnProfile()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		m_global = GlobalMgr.instance;
		m_global.m_showProfile.m_no = m_user.m_no;
		Tools.ShowPopupProfile( transform, -10.0f );
	}
		
	/// <summary>
	/// m_del is called directly, so Set must have supplied it before any button can fire.
	/// </summary>
	public void OnChat()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		m_del( -1, m_user );
	}
	
	/// <summary>
	/// Sends 1, the same code as OnAccept.
	/// </summary>
	public void OnBlock()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		m_del( 1, m_user );
	}	
	
	/// <summary>
	/// Sends 0, the same code as OnAddFriend.
	/// </summary>
	public void OnUnblock()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		m_del( 0, m_user );
	}	
	
	public void OnAccept()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		m_del( 1, m_user );
	}	
	
	
	public void OnRefuse()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		m_del( 2, m_user );
	}	
	
	public void OnCancel()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		m_del( 3, m_user );
	}
	public void OnAddFriend()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		m_del( 0, m_user );
	}		

}
