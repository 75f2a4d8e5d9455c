/*
 * Swings left and right, carrying the marble parented to it until ReleaseMarble passes the release
 * on to the marble.
 */
using UnityEngine;

public class MarbleHolder : MonoBehaviour
{
	const float Y_POS = 0.0f;
	const float Z_POS = 0.0f;
	const float MOVE_WIDTH = 5.2f;
	
	public Marble m_marble;
	float m_startTime;
	float m_curTime;
	Vector3 m_pos = new Vector3();
	
	// Use this for initialization
	public void Init ()
	{
		m_marble.Init(transform);
		m_marble.Ready();
	}
	
	public void StartMove(float curTime)
	{
		m_startTime = curTime;
	}
	
	public void DoUpdate(float curTime)
	{
		float release_time = curTime - m_startTime;
		
		// x = 2.6 × sin(t), so the holder swings between -2.6 and 2.6 with a period of 2π, about
		// 6.28 s, starting from the center and moving right.
		float x = MOVE_WIDTH/2.0f * Mathf.Sin(release_time);
		
		m_pos.Set(x, Y_POS, Z_POS);
		transform.localPosition = m_pos;
	}
	
	public void ReleaseMarble()
	{
		m_marble.ReleaseMarble();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
