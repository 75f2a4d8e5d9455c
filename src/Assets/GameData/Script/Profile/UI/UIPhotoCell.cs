/*
 * A profile photo cell. Set stores the large photo URLs and key, sets icon visibility and confirm
 * status, and asks the shared downloader for the thumbnail, whose callback maps the texture onto
 * the sprite. SetEmpty shows the no-image state, shows camera and register controls only for the
 * owner, and turns clicks off. Clicking a filled cell opens the photo popup with the stored
 * values. The upload path opens a selector prefab, and the album and camera handlers record the
 * mode on the global manager and load another scene.
 */
using System;

public class UIPhotoCell : UnityEngine.MonoBehaviour {
	private const int READ_BUFFER_SIZE = 20480;
	private PopupPhotoSelector m_selector;

	//////////////////////////////////////////
	// GameObject 변수
	public SimpleSprite m_spritePhoto;
	public PackedSprite m_NoImage;
	public PackedSprite m_represent;
	public UIButton     m_btnRegist;
	public PackedSprite m_iconCamera;
	public UIConfirmStatus m_status;
	
	//////////////////////////////////////////
	// 일반 변수
	private UIListItem  m_listItem;
	private DownLoader m_downLoader;
	
	private GlobalMgr  m_global;
	private ClientMgr  m_client;
		
	private UIProfile m_uiProfile;
	private bool m_bRepresent;
	private bool m_bMine;
	private bool m_bNeedMagnitude;
	
	private PopupWaitPhoto   m_popupWait;
	
	private string m_key = string.Empty;
	private static readonly UnityEngine.Vector2 IMG_SIZE = new UnityEngine.Vector2( 1.73f, 2.35f );
	
	private UnityEngine.Vector2 m_texSize = new UnityEngine.Vector2();
		
	private string[] m_strPhotoLarge = new string[2];
	
	//////////////////////////////////////////
	// Method
	private void Init(){
		m_downLoader = GlobalMgr.instance.GetDownloader();
		
		m_global     = GlobalMgr.instance;
		m_client     = m_global.GetClientMgr();
		
		m_listItem  = GetComponent<UIListItem>();
		m_listItem.scriptWithMethodToInvoke = this;
		m_listItem.methodToInvoke           = "OnClick";
	}
	
	public void OnClick(){
		// Only Set enables clicks, so empty cells ignore them.
		if( ! m_bNeedMagnitude )
			return;
		
		// 1. 사운드.
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		
		// 2. 팝업
		Tools.ShowPhotoPopup( m_uiProfile, transform, -15f, m_strPhotoLarge, m_bMine, m_bRepresent, m_key );
	}
	
	public void SetEmpty( UIProfile uiProfile, bool bMine ){ 
		Init();
		
		m_uiProfile = uiProfile;
		
		m_spritePhoto.Hide(true);
		m_spritePhoto.Hide( true );
		m_NoImage.Hide( false );
        m_iconCamera.Hide(!bMine);
        m_btnRegist.Hide(!bMine);
		m_represent.Hide( true );
		m_bNeedMagnitude = false;

		// 그냥 초기화.
		m_status.SetStatus( -1 );
	}
	
	public void Set( UIProfile uiProfile, string strPhoto,  string[] strPhotoLarge, string strKey, bool bMine, bool bRepresent, int confirmStatus ){
		Init();

		m_key = strKey;
		
		m_uiProfile = uiProfile;
		// Copies exactly two entries, so strPhotoLarge must hold at least two; the cell keeps its
		// own array, not the caller's.
		for( int i=0; i<2; ++i )
			m_strPhotoLarge[i] = strPhotoLarge[i];

		//////////////////
		// UI설정
		m_spritePhoto.Hide(true);
		m_NoImage.Hide( true );
        m_btnRegist.Hide(true);
		m_represent.Hide( !bRepresent );
		m_bMine   = bMine;
		m_bRepresent = bRepresent;
		
		m_status.SetStatus( confirmStatus );
		
		// The download finishes later; the sprite stays hidden until OnImageDownLoad gets a
		// texture, and a failed download leaves it hidden.
		m_downLoader.Download( strPhoto, OnImageDownLoad, null, 0 );
		
		m_bNeedMagnitude = true;
	}

	public void OnImageDownLoad( bool bSuccess, UnityEngine.WWW www, int delSeq ){
		if( bSuccess ){
			UnityEngine.Texture2D tex = www.texture;
			if( tex != null )
				SetImage( tex );
		}
	}
	
	private void SetImage( UnityEngine.Texture2D tex ){
		if( tex == null )
			return;
		
		m_spritePhoto.Hide( false );
		m_spritePhoto.SetTexture( tex );
		
		m_texSize.Set( tex.width, tex.height );
		// For a 256 by 512 texture this gives (0, 511), which is passed with the full 256 by 512
		// size to fit the image onto a 1.73 by 2.35 sprite.
		UnityEngine.Vector2 vec2NewUV = new UnityEngine.Vector2(0f, m_texSize.y - 1f);
		m_spritePhoto.Setup( IMG_SIZE.x, IMG_SIZE.y, vec2NewUV, m_texSize );
	}
	
	//////////////////////////////////////////
	// Upload Photo 관련.
	public string GetPictureName(){
		// The name is "Ting_", then a zero-padded four-digit year, two-digit month, day, hour,
		// minute and second, and three-digit milliseconds, then ".jpg".
		System.DateTime now = System.DateTime.Now;
		string strRet = "Ting_" + now.Year.ToString( "0000" ) + now.Month.ToString( "00" ) + now.Day.ToString( "00" )
						+ now.Hour.ToString( "00" ) + now.Minute.ToString( "00" ) + now.Second.ToString( "00" )
						+ now.Millisecond.ToString( "000" )+ ".jpg";
		return strRet;
	}
	
	public void OnSelectAtAlbum(){
		// A loading popup is shown and the cache is cleared before the scene change.
		Tools.ShowPopupLoading( transform, -10f );
		UnityEngine.Caching.CleanCache();
		SelectPhoto( GlobalMgr.UPLOAD_PIC_MODE.UPM_ALBUM );
	}
	
	public void OnSelectAtCamera(){
		Tools.ShowPopupLoading( transform, -10f );
		UnityEngine.Caching.CleanCache();
		SelectPhoto( GlobalMgr.UPLOAD_PIC_MODE.UPM_CAMERA );
	}
	
	private void SelectPhoto( GlobalMgr.UPLOAD_PIC_MODE mode ){ //mode = 앨범 / 카메라
		// The mode goes on the shared global manager, not on this cell, right before the
		// UploadPicture scene is loaded.
		m_global.m_photoUploadMode = mode;
		
		Tools.AdbrixSession(false);
		UnityEngine.Application.LoadLevel( "UploadPicture" );
	}
	
	public void OnUploadPhoto(){
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		UnityEngine.GameObject obj = UnityEngine.Resources.Load( "Profile/pref/prefPhotoSelector" ) as UnityEngine.GameObject;
		UnityEngine.GameObject objNew = UnityEngine.Object.Instantiate( obj ) as UnityEngine.GameObject;
		// The selector loaded from Resources is handed this cell.
		m_selector = objNew.GetComponent<PopupPhotoSelector>();
		m_selector.Show( this );
	}
}
