using UnityEngine;

public class GameInfo{

	public int m_gameMode;

	public bool m_b_GamePlayAndEnd = false;
}
