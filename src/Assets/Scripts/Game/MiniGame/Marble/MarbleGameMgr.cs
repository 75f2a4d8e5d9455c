/*
 * Sets up the marble mini-game. It wires the release button to ReleaseMarble, builds the obstacle
 * grid under m_transObstacle, readies the holder and starts its swing. Update then moves the
 * holder each frame using Time.time.
 */
using UnityEngine;

public class MarbleGameMgr : MonoBehaviour
{
	public Transform m_transObstacle;
	public MarbleHolder m_holder;
	public UIButton m_btnRelease;
	public Marble m_marble;

	ObstacleMgr m_obstacleMgr = new ObstacleMgr();
	
	// Use this for initialization
	void Start ()
	{
		InitUI();
		
		m_obstacleMgr.Init(m_transObstacle);
		
		m_holder.Init();
		m_holder.StartMove(Time.time);
	}
	
	void InitUI()
	{
		m_btnRelease.scriptWithMethodToInvoke = this;
		// The button looks the method up by this name, so renaming ReleaseMarble breaks the
		// button.
		m_btnRelease.methodToInvoke = "ReleaseMarble";
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_holder.DoUpdate(Time.time);
	}
	
	public void ReleaseMarble()
	{
		m_holder.ReleaseMarble();
	}
	
	public Obstacle GetObstacle(string name)
	{
		return m_obstacleMgr.GetObstacle(name);
	}
}
