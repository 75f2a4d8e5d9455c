/*
 * Holds one layer per board depth and clears all of them together.
 */
using UnityEngine;

public class MahJongObjSet {
	public MahJongObjLayer[] 		m_layer = new MahJongObjLayer[MahJong.MAX_Z] { new MahJongObjLayer(), new MahJongObjLayer(), new MahJongObjLayer() };
	
	public void Clear()
	{
		for(int i=0;i<MahJong.MAX_Z;i++)
		{
			m_layer[i].Clear();
		}
	}
}
