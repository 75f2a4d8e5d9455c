/// <summary>
/// Sizes a text row from its content. The text height, taken from the text's corners, is raised to
/// at least 0.5, and 0.2 is added. The top and bottom pieces go 0.09 beyond half that size, the
/// middle stretches to it, and the list item grows by a further 0.58. For text 0.3 high: 0.5, then
/// 0.7, so the pieces sit at ±0.44 and the item is 5.47 by 1.28.
/// </summary>
public class UIProfileListEtcInfo : UnityEngine.MonoBehaviour {
	private const float WIDTH      = 5.47f;
	private const float HEIGHT_GAP = 0.1f;
	private const float OUTLINE_GAP= 0.19f;

	private const float MIN_HEIGHT = 0.5f;

	public const int    MAX_CELL   = 3;
	
	public  SpriteText  m_txtContent;
	private UIListItem  m_item;
	public  SimpleSprite[] m_cell = new SimpleSprite[ MAX_CELL ]{ null, null, null };
	
	public void Set( string strText ) {
		Tools.SetText( m_txtContent, strText );

		UnityEngine.Vector3 topLeft     = m_txtContent.TopLeft;
		UnityEngine.Vector3 bottomRight = m_txtContent.BottomRight;
		float height = -(bottomRight.y - topLeft.y);
		if( height < MIN_HEIGHT )
			height = MIN_HEIGHT;

		m_item = GetComponent<UIListItem>();

		float size = height + 0.2f;
		// top 부분.
		m_cell[0].transform.localPosition = new UnityEngine.Vector3( 0,  size * 0.5f + HEIGHT_GAP - 0.01f, -0.01f );
		
		// middle 부분.
		m_cell[1].SetSize( WIDTH, size );
		
		// bottom 부분.
		m_cell[2].transform.localPosition = new UnityEngine.Vector3( 0, -(size * 0.5f + HEIGHT_GAP - 0.01f), -0.01f);

		//실제 item의 크기에 영향 미침.
		m_item.SetSize( WIDTH, size + 0.2f + 0.38f );
	}
}
