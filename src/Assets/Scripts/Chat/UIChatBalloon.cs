using UnityEngine;

public class UIChatBalloon : MonoBehaviour
{
	private const float IMG_W = 0.2f;
	private const float IMG_H = 0.2f;
	private static readonly Vector2[ , ] LL =
	{
		{
			// reverse
			new Vector2( 2f, 25f),
			new Vector2( 134f, 25f),
			new Vector2( 32f, 25f),
			new Vector2( 184f, 27f),
			new Vector2( 108f, 27f),
			new Vector2( 214f, 27f),
			new Vector2( 54f, 29f),
			new Vector2( 160f, 29f),
			new Vector2( 84f, 29f),
		},
		{
			// normal
			new Vector2( 2f, 57f),
			new Vector2( 134f, 57f),
			new Vector2( 32f, 57f),
			new Vector2( 184f, 59f),
			new Vector2( 108f, 59f),
			new Vector2( 214f, 59f),
			new Vector2( 54f, 61f),
			new Vector2( 160f, 61f),
			new Vector2( 84f, 61f),
		},
	};
	private static readonly Vector2[ ] PD = // edge padding
	{
		new Vector2( 20f, 20f),
	};

	private readonly Color[ ] m_bgColor =
	{
		// reverse
		new Color( 255f / 255f, 252f / 255f, 74f / 255f, 1f ),
		// normal
		new Color( 255f / 255f, 255f / 255f, 255f / 255f, 1f ),
	};

	private const int UI_UP_LEFT = 0;
	private const int UI_UP_MID = 1;
	private const int UI_UP_RIGHT = 2;
	private const int UI_MID_LEFT = 3;
	private const int UI_MID_MID = 4;
	private const int UI_MID_RIGHT = 5;
	private const int UI_DOWN_LEFT = 6;
	private const int UI_DOWN_MID = 7;
	private const int UI_DOWN_RIGHT = 8;
	private const int MAX_UI = 9;

	public SimpleSprite[ ] m_balloon = new SimpleSprite[ MAX_UI ];
	public SpriteText[ ] m_time = new SpriteText[ 2 ]; // [0] = reverse, [1] = normal
	public SpriteText m_content;
	public SpriteText m_txtReadCount;

	private const float TEXT_GAP = 0.08f;

	private const float UNIT_WIDTH = 0.2f;
	private const float UNIT_HEIGHT = 0.2f;
	private const float MAX_CONTENT_WIDTH = 3.1f;

	private Chat m_chat;
	private GlobalMgr m_global;
	private Vector3 m_pos = new Vector3( );

	private int m_showReadCount;

	// Use this for initialization
	void Start( )
	{

	}

	void Init( )
	{
		m_content.maxWidth = MAX_CONTENT_WIDTH;
	}

	public void UpdateReadCount( Chat obj )
	{
		if( m_showReadCount == obj.m_readCount )
		{
			return;
		}

		int index = m_chat.m_state - 1;
		m_showReadCount = obj.m_readCount;

		if( obj.m_readCount == 0 )
		{
			m_txtReadCount.Text = string.Empty;
		}
		else
		{
			m_txtReadCount.Text = obj.m_readCount.ToString( );
		}
	}

	public void UpdateChat( Chat obj )
	{
		int index = m_chat.m_state - 1;

		if( obj.m_readCount == 0 )
		{
			m_txtReadCount.Text = string.Empty;
		}
		else
		{
			m_txtReadCount.Text = obj.m_readCount.ToString( );
		}
	}

