/*
 * Shows the photo and runs its reveal and fade animations. ShowImage downloads from the first of
 * two URLs and tries the second if that fails. ShowRandomImage loads one of five bundled sample
 * pictures for the gender. Either way, the texture is stored on the GameMgr and fitted to a 5.45
 * by 7 quad, then an opaque black fader covers it and the start sequence begins. The owner calls
 * DoUpdate each frame with its clock. DoUpdate returns true when the start sequence or a FadeIn
 * finishes. State start times come from m_gameMgr.CurrentTime, and that is what curTime is
 * measured against.
 */
using UnityEngine;

public class UIPhoto : MonoBehaviour
{
	private enum ANI_STATE
	{
		ANI_NONE = -1,
		ANI_START_0,
		ANI_START_1,
		ANI_START_2,
		ANI_FADE_IN_0,
	};
	
	private const float ANI_TIME_0 = 0.7f;
	private const float ANI_TIME_1 = 0.5f;
	private const float ANI_TIME_2 = 0.3f;
	private const float ANI_TIME_3 = 1.75f;
	
	private GameMgr m_gameMgr;
	private GlobalMgr m_global;
	private DownLoader m_downloader;
	
	/// <summary>
	/// Index into m_strURL of the URL being downloaded: 0 first, then 1 after one failure.
	/// </summary>
	private int m_tryCount;

	public SimpleSprite m_photo;
	public SimpleSprite m_fader;
	public FadeEffector m_heart;
	
	private Color m_color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	private Vector2 m_texSize = new Vector2(0.0f, 0.0f);
	/// <summary>
	/// World size the photo is set up with, whatever the size of the texture.
	/// </summary>
	private Vector2 m_imageSize = new Vector2(5.45f, 7.0f);

	/// <summary>
	/// Holds the main URL and the fallback; only the first two entries of the array passed to
	/// ShowImage are copied.
	/// </summary>
	private string[] m_strURL = new string[2];
	private ANI_STATE m_state = ANI_STATE.ANI_NONE;
	private float m_stateStartTime;

	private const int MAX_RANDOM_PHOTO_PER_GENDER = 5;

	private void SetState(ANI_STATE state, float curTime)
	{
		m_state = state;
		m_stateStartTime = curTime;
	}

	private void Start()
	{
		m_global = GlobalMgr.instance;
		m_downloader = m_global.GetDownloader();
	}

	public void ShowRandomImage(int gender, GameMgr mgr)
	{
		m_gameMgr = mgr;

		m_photo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		SetState(ANI_STATE.ANI_NONE, 0.0f);
		OnRandomTextureLoad(gender);
	}

	public void ShowImage(string[] strURL, GameMgr mgr)
	{
		m_gameMgr = mgr;
		m_tryCount = 0;

		// strURL must have at least two entries, or this loop throws.
		for (int i = 0; i < 2; ++i)
		{
			m_strURL[i] = strURL[i];
		}

		m_photo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_downloader.Download(m_strURL[m_tryCount], new DownLoader.delReturn(this.OnTextureLoad), null, 0);
		SetState(ANI_STATE.ANI_NONE, 0.0f);
	}
	
	public void FadeIn()
	{
		SetState(ANI_STATE.ANI_FADE_IN_0, m_gameMgr.CurrentTime);
	}
	
	public bool DoUpdate(float curTime)
	{
		switch(m_state)
		{
		case ANI_STATE.ANI_START_0:
			return AniState0(curTime);
		case ANI_STATE.ANI_START_1:
			return AniState1(curTime);
		case ANI_STATE.ANI_START_2:
			return AniState2(curTime);
		case ANI_STATE.ANI_FADE_IN_0:
			return AniFadeIn1(curTime);
		}

		return false;
	}

	private string GetRandomPhoto(int gender)
	{
		// The integer overload of Random.Range excludes the upper bound, so the index is 0 to 4.
		// For example, gender 1 could give "Game/SamplePhoto/1/3".
		int index = Random.Range(0, MAX_RANDOM_PHOTO_PER_GENDER);

		string ret = "Game/SamplePhoto/" + gender + "/" + index;
		return ret;
    }

