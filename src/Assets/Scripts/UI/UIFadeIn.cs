using UnityEngine;

/// <summary>
/// Fade In
/// </summary>
public class UIFadeIn : MonoBehaviour 
{
	private PackedSprite m_sprite;					/// 스프라이트
	
	private float m_startTime;
	private float m_aniTime;
	
	/// Show
	/// <param name="aniTime">
	/// A <see cref="System.Single"/>
	/// </param>
	public void Show(float aniTime)
	{
		
	}
}
