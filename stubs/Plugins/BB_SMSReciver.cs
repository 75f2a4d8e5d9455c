// Stand-in for the native SMS-receiver bridge BB_SMSReciver: no SMS arrives here, the certification number is typed.
using UnityEngine;

public class BB_SMSReciver : MonoBehaviour
{
	public delegate void delOnMessage(string message);
	delOnMessage m_del;

	public void StartService(delOnMessage del) { m_del = del; Debug.Log("SMS receiver: listening"); }
	public void EndService() { m_del = null; Debug.Log("SMS receiver: stopped"); }
}