	public void Set( Chat obj, out float balloonWidth, out float balloonHeight )
	{
		m_chat = obj;

		Init( );
		int index = m_chat.m_state - 1;
		
		m_time[ index ].Text = Tools.GetTimeString( m_chat.m_dateTime );
		m_time[ 1 - index ].Text = string.Empty;
		m_time[ 1 - index ].Hide( true );

		m_txtReadCount.Hide( !( index == 0 ) );

		if( index == 0 )
		{
			m_showReadCount = obj.m_readCount;

			if( obj.m_readCount == 0 )
			{
				m_txtReadCount.Text = string.Empty;
			}
			else
			{
				m_txtReadCount.Text = m_chat.m_readCount.ToString( );
			}
		}
		else
		{
			m_txtReadCount.Hide( true );
		}

		m_content.Text = m_chat.m_strChat;

		float lineCount = m_content.GetDisplayLineCount( );

		Vector3 tl = m_content.TopLeft;
		Vector3 br = m_content.BottomRight;

		float width = br.x - tl.x;

		float height = tl.y - br.y - TEXT_GAP * 2f;

		if( height < 0f )
		{
			height = 0f;
		}

		m_pos.Set( 0, 0, 0 );

		m_balloon[ UI_UP_LEFT ].transform.localPosition = m_pos;
		m_balloon[ UI_UP_LEFT ].Setup( IMG_W, IMG_H, LL[ index, UI_UP_LEFT ],  PD[ 0 ] );

		m_pos.Set( UNIT_WIDTH, 0, 0 );

		m_balloon[ UI_UP_MID ].transform.localPosition = m_pos;
		m_balloon[ UI_UP_MID ].Setup( width, IMG_H, LL[ index, UI_UP_MID ],  PD[ 0 ] );

		m_pos.Set( UNIT_WIDTH + width, 0, 0 );

		m_balloon[ UI_UP_RIGHT ].transform.localPosition = m_pos;
		m_balloon[ UI_UP_RIGHT ].Setup( IMG_W, IMG_H, LL[ index, UI_UP_RIGHT ],  PD[ 0 ] );

		m_pos.Set( 0, -UNIT_HEIGHT, 0 );

		m_balloon[ UI_MID_LEFT ].transform.localPosition = m_pos;
		m_balloon[ UI_MID_LEFT ].Setup( IMG_W, height, LL[ index, UI_MID_LEFT ],  PD[ 0 ] );

		m_pos.Set( UNIT_WIDTH, -UNIT_HEIGHT, 0 );

		m_balloon[ UI_MID_MID ].transform.localPosition = m_pos;
		m_balloon[ UI_MID_MID ].Setup( width, height, LL[ index, UI_MID_MID ],  PD[ 0 ] );

		m_pos.Set( UNIT_WIDTH + width, -UNIT_HEIGHT, 0 );

		m_balloon[ UI_MID_RIGHT ].transform.localPosition = m_pos;
		m_balloon[ UI_MID_RIGHT ].Setup( IMG_W, height, LL[ index, UI_MID_RIGHT ],  PD[ 0 ] );

		m_pos.Set(  0, -UNIT_HEIGHT - height, 0 );

		m_balloon[ UI_DOWN_LEFT ].transform.localPosition = m_pos;
		m_balloon[ UI_DOWN_LEFT ].Setup( IMG_W, IMG_H, LL[ index, UI_DOWN_LEFT ],  PD[ 0 ] );

		m_pos.Set( UNIT_WIDTH, -UNIT_HEIGHT - height, 0 );

		m_balloon[ UI_DOWN_MID ].transform.localPosition = m_pos;
		m_balloon[ UI_DOWN_MID ].Setup( width, IMG_H, LL[ index, UI_DOWN_MID ],  PD[ 0 ] );

		m_pos.Set( UNIT_WIDTH + width, -UNIT_HEIGHT - height, 0 );

		m_balloon[ UI_DOWN_RIGHT ].transform.localPosition = m_pos;
		m_balloon[ UI_DOWN_RIGHT ].Setup( IMG_W, IMG_H, LL[ index, UI_DOWN_RIGHT ],  PD[ 0 ] );

		balloonWidth = UNIT_WIDTH + UNIT_WIDTH + width;
		balloonHeight = height + ( UNIT_HEIGHT + UNIT_HEIGHT );
	}
}
