/*
 * A tile whose button, wired at Start, calls OnClick; SetImage plays the sprite animation picked
 * by m_imageType and m_type.
 */
using UnityEngine;

public class MahJongObj : MahJong {
	public int 							m_imageType  ;
	public enum CLICK_STATUS
	{
		CS_CLICKABLE=0,
		CS_NOT_CLICKABLE=1,
		
	}
	public  MahJongObj.CLICK_STATUS 		m_clickableStatus  ;
	
	// Use this for initialization
	void Start () {
		InitCtrl();
	}
	
	public PackedSprite						m_sprite ;
	public UIButton							m_btn ;
	public void 							InitCtrl()
	{
		m_btn.scriptWithMethodToInvoke = this;
		// The button calls this method by name, so renaming OnClick breaks clicks.
		m_btn.methodToInvoke = "OnClick";
	}
	public void 							OnClick()
	{
		Debug.Log(m_type);
	}
	
	public void SetImage()
	{
		m_sprite.PlayAnim(m_imageType,this.m_type);
	}
}
