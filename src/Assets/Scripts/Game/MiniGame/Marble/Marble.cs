/*
 * A marble that waits on the holder until it is released. Init finds the manager on the main
 * camera and parents the marble to the holder. Ready puts it back on the holder with physics at
 * rest. ReleaseMarble detaches it and turns gravity on. Collisions are handled according to the
 * other object's tag. Hitting one of the four goal walls puts the marble back on the holder.
 * Obstacles with extra bounce push it away.
 */
using UnityEngine;

public class Marble : MonoBehaviour
{
	readonly Vector3 POS_START = new Vector3(0.0f, -0.15f, 0.0f);
	public MarbleHolder m_holder;
	public Rigidbody m_rigidBody;
	Transform m_transHolder;
	MarbleGameMgr m_gameMgr;
	public GameObject[] m_goGoal = new GameObject[4]; // Goal 벽체 수령
	
	public void Init(Transform transHolder)
	{
		m_gameMgr = Camera.main.GetComponent<MarbleGameMgr>();
		m_transHolder = transHolder;
		transform.parent = m_transHolder;
	}
	
	public void Ready()
	{
		transform.parent = m_transHolder;
		// Gravity off and both velocities cleared, so the waiting marble does not fall or keep its
		// earlier motion.
		m_rigidBody.useGravity = false;
		m_rigidBody.velocity = Vector3.zero;
		m_rigidBody.angularVelocity = Vector3.zero;
		transform.localRotation = Quaternion.EulerAngles(0.0f, 0.0f, 0.0f);
		transform.localPosition = POS_START;
	}
	
	public void ReleaseMarble()
	{
		transform.parent = null;
		m_rigidBody.useGravity = true;
	}
	
	private void OnCollisionEnter(Collision coll)
	{
		switch(coll.gameObject.tag)
		{
		case "Box":
			DoCollideBox(coll);
			break;
			
		case "Goal":
			DoCollideGoal(coll);
			break;
			
		case "Obstacle":
			DoCollideObstacle(coll);
			break;
		}
	}
	
	void DoCollideBox(Collision coll)
	{
		
	}
	
	void DoCollideGoal(Collision coll)
	{
		// Compares references with the four assigned goal walls. A Goal-tagged object that is not
		// in the array does nothing.
		for(int i=0; i<4; i++)
			if( m_goGoal[i] == coll.gameObject )
			{
				Ready ();
			}
		
	}
	
	void DoCollideObstacle(Collision coll)
	{
		// Any object tagged Obstacle must carry an Obstacle component for the next line to work.
		Obstacle obs =  coll.transform.GetComponent<Obstacle>();
		
		// Only obstacles with m_addBouncy above 1 push the marble. The force points from the
		// obstacle's center to the marble, with a size equal to m_addBouncy; for example, 5 gives
		// a force of 5 along that line.
		if(obs.m_addBouncy > 1.0f)
		{
			GameObject obj = coll.gameObject;
			Vector3 dir = Vector3.Normalize(transform.position - obj.transform.position);
			m_rigidBody.AddForce(dir * obs.m_addBouncy);
		}
		
	}
}
