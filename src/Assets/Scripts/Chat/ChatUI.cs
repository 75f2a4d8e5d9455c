using UnityEngine;
using System;
using System.Collections;

public class ChatUI : UIPopup {
	public GameObject m_goPopup;
	public UIScrollList m_list;
	public SpriteText m_txtName;
	public SimpleSprite m_textArea;

	public UIButton m_btnClose;
	public UIButton m_btnSend;
	public UIButton m_btnOut;
	public UIButton m_btnReport;
	public UIButton m_btnCandy;
	public UIStateToggleBtn m_toggleChatPush;

	GlobalMgr m_global;
	ClientMgr m_client;
	Setting m_setting;
	ChatRoom m_room;
	UIChatRoomList m_roomList;

	GameObject m_prefBalloon;
	GameObject m_prefTime;
	GameObject m_prefMore;

	GUISkin m_guiSkin;
	Rect m_rcInput = new Rect();
	string m_inputString = string.Empty;
	bool m_bShowInput = false;

	bool m_bMore;
	int m_drawCount;
	int m_countBeforePage;

	public void ShowChatUI(ChatRoom room, UIChatRoomList roomList, Transform transParent, float zDelta) {
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_setting = Setting.instance;
		m_room = room;
		m_roomList = roomList;
		m_guiSkin = GUISkinManager.GetMgr().m_skinInputChat;

		m_prefBalloon = Resources.Load("Chat/pref/prefChatBalloon") as GameObject;
		m_prefTime = Resources.Load("Chat/pref/prefChatListCellTime") as GameObject;
		m_prefMore = Resources.Load("Chat/pref/prefChatListMoreCell") as GameObject;

		Wire(m_btnClose, "OnClose");
		Wire(m_btnSend, "OnSend");
		Wire(m_btnOut, "OnOut");
		Wire(m_btnReport, "OnReport");
		Wire(m_btnCandy, "OnCandy");
		m_toggleChatPush.scriptWithMethodToInvoke = this;
		m_toggleChatPush.methodToInvoke = "OnToggleChatPush";
		m_toggleChatPush.SetToggleState(m_setting.m_messageChat);

		m_txtName.Text = m_room.m_otherUser.m_name;

		transform.position = new Vector3(0f, 0f, transParent.position.z + zDelta);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		m_global.AddPopup(this);

		m_bMore = m_room.m_chatList.Count > 0;
		RefreshList(1f);

		StartCoroutine(coOpen());
	}

	void Wire(UIButton btn, string method) {
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = method;
	}

	IEnumerator coOpen() {
		m_goPopup.animation.Play("Appear4Way");
		yield return new WaitForSeconds(0.5f);
		m_rcInput = Tools.GetSpriteGUIRect(m_textArea);
		m_bShowInput = true;
	}

	void OnGUI() {
		if (!m_bShowInput) return;

		GUI.skin = m_guiSkin;
		m_inputString = GUI.TextArea(m_rcInput, m_inputString, 200);
	}

	// 다른 곳(사탕 선물 등)에서 보낸 대화가 방에 들어오면 다시 그린다
	void Update() {
		if (m_room.m_chatList.Count != m_drawCount) {
			RefreshList(1f);
		}
	}

	void RefreshList(float scrollPos) {
		m_list.ClearList(true);
		m_drawCount = m_room.m_chatList.Count;

		if (m_bMore) {
			UIListItem more = (UIListItem)m_list.CreateItem(m_prefMore);
			more.GetComponent<UIChatListMoreCell>().Set(this);
		}

		DateTime lastDay = DateTime.MinValue;
		for (int i = 0; i < m_room.m_chatList.Count; i++) {
			Chat chat = m_room.m_chatList[i];
			if (chat.m_dateTime.Date != lastDay) {
				lastDay = chat.m_dateTime.Date;
				UIListItem timeItem = (UIListItem)m_list.CreateItem(m_prefTime);
				timeItem.GetComponent<UIChatListCellTime>().Set(chat.m_dateTime);
			}

			float width, height;
			UIListItem item = (UIListItem)m_list.CreateItem(m_prefBalloon);
			item.GetComponent<UIChatBalloon>().Set(chat, out width, out height);
			item.SetSize(width, height);
		}

		m_list.ScrollListTo(scrollPos);
	}

	// 더보기: 가장 오래된 대화 이전 페이지를 가져온다
	public void AddPage() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLoading(transform, -5f);
		m_countBeforePage = m_room.m_chatList.Count;
		m_client.DoGetChattingListInfo(m_room.m_roomNo, m_room.m_chatList[0].m_seqNo, OnPageResult);
	}

	public void OnPageResult(bool bSuccess, string strError) {
		Tools.ClosePopupLoading();
		if (!bSuccess) {
			ShowMessage(Tools.GetErrorMsg(strError));
			return;
		}
		m_bMore = m_room.m_chatList.Count > m_countBeforePage;
		RefreshList(0f);
	}

	public void OnSend() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		string strChat = m_inputString.Trim();
		if (strChat.Length == 0) {
			ShowMessage(Tools.GetErrorMsg(2900101));
			return;
		}

		m_client.DoSendChat(m_room.m_otherUser.m_no, strChat, m_global.m_myInfo.m_name, m_room.GetLastSeqNo(), 0, OnSendResult);
	}

	public void OnSendResult(bool bSuccess, string strError) {
		if (!bSuccess) {
			ShowMessage(Tools.GetErrorMsg(strError));
			return;
		}

		m_inputString = string.Empty;
		RefreshList(1f);
	}

	public void OnToggleChatPush() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_setting.m_messageChat = m_toggleChatPush.StateNum;
		if (m_setting.m_messageChat == 1 && m_setting.m_messageAll == 0) {
			m_setting.m_messageAll = 1;
		}
		m_setting.Save();

		m_client.DoUpdateMsgSetting(m_global.m_myInfo, m_global.m_myCharInfo, m_setting, null);
	}

	public void OnCandy() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_bShowInput = false;
		Tools.ShowPopupGiveCandy(m_room.m_otherUser, transform, -10f, OnCandyClose);
	}

	public void OnCandyClose() {
		m_bShowInput = true;
	}

	public void OnReport() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLoading(transform, -5f);
		m_client.DoReportChat(m_room.m_otherUser.m_no, OnReportResult);
	}

	public void OnReportResult(bool bSuccess, string strError) {
		Tools.ClosePopupLoading();
		ShowMessage(bSuccess ? "Sukses" : Tools.GetErrorMsg(strError));
	}

	// 방 나가기
	public void OnOut() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupLoading(transform, -5f);
		m_client.DoChatRoomOut(m_room.m_otherUser.m_no, OnOutResult);
	}

	public void OnOutResult(bool bSuccess, string strError) {
		Tools.ClosePopupLoading();
		if (!bSuccess) {
			ShowMessage(Tools.GetErrorMsg(strError));
			return;
		}
		OnClose();
	}

	void ShowMessage(string msg) {
		m_bShowInput = false;
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, OnMessageReply, transform, -5f);
	}

	public void OnMessageReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		m_bShowInput = true;
	}

	public void OnClose() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_bShowInput = false;
		m_global.PopPopup();
		StartCoroutine(coClose());
	}

	IEnumerator coClose() {
		m_goPopup.animation.Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);

		if (m_roomList != null) {
			m_roomList.UpdateList();
		}
		DestroyImmediate(gameObject);
	}

	public override void OnEscape() {
		OnClose();
	}
}
