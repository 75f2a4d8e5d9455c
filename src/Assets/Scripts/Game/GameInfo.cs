/*
 * Holds the game mode as an int, with GAME_MODE constants, and a play-and-end flag.
 */
using UnityEngine;

public class GameInfo{
	public static class GAME_MODE { public const int GM_NULL = -1, GM_VIP = 2; }

	public int m_gameMode;

	public bool m_b_GamePlayAndEnd = false;
}
