using UnityEngine;

public class UIShop : MonoBehaviour
{
	public PopupShop m_popupShop;
	
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetParent(PopupShop popup)
	{
		m_popupShop = popup;
	}

	public void SetShopMode(int mode)
	{
		m_popupShop.SetMode(mode);
	}

	public virtual void Show(bool bShow)
	{
	}
}
