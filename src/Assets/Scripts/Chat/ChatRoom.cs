using System.Collections.Generic;
using System.Xml;

// a chat room with one partner; m_chatList is kept in message order
public class ChatRoom
{
	public int			m_roomNo;
	public UserInfo		m_otherUser	= new UserInfo();
	public List<Chat>	m_chatList	= new List<Chat>();
	public int			m_newCount;			// messages I have not read yet

	public ChatRoom() {}

	public int GetLastSeqNo()
	{
		return m_chatList.Count == 0 ? 0 : m_chatList[m_chatList.Count - 1].m_seqNo;
	}

	public void Set(XmlNodeList nodes, bool bFirst, bool bSetUserNo)
	{
		if (bFirst)
			m_chatList.Clear();

		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "room_seq_no":
					m_roomNo = Tools.GetIntVal(node);
					break;
				case "chatting_user_no":
					if (bSetUserNo)
						m_otherUser.m_no = Tools.GetInt64Val(node);
					break;
				case "chatting_user_name":
					m_otherUser.m_name = Tools.GetStringVal(node);
					break;
				case "chatting_user_photo":
					m_otherUser.m_photo = Tools.GetStringVal(node);
					break;
				case "new_message_count":
					m_newCount = Tools.GetIntVal(node);
					break;
				case "chatting_list_info":
					foreach (XmlNode child in node.ChildNodes)
					{
						if (child.Name != "chatting_info")
							continue;
						foreach (XmlNode row in child.ChildNodes)
						{
							if (row.Name == "CHATTING_INFO")
								AddChat(new Chat(row.ChildNodes));
						}
					}
					break;
			}
		}
	}

	// a message already held only updates its read count; others go in by seq no
	void AddChat(Chat chat)
	{
		int pos = m_chatList.Count;
		for (int i = 0; i < m_chatList.Count; i++)
		{
			if (m_chatList[i].m_seqNo == chat.m_seqNo)
			{
				m_chatList[i].m_readCount = chat.m_readCount;
				return;
			}
			if (m_chatList[i].m_seqNo > chat.m_seqNo)
			{
				pos = i;
				break;
			}
		}
		m_chatList.Insert(pos, chat);
	}
}

public class ChatRoomList
{
	public List<ChatRoom> m_list = new List<ChatRoom>();

	public ChatRoomList() {}

	public int GetCount() { return m_list.Count; }

	public void Clear()
	{
		m_list.Clear();
	}

	public ChatRoom GetAt(int seq)
	{
		if (seq < 0 || seq >= m_list.Count)
			return null;
		return m_list[seq];
	}

	public void Set(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			if (node.Name != "chatting_room_info")
				continue;
			foreach (XmlNode row in node.ChildNodes)
			{
				if (row.Name == "CHATTING_ROOM_INFO")
				{
					ChatRoom room = new ChatRoom();
					room.Set(row.ChildNodes, true, true);
					m_list.Add(room);
				}
			}
		}
	}
}
