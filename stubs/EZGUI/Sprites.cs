// Stand-in for EZ GUI's (Above and Beyond Software) IUIObject, SpriteRoot, PackedSprite, SimpleSprite and SpriteText: state only, no drawing.
using System.Collections.Generic;
using UnityEngine;

public interface IUIObject { }

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TEXTURE_OFFSET }
	public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
	public float width, height;
	public Color color = new Color(1f, 1f, 1f, 1f);
	bool m_hidden;

	public void Hide(bool tf) { m_hidden = tf; }
	public bool IsHidden() { return m_hidden; }
	public void SetColor(Color c) { color = c; }
	public void SetSize(float w, float h) { width = w; height = h; }

	// Corners in local space, placed around the origin by the anchor.
	float Left { get { return anchor == ANCHOR_METHOD.TEXTURE_OFFSET ? -width * 0.5f : -width * 0.5f * ((int)anchor % 3); } }
	float Top { get { return anchor == ANCHOR_METHOD.TEXTURE_OFFSET ? height * 0.5f : height * 0.5f * ((int)anchor / 3); } }
	public Vector3 TopLeft { get { return new Vector3(Left, Top, 0f); } }
	public Vector3 BottomRight { get { return new Vector3(Left + width, Top - height, 0f); } }
}

public class PackedSprite : SpriteRoot
{
	public int defaultAnim;
	public int curAnim, curFrame;
	public bool animating;
	public float shownRight = 1f;	// part of the width left visible by TruncateRight

	public void PlayAnim(int anim) { PlayAnim(anim, 0); }
	public void PlayAnim(int anim, int frame) { curAnim = anim; curFrame = frame; animating = true; }
	public void StopAnim() { animating = false; }
	public void TruncateRight(float pct) { shownRight = pct; }
}

public class SimpleSprite : SpriteRoot
{
	public Vector2 lowerLeftPixel, pixelDimensions;

	public void Setup(float w, float h, Vector2 lowerLeft, Vector2 pixelDim) { SetSize(w, h); lowerLeftPixel = lowerLeft; pixelDimensions = pixelDim; }
	public void SetTexture(Texture2D tex) { renderer.material.mainTexture = tex; }
}

public class SpriteText : MonoBehaviour
{
	const float CHAR_SIZE = 0.15f;	// glyph width and line height in world units
	public float maxWidth;
	string m_text = "";
	bool m_hidden;

	public string Text { get { return m_text; } set { m_text = value ?? ""; } }
	public void Hide(bool tf) { m_hidden = tf; }
	public bool IsHidden() { return m_hidden; }

	// Lines as displayed: the text's own breaks, wrapped at maxWidth when set.
	List<string> Lines()
	{
		List<string> lines = new List<string>();
		int perLine = maxWidth > 0f ? System.Math.Max(1, (int)(maxWidth / CHAR_SIZE)) : int.MaxValue;
		foreach (string line in m_text.Split('\n'))
			for (int i = 0; ; i += perLine)
			{
				lines.Add(line.Substring(i, System.Math.Min(perLine, line.Length - i)));
				if (line.Length - i <= perLine) break;
			}
		return lines;
	}
	public int GetDisplayLineCount() { return Lines().Count; }
	public Vector3 TopLeft { get { return new Vector3(0f, 0f, 0f); } }
	public Vector3 BottomRight
	{
		get
		{
			List<string> lines = Lines();
			int longest = 0;
			foreach (string l in lines) longest = System.Math.Max(longest, l.Length);
			return new Vector3(longest * CHAR_SIZE, -lines.Count * CHAR_SIZE, 0f);
		}
	}
}
