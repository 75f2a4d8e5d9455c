/*
 * Reports whether the server is in maintenance. If so, it fills in the time range, activates the
 * panel from zero width and height, plays its appear animation and returns true.
 */
using UnityEngine;

public class PopupServerMaintenance : MonoBehaviour {
	public SpriteText	m_txtTime;
	
	private GlobalMgr	m_global;
	
	public GameObject	m_goPopup;
	
	public bool IsInMaintenance()
	{
		m_global		=  GlobalMgr.instance;
		
		if(m_global.m_serverMaintenanceInfo.m_isInMaintenance)
		{
			m_txtTime.Text	= "< " + Tools.GetFullDateTimeFormat(m_global.m_serverMaintenanceInfo.m_startTime) + "  ~\n                " + Tools.GetFullDateTimeFormat(m_global.m_serverMaintenanceInfo.m_endTime) + " >";
			// Starts the panel at zero x/y scale before the appear animation plays.
			m_goPopup.transform.localScale	= new Vector3(0, 0, 1);
			
			gameObject.SetActive(true);
			m_goPopup.animation.Play("PopupAppearVertical");
			return true;
		}
	
		return false;
	}
}
