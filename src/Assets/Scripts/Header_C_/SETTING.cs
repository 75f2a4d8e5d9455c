// values of Setting.m_messageAll / m_messageChat
public enum SETTING { MSG_NOT_USE = 0, MSG_USE = 1 }
