using UnityEngine;

public class UIQnaMgr : MonoBehaviour
{
	public static bool m_bShowInput = false;
}
