/*
 * Shows a loading image with a gauge that fills over LOADING_TIME seconds, then hands control to
 * GameMgr by calling StartScene and destroys itself. Start picks one of two bundled images at
 * random. OnDownLoad can replace that image with a downloaded one, saving the bytes first and
 * restarting the gauge once the image is loaded.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LoadingMgr : MonoBehaviour 
{
	private const float LOADING_TIME = 1.25f + 2.5f;

	public SimpleSprite m_Img;
	public PackedSprite m_spriteGauge;

	public GameMgr m_gameMgr;

	private float m_startTime;

	private GlobalMgr m_global;
	private DownLoader m_downloader;
	private GameLoadingImage m_gameLoadingImage;
	private bool m_bShow = false;
	
	private int[] MAX_IMG_COUNT = new int[] { 0, 1 };
	
	
	// ======================================================


	private void Start() 
	{
		m_global = GlobalMgr.instance;
		m_downloader = m_global.GetDownloader();

		int seq = Random.Range(0, 2);

		string strImg = "Game/tex/loading/" + seq;
		
		Texture2D tex = (Texture2D) Resources.Load(strImg);
		m_Img.SetTexture(tex);
		m_Img.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));

		m_bShow = true;
		m_startTime = Time.time;
	}

	public void OnDownLoad(bool bSuccess, WWW www, int delSeq)
	{
		string strClient = m_gameLoadingImage.GetClientPath();

		// write file (a failed download keeps the cached one)
		if (bSuccess)
		{
			Tools.CheckDirectory(strClient);

			FileStream fs = Tools.SafeOpenFile(strClient);
			fs.Write (www.bytes, 0, www.bytes.Length);
			fs.Flush();
			fs.Close();
		}

		// coLoadImage always reads from the client URL; if that fails, it falls back to a bundled
		// image chosen by the player's gender.
		StartCoroutine(coLoadImage());
	}

	private IEnumerator coLoadImage()
	{
		WWW www = new WWW(m_gameLoadingImage.GetClientURL());
		yield return www;
		
		while (!www.isDone && www.error == null) 
		{
			yield return new WaitForSeconds(0.01f);
		}
		
		if (www.error == null) 
		{
			Texture2D tex = www.texture;
			m_Img.SetTexture(tex);
			m_Img.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
		}
		else
		{
			int imgSeq = Random.Range(0, MAX_IMG_COUNT[m_global.m_myInfo.m_gender]);

			string strImg = "Game/tex/loading/" + imgSeq;
			Texture2D tex = (Texture2D) Resources.Load(strImg);
			m_Img.SetTexture(tex);
			m_Img.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
		}
		
		m_bShow = true;
		m_startTime = Time.time;
	}

	private void Update() 
	{
		Progress();
	}
	
	private void Progress()
	{
		if(!m_bShow) return;
		
		
		float curTime = Time.time;
		// Example: 1.875 s after the start the gauge is half full; past 3.75 s it stays full, and
		// past 1.3 × 3.75 ≈ 4.9 s the scene starts.
		float gap = (curTime - m_startTime) / LOADING_TIME;
		
		if(gap > 1.0f)
		{
			m_spriteGauge.TruncateRight(1.0f);
			
			if(gap > 1.3f)
			{
				gameObject.SetActive(false);
				m_gameMgr.StartScene();
				DestroyImmediate(gameObject, false);
			}
			
			return;
		}
		
		m_spriteGauge.TruncateRight(gap);
	}
}
