/// <summary>
/// Writes one title into two text fields and the value into a third.
/// </summary>
public class CellProfileBasic : UnityEngine.MonoBehaviour {
	public SpriteText m_txtTitle_0;
	public SpriteText m_txtTitle_1;
	public SpriteText m_txtValue;

	public void Set( string Title, string Value ){
		m_txtTitle_0.Text = Title;
		m_txtTitle_1.Text = Title;
		m_txtValue.Text = Value;
	}
}
