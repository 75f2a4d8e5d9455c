/*
 * Fills a scroll list with one photo cell for each profile photo that has a middle-size URL,
 * passing the larger URLs and the ownership, representative and confirmation flags to each cell.
 * When fewer than the maximum are shown, an empty cell is added: always for the viewer's own
 * profile, but for another user's only when there are no photos at all.
 */
using UnityEngine;

public class UIPhotoList : MonoBehaviour 
{
	public UIScrollList m_photoList;

	private Profile		m_profile;
	private GameObject	m_prefCell;

	private UIProfile m_uiProfile;

	GlobalMgr m_global;

	public void Set(Profile profile, UIProfile uiProfile)
	{
		m_global = GlobalMgr.instance;
		Tools.GetEtcEventListner();

		m_profile = profile;
		m_uiProfile = uiProfile;
		m_photoList.ClearList(true);

		m_prefCell = Resources.Load("Profile/pref/prefUIPhotoCell") as GameObject;

		UIListItem cell;
		UIPhotoCell photoCell;

		int photoCount = 0;
		string photoURL = string.Empty;
		string[] bigPhotoURL = new string[2];

		for (int i=0;i<Profile.MAX_PHOTO_COUNT;i++)
		{			
			photoURL = m_profile.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_MIDDLE, i);
			bigPhotoURL[0] = m_profile.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_HIGH_QUALITY, i);
			bigPhotoURL[1] = m_profile.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_BIG, i);
			
			// A slot with no middle-size URL is skipped entirely, so photoCount equals the number
			// of photos present.
			if (photoURL.Length == 0)
				continue;

			cell 	  = m_photoList.CreateItem(m_prefCell) as UIListItem;
			photoCell = cell.GetComponent<UIPhotoCell>();

			photoCell.Set(m_uiProfile, photoURL, bigPhotoURL, m_profile.m_profilephoto[i], profile.m_no == m_global.m_myInfo.m_no, i == m_profile.m_representPhotoSeq, m_profile.m_profilephotoConfirmStatus[i]);
			photoCount++;
		}

		if (photoCount == Profile.MAX_PHOTO_COUNT)
			return;

		if (GlobalMgr.instance.m_myInfo.m_no != profile.m_no)
		{
			if (photoCount == 0)
			{
				cell 	  = m_photoList.CreateItem(m_prefCell) as UIListItem;
				photoCell = cell.GetComponent<UIPhotoCell>();
				photoCell.SetEmpty(m_uiProfile, false);
			}
		}	
		else
		{
			cell 	  = m_photoList.CreateItem(m_prefCell) as UIListItem;
			photoCell = cell.GetComponent<UIPhotoCell>();
			photoCell.SetEmpty(m_uiProfile, true);
		}
	}
}
