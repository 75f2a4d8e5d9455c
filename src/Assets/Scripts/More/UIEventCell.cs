using UnityEngine;
using System.Collections;
using System.IO;

public class UIEventCell : MonoBehaviour
{
	private const string EVENT_LIST_SUB_FOLDER = "/event/list";

	public SimpleSprite m_bg;

	UIListItem m_item;
	UIScrollList m_list;
	UIEventMgr m_parent;
	EventInfo m_info;
	string m_strLocalPath;
	Vector2 m_bgSize = new Vector2();

	public void Set(EventInfo info, UIScrollList list, UIEventMgr parent)
	{
		m_info = info;
		m_list = list;
		m_parent = parent;

		m_item = GetComponent<UIListItem>();
		m_item.scriptWithMethodToInvoke = this;
		m_item.methodToInvoke = "OnClick";

		m_strLocalPath = Tools.GetDefaultLocalPath() + EVENT_LIST_SUB_FOLDER + m_info.m_listImageFileName;

		if (!m_info.CheckNeedPatchList(m_strLocalPath))
		{
			StartCoroutine(showImage());
		}
		else
		{
			GlobalMgr.instance.GetDownloader().Download(m_info.m_listImageURL + m_info.m_listImageFileName, OnDownloadImage);
		}
	}

	public void OnDownloadImage(bool bSuccess, WWW www, int delSeq)
	{
		if (!bSuccess)
		{
			DestroyImmediate(gameObject);
			return;
		}

		Tools.CheckDirectory(m_strLocalPath);
		FileStream stream = Tools.SafeOpenFile(m_strLocalPath);
		stream.Write(www.bytes, 0, www.bytes.Length);
		stream.Flush();
		stream.Close();

		StartCoroutine(showImage());
	}

	IEnumerator showImage()
	{
		WWW www = new WWW(Tools.GetLocalPath(EVENT_LIST_SUB_FOLDER + m_info.m_listImageFileName));
		yield return www;

		Texture2D tex = www.error == null ? www.texture : null;
		if (tex == null)
		{
			DestroyImmediate(gameObject);
			yield break;
		}

		m_bgSize.Set(tex.width, tex.height);
		m_item.SetSize(tex.width * 0.01f, tex.height * 0.01f);
		m_bg.SetTexture(tex);
		m_bg.Setup(tex.width * 0.01f, tex.height * 0.01f, new Vector2(0, tex.height - 1), m_bgSize);
		m_list.AddItem(m_item);
	}

	public void OnClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_parent.OnClick(m_info);
	}
}
