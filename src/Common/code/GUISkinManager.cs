/*
 * Keeps one shared manager object, found by name or created from a prefab, whose three GUI skins
 * get text-field and text-area font sizes scaled to the screen width. GetMgr reruns Init on every
 * call, so the sizes follow the current Screen.width.
 */
using UnityEngine;

public class GUISkinManager : MonoBehaviour
{
	private const string	GO_NAME			= "GUI_SKIN_MANAGER";
	private const int		DEFAULT_FONT_SIZE = 24;
	
	//----------
	
	public GUISkin	m_skinInput;		// 일반 텍스트필드/텍스트박스
	public GUISkin	m_skinIntroInput;	// 인트로 화면 텍스트필드
	public GUISkin	m_skinInputChat;	// 채팅 텍스트박스
	
	private int		m_fontSize=16;
	private float	STANDARD_WIDTH = 640;

	//------------------------------

	// 매니져얻기 (없으면 만든다)
	public static GUISkinManager GetMgr()
	{
		// Lookup is by the GO_NAME object name, which is why a newly made instance is renamed;
		// without that, each call would instantiate another copy.
		GameObject goMgr = GameObject.Find( GO_NAME );
		
		if( goMgr == null )
		{
			GameObject go = (GameObject)Resources.Load( "Common/pref/UI/prefGUISkinManager" );
			goMgr = (GameObject)Instantiate( go );
			goMgr.name = GO_NAME;
		}
		
		GUISkinManager mgr = goMgr.GetComponent<GUISkinManager>();
		mgr.Init();
		return mgr;
	}
	
	void Init()
	{
		Vector2 rScreenSize = new Vector2( Screen.width, Screen.height );
		// Scale is relative to a 640-pixel-wide layout: a 1280-wide screen gives 2, so 24 becomes
		// 48; a 480-wide screen gives 0.75 and 18, with the cast truncating.
		float fScreenWidthRate = rScreenSize.x / STANDARD_WIDTH;
		m_fontSize = (int)(DEFAULT_FONT_SIZE * fScreenWidthRate);

		// 폰트사이즈 조정
		m_skinInput.textArea.fontSize		= m_fontSize;
		m_skinInput.textField.fontSize		= m_fontSize;
		
		m_skinIntroInput.textArea.fontSize	= m_fontSize;
		m_skinIntroInput.textField.fontSize	= m_fontSize;

		m_skinInputChat.textArea.fontSize	= m_fontSize;
		m_skinInputChat.textField.fontSize	= m_fontSize;
	}

	void Start()
	{
		transform.position = new Vector3( 0f, 0f, -1000f );
	}
	
	//--------------------------------------------------
}
