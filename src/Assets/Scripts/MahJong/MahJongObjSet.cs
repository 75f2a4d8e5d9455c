using UnityEngine;

public class MahJongObjSet {
	public MahJongObjLayer[] 		m_layer = new MahJongObjLayer[3] { new MahJongObjLayer(), new MahJongObjLayer(), new MahJongObjLayer() };
	
	public void Clear()
	{
		for(int i=0;i<3;i++)
		{
			m_layer[i].Clear();
		}
	}
}
