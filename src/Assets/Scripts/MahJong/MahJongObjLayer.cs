/*
 * One board layer, kept as a grid of tile references that Clear resets to null.
 */
using UnityEngine;

public class MahJongObjLayer {
	public MahJongObj[,]				m_obj = new MahJongObj[MahJongObj.MAX_X,MahJongObj.MAX_X];
	
	public void Clear()
	{
		for(int i = 0; i < MahJongObj.MAX_Y ; i ++){
			for(int j= 0; j < MahJongObj.MAX_X ; j++)
			{
				m_obj[j,i] = null;
				
			}
		}
	}
}