	private void OnRandomTextureLoad(int gender)
	{
		m_gameMgr.m_texPhoto = Resources.Load(GetRandomPhoto(gender)) as Texture2D;
		m_photo.SetTexture(m_gameMgr.m_texPhoto);
		m_texSize.Set(m_gameMgr.m_texPhoto.width, m_gameMgr.m_texPhoto.height);

		Vector2 pos = new Vector2(0, m_texSize.y - 1);
		m_photo.Setup(m_imageSize.x, m_imageSize.y, pos, m_texSize);

		m_color.a = 1.0f;
		m_fader.SetColor(m_color);

		SetState(ANI_STATE.ANI_START_0, m_gameMgr.CurrentTime);
	}

	private void OnTextureLoad(bool bSuccess, WWW www, int delSeq)
	{
		if (bSuccess)
		{
			if (www.error == null)
			{
				m_gameMgr.m_texPhoto = www.texture;
				m_photo.SetTexture(m_gameMgr.m_texPhoto);
				m_texSize.Set(m_gameMgr.m_texPhoto.width, m_gameMgr.m_texPhoto.height);

				Vector2 pos = new Vector2(0, m_texSize.y - 1);
				m_photo.Setup(m_imageSize.x, m_imageSize.y, pos, m_texSize);

				m_color.a = 1.0f;
				m_fader.SetColor(m_color);
			}
			
			SetState(ANI_STATE.ANI_START_0, m_gameMgr.CurrentTime);
		}
		else
		{
			// After one failure the second URL is tried. After two failures the sequence starts
			// without a new texture.
			++m_tryCount;
			if (m_tryCount < 2)
			{
				m_downloader.Download(m_strURL[m_tryCount], new DownLoader.delReturn(this.OnTextureLoad), null, 0);
			}
			else
			{
				SetState(ANI_STATE.ANI_START_0, m_gameMgr.CurrentTime);
			}
		}

	}


	private bool AniState0(float curTime)
	{
		float diffTime = (curTime - m_stateStartTime) / ANI_TIME_0;
		if (diffTime > 1.0f)
		{
			// On completion, the fader is made fully clear and its scale is restored, ready for
			// the later dimming steps.
			m_color.a = 0.0f;
			m_fader.SetColor(m_color);
			m_fader.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			SetState(ANI_STATE.ANI_START_1, m_gameMgr.CurrentTime);
			return false;

		}
		// Squaring twice gives t to the fourth power, so the fader clears mostly near the end of
		// its 0.7 s. At half time t^4 is 0.0625, so the fader's Y scale and alpha are both 0.9375.
		diffTime *= diffTime;
		diffTime *= diffTime;
		m_fader.transform.localScale = new Vector3(1.0f, 1.0f-diffTime, 1.0f);

		m_color.a = 1.0f - diffTime;
		m_fader.SetColor(m_color);
		
		return false;
	}
	
	private bool AniState1(float curTime)
	{
		// A 0.5 s pause with the photo fully visible, before the dimming step.
		float diffTime = (curTime - m_stateStartTime) / ANI_TIME_1;
		if (diffTime > 1.0f)
		{
			SetState(ANI_STATE.ANI_START_2, m_gameMgr.CurrentTime);
			return false;
		}
		return false;
	}

	private bool AniState2(float curTime)
	{
		float diffTime = (curTime - m_stateStartTime) / ANI_TIME_2;
		if (diffTime > 1.0f)
		{
			SetState(ANI_STATE.ANI_NONE, 0.0f);
			return true;
		}
		// Over 0.3 s the black fader's alpha rises toward 0.75, which leaves the photo dimmed.
		// Alpha is not set again on completion, so it stays at the last value reached.
		diffTime *= 0.75f;
		m_color.a = diffTime;
		m_fader.SetColor(m_color);
		return false;
	}

	private bool AniFadeIn1(float curTime)
	{
		float diffTime = (curTime - m_stateStartTime) / ANI_TIME_3;
		if (diffTime > 1.0f)
		{
			m_color.a = 0.0f;
			m_fader.SetColor(m_color);
			SetState(ANI_STATE.ANI_NONE, 0.0f);
			return true;
		}
		// Over 1.75 s the alpha goes from 0.75 down to 0, for example 0.375 at half time. It is
		// set exactly to 0 on completion.
		diffTime = 0.75f - diffTime * 0.75f;
		m_color.a = diffTime;
		m_fader.SetColor(m_color);
		return false;
	}

	public void HideHeart()
	{
		// Fades the heart out over the same 0.7 s as the first reveal step.
		m_heart.FadeOut(m_heart.transform, ANI_TIME_0);
	}
}
