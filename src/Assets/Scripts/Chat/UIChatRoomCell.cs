using UnityEngine;

public class UIChatRoomCell : MonoBehaviour {
	public UIThumbNail m_photo;
	public SpriteText m_txtName;
	public SpriteText m_txtLastChat;
	public SpriteText m_txtTime;
	public SpriteText m_txtNewCount;
	public PackedSprite m_iconNew;
	public UIButton m_btnProfile;
	public UIButton m_btnOut;

	UIChatRoomList m_parent;
	ChatRoom m_room;

	public void Set(UIChatRoomList parent, ChatRoom room) {
		m_parent = parent;
		m_room = room;
		UserInfo user = m_room.m_otherUser;

		m_photo.Set(user.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_SMALL), user.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_MIDDLE));
		m_txtName.Text = user.m_name;

		int count = m_room.m_chatList.Count;
		m_txtLastChat.Text = count > 0 ? m_room.m_chatList[count - 1].m_strChat : string.Empty;
		m_txtTime.Text = count > 0 ? Tools.GetDateTimeFormat(m_room.m_chatList[count - 1].m_dateTime) : string.Empty;

		m_txtNewCount.Text = m_room.m_newCount > 0 ? m_room.m_newCount.ToString() : string.Empty;
		m_iconNew.Hide(m_room.m_newCount == 0);

		UIListItem item = GetComponent<UIListItem>();
		item.scriptWithMethodToInvoke = this;
		item.methodToInvoke = "OnClick";

		m_btnProfile.scriptWithMethodToInvoke = this;
		m_btnProfile.methodToInvoke = "OnProfile";
		m_btnOut.scriptWithMethodToInvoke = this;
		m_btnOut.methodToInvoke = "OnOut";

		OnEditMode(false);
	}

	public void OnEditMode(bool bEdit) {
		m_btnOut.Hide(!bEdit);
		m_btnOut.SetControlState(bEdit ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
	}

	public void OnClick() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_parent.OnClick(m_room.m_otherUser.m_no);
	}

	public void OnProfile() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_parent.OnProfile(m_room.m_otherUser);
	}

	//방 나가기
	public void OnOut() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLoading(transform, -10f);
		GlobalMgr.instance.GetClientMgr().DoChatRoomOut(m_room.m_otherUser.m_no, OnOutResult);
	}

	public void OnOutResult(bool bSuccess, string strError) {
		Tools.ClosePopupLoading();
		if (bSuccess) {
			m_parent.UpdateList();
			return;
		}
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -10f);
	}
}
