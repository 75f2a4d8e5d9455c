// Stand-in for the native SMS-receiver bridge BB_SMSReciver: no SMS arrives here, the certification number is typed.
using UnityEngine;

public class BB_SMSReciver : MonoBehaviour
{
	public delegate void delOnMessage(string message);
	delOnMessage m_del;
	TouchScreenKeyboard m_keyboard;

	// the person reads the number from the SMS and types it; it is handed on as the receiver hands on a message
	public void StartService(delOnMessage del)
	{
		m_del = del;
		m_keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.NumberPad, false, false, false);
		Debug.Log("SMS receiver: listening");
	}
	public void EndService() { m_del = null; m_keyboard = null; Debug.Log("SMS receiver: stopped"); }

	void Update()
	{
		if (m_del == null || m_keyboard == null || !m_keyboard.done) return;
		string text = m_keyboard.text;
		m_keyboard = null;
		m_del(text);
	}
}
