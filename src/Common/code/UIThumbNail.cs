/*
 * Shows a downloaded or given texture on a SimpleSprite. A URL Set only arms a flag, and the next
 * Update starts the download. If the first URL fails, it retries once with a second URL.
 */
using UnityEngine;

//--------------------------------------------------

public class UIThumbNail : MonoBehaviour
{
	public static readonly Vector2	IMG_SIZE	= new Vector2( 0.72f, 0.97f );

	public const int	MAX_TRY_COUNT	= 2;
	
	
	//-------------------------------
	private SimpleSprite	m_sprite;
	private bool			m_bNeedLoad;
    private DownLoader		m_downLoader;
    private int				m_tryCount;

    private Vector2			m_texSize = new Vector2();
    /// <summary>
    /// Index 0 holds the first URL and index 1 the fallback; m_tryCount picks which one LoadImage
    /// downloads.
    /// </summary>
    private string[]		m_strURL = new string[ MAX_TRY_COUNT ];

	private void Init()
	{
		m_sprite = GetComponent< SimpleSprite >();
		m_downLoader = GlobalMgr.instance.GetDownloader();
	}
	
	// 이미지 로드 시도
	public void Set( string strURL )
	{
		// Init runs on every Set because the sprite and downloader must exist before Update or
		// SetImage use them.
		Init();
		m_tryCount = 0;
		m_strURL[0] = strURL;
		m_strURL[1] = null;

		m_bNeedLoad = true;
	}
	
	// 이미지 로드 시도 (첫 URL 로드에 실패하면 대체 URL 사용)
	public void Set( string strURL, string strSecondaryURL )
	{
		Init();
		m_tryCount = 0;
		m_strURL[0] = strURL;
		m_strURL[1] = strSecondaryURL;
		
		m_bNeedLoad = true;
	}
	
	// 리소스 이미지 사용
	public void Set( Texture2D tex )
	{
		Init();
		SetImage( tex );
		m_bNeedLoad = false;
	}
	
	void Update()
	{
		if( m_bNeedLoad )
			LoadImage();
	}
	
	private void LoadImage()
	{
		// Cleared first so Update starts only one download per Set; a failed download reenters
		// here directly. Loading stops after two tries, or at a null fallback URL as left by the
		// one-URL Set.
		m_bNeedLoad = false;
		// 이미 두번 시도 했으면
		if( m_tryCount >= MAX_TRY_COUNT ) return;
		
		if( m_strURL[ m_tryCount ] == null ) return;
        m_downLoader.Download( m_strURL[m_tryCount], new DownLoader.delReturn( OnImageDownLoad ), null, 0 );
	}
	
	public void OnImageDownLoad( bool bSuccess, WWW www, int delSeq )
	{
		if( bSuccess )
		{
			Texture2D tex = www.texture;
			// A successful download with no texture leaves the sprite unchanged and does not try
			// the fallback URL.
			if( tex != null )
				SetImage( tex );
		}
		else
		{
			// 로드 실패했으면 재시도
			m_tryCount++;
			LoadImage();
		}
	}
	
	private void SetImage( Texture2D tex )
	{
		// null 일 때는 그냥 아무일도 하지 않음
		if( tex == null )
			return;
		
		m_sprite.SetTexture( tex );
		m_texSize.Set( tex.width, tex.height );
		
		// The pixel rectangle spans the whole texture, so any image size is fitted to the same
		// IMG_SIZE sprite.
		Vector2 pixelBottomLeft = new Vector2( 0f, m_texSize.y - 1f );
		m_sprite.Setup( IMG_SIZE.x, IMG_SIZE.y, pixelBottomLeft, m_texSize );
	}
	
	public void SetAnchor( SpriteRoot.ANCHOR_METHOD anchor )
	{
		m_sprite.anchor = anchor;
	}
}
