using UnityEngine;
using System;
using System.Xml;

public class UserInfo
{
	public long		m_no;
	public int		m_authCode;
	public string	m_ID			= string.Empty;
	public string	m_Pwd			= string.Empty;
	public string	m_PwdConfirm	= string.Empty;
	public string	m_name			= string.Empty;
	public string	m_phoneNo		= string.Empty;
	public string	m_photo			= string.Empty;
	public short	m_gender;							// 0 = male, 1 = female
	public string	m_birthdayY		= string.Empty;
	public string	m_birthdayM		= string.Empty;
	public string	m_birthdayD		= string.Empty;
	public int		m_age;
	public bool		m_bMinorAge;
	public int		m_addr1			= -1;
	public int		m_addr2			= -1;
	public float	m_grade;
	public DateTime	m_regdate		= DateTime.MinValue;

	public UserInfo() {}

	public void Init()
	{
		m_no = 0;
		m_ID = string.Empty;
		m_Pwd = string.Empty;
		m_PwdConfirm = string.Empty;
		m_name = string.Empty;
		m_phoneNo = string.Empty;
		m_gender = 0;
		m_birthdayY = string.Empty;
		m_birthdayM = string.Empty;
		m_birthdayD = string.Empty;
		m_addr1 = -1;
		m_addr2 = -1;
	}

	public bool SetUser(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "user_no":
					m_no = Tools.GetInt64Val(node);
					break;
				case "auth_code":
					m_authCode = Tools.GetIntVal(node);
					break;
				case "user_id":
					m_ID = Tools.GetStringVal(node);
					break;
				case "user_name":
					m_name = Tools.GetStringVal(node);
					break;
				case "user_hp":
					m_phoneNo = Tools.GetStringVal(node);
					break;
				case "user_photo":
					m_photo = Tools.GetStringVal(node);
					break;
				case "user_gender":
					m_gender = (short)(Tools.GetIntVal(node) - 1);
					break;
				case "user_birthdate":
					string strBirth = Tools.GetStringVal(node);
					m_birthdayY = strBirth.Substring(0, 4);
					m_birthdayM = strBirth.Substring(4, 2);
					m_birthdayD = strBirth.Substring(6, 2);
					m_age = Tools.GetAge(new DateTime(int.Parse(m_birthdayY), int.Parse(m_birthdayM), int.Parse(m_birthdayD)));
					m_bMinorAge = m_age < 19;
					break;
				case "user_addr_1":
					m_addr1 = Tools.GetIntVal(node);
					break;
				case "user_addr_2":
					m_addr2 = Tools.GetIntVal(node);
					break;
				case "rating_point":
					m_grade = Tools.GetFloatVal(node);
					break;
				case "reg_date":
					m_regdate = DateTime.Parse(Tools.GetStringVal(node));
					break;
			}
		}
		return m_no != 0;
	}

	public int GetAge()
	{
		return m_age;
	}

	// YYYYMMDD
	public string GetBirthdayCode()
	{
		return m_birthdayY + m_birthdayM + m_birthdayD;
	}

	// 1 = male, 2 = female
	public int GetGenderCode()
	{
		return m_gender + 1;
	}

	public string GetPhotoURL(PhotoInfo.PHOTO_TYPE type)
	{
		return PhotoInfo.GetPhotoURL(m_photo, type);
	}
}
