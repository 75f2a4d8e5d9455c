/*
 * Holds a question's code, title and content; the constructor and Init both reset them to code 1
 * and empty strings.
 */
using UnityEngine;

//QnA//
public class QnAInfo
{
	public const int MAX_TITLE_LEN = 20;
	public const int MAX_CONTENT_LEN = 310;

    public QnAInfo()
    {
		Init();
    }

	public int				m_code = 1;
	public string			m_strTitle = string.Empty;
	public string 			m_strContent = string.Empty;

    public void Init()
    {
		m_code = 1;
		m_strTitle = string.Empty;
		m_strContent = string.Empty;
    }
}
