using UnityEngine;

/// <summary>
/// 게임 내  UI
/// </summary>
public class UIGame : MonoBehaviour 
{
	public SpriteText m_txtRemainCount;
	
	private void Start()
	{
	
	}

	private void Update()
	{
	
	}
	
	/// update remain count
	/// <param name="count">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void UpdateRemainCount(int count)
	{
		// Goes through Tools.FormatNumber, like the coin and block counts.
		m_txtRemainCount.Text = Tools.FormatNumber(count);
	}
}
