/*
 * Shows the user's chat rooms as a scrollable list of cells and opens a chat or profile popup from
 * it. Start wires the chat-push toggle and calls UpdateList, which asks the client for the room
 * list and shows a loading popup. The reply arrives in OnGetChatRoomList, which builds the cells
 * through SetList; the loading popup is closed on both the success and failure paths. Picking a
 * room stores the other user in the shared chat room and starts the chat on the server. On success
 * it remembers the scroll position, so the next rebuild returns to the same place.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChatRoomList : UIPopup {
    public UIScrollList m_list;
    public ChatRoomList m_roomList;
    public PackedSprite m_txtNoData;  //대화없음
    public Transform m_layerProfile;

    public UIStateToggleBtn m_toggleChatPush;

    GameObject		m_pref;
    GlobalMgr		m_global;
    ClientMgr		m_client;
    Setting         m_setting;
    List<UIChatRoomCell>	m_cellList = new List<UIChatRoomCell>();
    bool			m_editMode;
    float			m_lastScrollPos = 0.0f;	//채팅방에 갔다가 되돌아올때 같은 위치에 돌려놓는다

    void Start() {
        m_global = GlobalMgr.instance;
        m_setting = Setting.instance;
        m_client = m_global.GetClientMgr();
        m_global.AddPopup(this);

        m_toggleChatPush.scriptWithMethodToInvoke = this;
        m_toggleChatPush.methodToInvoke = "OnToggleChatPush";

        UpdateList();
    }

    public void OnToggleChatPush()
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        m_setting.m_messageChat = m_toggleChatPush.StateNum;
        // Turning chat notifications on also turns the overall message setting on if it was off.
        // The result is saved locally and then sent to the server.
        if (m_setting.m_messageChat == 1 && m_setting.m_messageAll == 0)
        {
            m_setting.m_messageAll = 1;
        }
        m_setting.Save();

        m_client.DoUpdateMsgSetting(m_global.m_myInfo, m_global.m_myCharInfo, m_setting, null);
    }

    //백그라운드 갔다 오면
    public void UpdateList() {
        m_toggleChatPush.SetToggleState(m_setting.m_messageChat);
        m_client.DoGetChatRoomList(new ClientMgr.delReturn(OnGetChatRoomList));
        Tools.ShowPopupLoading(transform, -10f);
    }

    //채팅방 목록을 가져온 후
    public void OnGetChatRoomList(bool bSuccess, string strError) {
        if (bSuccess) {
            m_roomList = m_global.m_chatRoomList;

            //대화가 없을때는 대활르 시작해보세요를 보여준다
            if (m_roomList.GetCount() == 0) m_txtNoData.Hide(false);
            else m_txtNoData.Hide(true);

            SetList();
        }
        else {
            Tools.ClosePopupLoading();
            // Only a full-server error is shown to the user; other failures just close the loading
            // popup and leave the list as it was.
            if (strError == ErrorMsg.SERVER_FULL.ToString()) {
                m_txtNoData.Hide(true);
                Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -10f);
            }
        }
    }

    //리스트를 셋팅한다
    public void SetList() {
        if (m_pref == null) {
            m_pref = Resources.Load("Chat/pref/prefChatRoomCell") as GameObject;
        }
        m_list.ClearList(true);
        m_cellList.Clear();
        int count = m_roomList.GetCount();
        // A rebuild resets edit mode to off, so the next OnEditMode call turns it on for the new
        // cells.
        m_editMode = false;
        for (int ii = 0; ii < count; ii++) {
            UIListItem item = (UIListItem)m_list.CreateItem(m_pref);
            UIChatRoomCell cell = item.GetComponent<UIChatRoomCell>();
            cell.Set(this, m_roomList.GetAt(ii));
            m_cellList.Add(cell);
        }

        m_list.ScrollListTo(m_lastScrollPos);
        Tools.ClosePopupLoading();
    }


    public void OnClick(long otherUserNo) {
        Tools.ShowPopupLoading(transform, -10f);
        // The other user is written into the shared chat room before the request, because
        // OnStartChatResult opens the chat with that same room object.
        m_global.m_chatRoom.m_otherUser.m_no = otherUserNo;
        //채팅방 시작
        m_client.DoStartChat(otherUserNo, new ClientMgr.delReturn(OnStartChatResult));
    }


    public void OnStartChatResult(bool bSuccess, string strError) {
        Tools.ClosePopupLoading();
        if (!bSuccess) {
            return;
        }

        //채팅하는 화면으로 넘어간다
        m_lastScrollPos = m_list.ScrollPosition;
        Tools.ShowPopupChat(m_global.m_chatRoom, this, transform, -10f);
    }

    public override void OnEscape() {
        OnBack();
    }

    public void OnBack() {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        m_global.GoPrevScene();
    }

    public void OnEditMode() {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        m_editMode = !m_editMode;
        for (int ii = 0; ii < m_cellList.Count; ii++) {
            m_cellList[ii].OnEditMode(m_editMode);
        }
    }

    public void OnProfile(UserInfo user) {
        m_global = GlobalMgr.instance;

        m_global.m_showProfile.m_no = user.m_no;
        Tools.ShowPopupProfile(transform, -10f);
    }
}
