/*
 * Forwards fade-in and fade-out to its FadeEffector, applied to this object's transform for the
 * given time.
 */
using UnityEngine;

public class UICommonBG : MonoBehaviour
{
	public FadeEffector m_effector;

	//---------------------------------------

	public void FadeIn( float aniTime )
	{
		m_effector.FadeIn( transform, aniTime );
	}
	
	public void FadeOut( float aniTime )
	{
		m_effector.FadeOut( transform, aniTime );
	}

	//---------------------------------------
}
