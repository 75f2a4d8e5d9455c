/*
 * Preloads block prefabs into a FIFO queue so the grid reuses objects instead of instantiating
 * them during play. Init parents the blocks under a holder, which in the one-argument form is an
 * inactive object placed far off, so pooled blocks stay hidden. Pop returns null once the queue is
 * empty, and Release reparents a block and queues it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockObjPool  {
	private Transform m_transParent;
	private int m_maxCount;
	private Queue<BlockObj> m_pool = new Queue<BlockObj>();
	private Vector3 m_posPool = new Vector3(0f, 1000f, -10000f);

	public void Init(int count)
	{
		GameObject tempParent = new GameObject();
		tempParent.name = "Block Pool";
		tempParent.SetActive(false);
		tempParent.transform.position = m_posPool;
		m_transParent = tempParent.transform;
		
		GameObject pref = Resources.Load("Game/pref/prefBlock") as GameObject;

		m_maxCount = count;
		for(int i = 0 ; i < m_maxCount ; i++)
		{
			GameObject go = Object.Instantiate(pref) as GameObject;
			BlockObj block = go.GetComponent<BlockObj>();
			Release(block);
		}
	}

	public void Init(int count, Transform tranParent)
	{
		m_transParent = tranParent;
		
		GameObject pref = Resources.Load("Game/pref/prefBlock") as GameObject;

		m_maxCount = count;
		for(int i = 0 ; i < m_maxCount ; i++)
		{
			GameObject go = Object.Instantiate(pref) as GameObject;
			go.transform.parent = tranParent;

			BlockObj block = go.GetComponent<BlockObj>();
			Release(block);
		}
	}

	public BlockObj Pop()
	{
		if(m_pool.Count <= 0)
			return null;
		return m_pool.Dequeue();
	}

	public void Release(BlockObj obj)
	{
		// Resets the block to the holder's origin so a reused block never keeps its old position.
		obj.transform.parent = m_transParent;
		obj.transform.localPosition = Vector3.zero;
		m_pool.Enqueue(obj);
	}

	public void Dispose()
	{
		m_pool.Clear();
		Tools.ClearMemory();
	}
}
