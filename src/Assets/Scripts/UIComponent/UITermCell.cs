/*
 * Loads one term page texture and sizes a list item and its sprite to it at 0.01 units per pixel;
 * for example, 500 px wide gives 5 units.
 */
using UnityEngine;

public class UITermCell : MonoBehaviour
{
	public SimpleSprite m_txt;
	public void Set(UIListItem item, string strFile)
	{
		Texture2D tex = Resources.Load(strFile) as Texture2D;
		float width = tex.width * 0.01f;
		float height = tex.height * 0.01f;
		item.SetSize(width, height);
		m_txt.renderer.material.mainTexture = tex;
		
		Vector2 uvTL = new Vector2(0, tex.height-1);
		Vector2 img = new Vector2(tex.width, tex.height);
		m_txt.Setup(width, height, uvTL, img);
	}
}
