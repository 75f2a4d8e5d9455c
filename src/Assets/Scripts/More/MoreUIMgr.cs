using UnityEngine;

public class MoreUIMgr : UIPopup
{
	public virtual void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
	}
}
