/*
 * Controls one subscription row. It shows the row's subscription count and enables the button only
 * when the event's remaining count reaches the row's needed count. Clicks are forwarded to the
 * parent EventDetailItem.
 */
using UnityEngine;

public class EventDetailSubscriptCell : MonoBehaviour {
	public const float ROW_GAP			= -1.1f;
	
	public UIButton		m_btnSubscript;
	public SpriteText	m_txtCount;
	
	private float					m_rowSeq;
	private EventSubscriptInfo		m_info;
	private EventInfo				m_eventInfo;
	
	private EventDetailItem			m_parent;
	
	
	public void Set(EventSubscriptInfo info, EventInfo eventInfo, EventDetailItem parent, int rowSeq)
	{
		m_btnSubscript.scriptWithMethodToInvoke	= this;
		m_btnSubscript.methodToInvoke			= "OnClick";
		
		m_info						= info;
		m_eventInfo					= eventInfo;
		m_rowSeq					= rowSeq;
		m_parent					= parent;
		
		m_txtCount.Text				= info.m_subscriptCount.ToString();
		
		// Rows stack downward 1.1 units apart from y = -3.67. For example, row 2 sits at -3.67 -
		// 2.2 = -5.87.
		transform.localPosition			= new Vector3(5.03f, -3.67f + ROW_GAP * m_rowSeq, -0.2f);
		// Equal counts enable the button. For example, remaining 3 and need 3 gives NORMAL;
		// remaining 2 gives DISABLED.
		if(m_eventInfo.m_detailHeader.m_remainCount >= info.m_needCount)
		{
			m_btnSubscript.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			m_btnSubscript.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	public void OnClick()
	{
		m_parent.OnSubscript(m_info);
	}
}
