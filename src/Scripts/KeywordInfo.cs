/*
 * Holds a confirmation status that starts at -1, plus four answer strings.
 */
using UnityEngine;

public class KeywordInfo {

	public const int MAX_QUESTION_COUNT = 6;
	public const int MAX_ANSWER_COUNT = 4;

	public int				m_confirmStatus = -1;
	public string[]			m_answer = new string[MAX_ANSWER_COUNT];

}
