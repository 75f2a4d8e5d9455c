/*
 * A peg whose width and bounciness follow one value. ObstacleMgr places it with Set; an obstacle
 * placed in a scene sets itself up in Start from the inspector value instead. m_bSet makes sure
 * that only one of these paths applies.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour 
{
	public const float MIN_BOUNCY = 0.3f;
	public const float MAX_BOUNCY = 1.0f;
	Vector3 m_pos = new Vector3();
	public Rigidbody m_rigidBody;
	public float m_bouncy = 0.3f;
	public float m_addBouncy;
	bool m_bSet;
	
	// Use this for initialization
	void Start ()
	{
		// Set runs right after Instantiate and before Start, so Start returns early and keeps the
		// position and bounce from Set.
		if (m_bSet) return;
		
		SetBouncy(m_bouncy);
		
		m_pos = gameObject.transform.localPosition;
		m_pos.z = 0.0f;
		gameObject.transform.localPosition = m_pos;
		m_bSet = true;
	}
	
	public void Set(float x, float y, float bouncy, Transform tranParent)
	{
		m_bouncy = bouncy;

		gameObject.transform.parent = tranParent;
		m_pos.Set(x, y, 0.0f);
		gameObject.transform.localPosition = m_pos;
		
		SetBouncy(bouncy);
		m_bSet = true;
	}
	
	void SetBouncy(float bouncy)
	{
		// Width grows with bounce: 0.3 gives 0.06 in x and z, and 1.0 gives 0.13.
		gameObject.transform.localScale = new Vector3(0.1f*(MIN_BOUNCY+bouncy), 1.0f, 0.1f*(MIN_BOUNCY+bouncy));
		
		CapsuleCollider cap = gameObject.transform.GetComponent<CapsuleCollider>();
		cap.material.bounciness = bouncy;
		// Above 0.9, the Maximum combine mode makes the stronger material's bounce apply when the
		// marble hits.
		if (bouncy > 0.9f)
		{
			cap.material.bounceCombine = PhysicMaterialCombine.Maximum;
		}
	}
	
	public float GetBouncy()
	{
		CapsuleCollider cap = gameObject.transform.GetComponent<CapsuleCollider>();
		return cap.material.bounciness; 
	}
}
