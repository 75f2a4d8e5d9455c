/*
 * Keeps ClientMgr.delReturn callbacks keyed by an int sequence; Add stores one and Pop removes and
 * returns it, or returns null when none is stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelegateQueue {

	private Dictionary<int, ClientMgr.delReturn> m_data = new Dictionary<int, ClientMgr.delReturn>();

	// Use this for initialization
	public DelegateQueue () {

	}

	public void Init() {
		m_data.Clear();
	}

	/// <summary>
	/// Dictionary.Add throws if this sequence is already stored.
	/// </summary>
	public void Add(int seq, ClientMgr.delReturn del) {
		m_data.Add(seq, del);
	}

	public ClientMgr.delReturn Pop(int seq) {
		
		ClientMgr.delReturn ret = null;

		if (m_data.TryGetValue(seq, out ret)) {
			m_data.Remove(seq);
			return ret;
		}

		return null;
	}
}
