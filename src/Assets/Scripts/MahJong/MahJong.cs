/*
 * Base tile component holding a type and the board size limits.
 */
using UnityEngine;

public class MahJong : MonoBehaviour {
	public int  							m_type;
	public const  int 						MAX_TYPE_COUNT = 37 ;
	public const  int 						MAX_X=10;
	public const  int 						MAX_Y=10;
	public const  int 						MAX_Z=3;
}
