/*
 * Loading popup whose spinner snaps through 16 fixed angles instead of turning smoothly.
 */
using UnityEngine;

public class PopupLoading : UIPopup
{
	public const float ROTATION_RAD = -0.3926991f;
	
	public Transform	m_transLoading;
	
	//-----------------------------------

	public void Open()
	{	
	}
	
	public void Close()
	{
		DestroyImmediate( gameObject, false );
	}

	//-----------------------------------	
	
	void Start()
	{
		m_transLoading.localRotation = Quaternion.EulerAngles( 0f, 0f, ROTATION_RAD );
	}

	void Update()
	{
		// Gives 15 steps per second over 16 positions of ROTATION_RAD each; at Time.time 2.0, 30 %
		// 16 gives step 14.
		int seq = (int)(Time.time * 15f) % 16;
		m_transLoading.localRotation = Quaternion.EulerAngles( 0f, 0f, seq * ROTATION_RAD );
	}
	
	//-----------------------------------
}
