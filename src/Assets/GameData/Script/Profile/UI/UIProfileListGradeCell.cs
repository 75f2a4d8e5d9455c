/// <summary>
/// Shows a grade as a truncated bar image and as a number ten times the grade, cut to an integer,
/// drawn in three digit sprites. A grade of 4.25 shows 42, and the third digit is hidden below 100.
/// The user count text appears only on the owner's profile.
/// </summary>
public class UIProfileListGradeCell :  UnityEngine.MonoBehaviour {
	public PackedSprite   m_ImgGrade;
	
	private float		  m_realGrade;
	private int           m_showGrade;
	
	public SpriteText     m_txtCount;
	public PackedSprite[] m_num = new PackedSprite[3];
	
	public void Set( float grade, int userCount, bool bMine ) {
		m_realGrade  = grade;
		m_showGrade  = (int)(m_realGrade * 10 );

		if( bMine )
		{
			m_txtCount.Text = userCount.ToString() + " " + Tools.GetCodeDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 3 );
			m_txtCount.Hide( false );
		}
		else
			m_txtCount.Hide( true );

		
		SetGradeImage();
		SetGradeNum();
	}
	
	private void SetGradeImage(){
		m_ImgGrade.TruncateRight( m_realGrade * 0.1f );
	}
	
	private void SetGradeNum(){
		Tools.DrawSpriteNum( m_showGrade, 3, m_num, true );
		if( m_showGrade < 100 )
			m_num[2].Hide( true );
	}
}
