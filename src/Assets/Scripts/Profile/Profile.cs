using UnityEngine;
using System;
using System.Xml;

public class Profile
{
	public const int MAX_PHOTO_COUNT = 12;

	public enum CODE
	{
		NORMAL,
		DETAIL,
	}

	public enum PROFILE_BASIC
	{
		BLOOD_TYPE,
		RELIGION,
		JOB,
		ATTAINMENT,
		HEIGHT,
		FAVORITE,
		IDEAL,
		PROUD,
	}

	static readonly string[,] BASIC_TAG =
	{
		{ "user_blood", "" },
		{ "user_religion", "" },
		{ "user_job", "" },
		{ "user_school", "" },
		{ "user_height", "" },
		{ "user_favorite_1", "user_favorite_2" },
		{ "user_ideal_1", "user_ideal_2" },
		{ "user_proud_1", "user_proud_2" },
	};

	public long			m_no;
	public string		m_name			= string.Empty;
	public int			m_gender;						// gender code (1 = male, 2 = female)
	public int			m_age;
	public int			m_addr1			= -1;
	public int			m_addr2			= -1;
	public int[,]		m_basicCode		= new int[8, 2];
	public int			m_basicConfirmStatus = -1;
	public string		m_etc			= string.Empty;
	public int			m_etcConfirm	= -1;
	public GradeInfo	m_grade			= new GradeInfo();
	public string[]		m_profilephoto	= new string[MAX_PHOTO_COUNT];
	public int[]		m_profilephotoConfirmStatus = new int[MAX_PHOTO_COUNT];
	public int			m_representPhotoSeq = -1;

	public Profile()
	{
		ClearPhoto();
	}

	void ClearPhoto()
	{
		for (int i = 0; i < MAX_PHOTO_COUNT; i++)
		{
			m_profilephoto[i] = string.Empty;
			m_profilephotoConfirmStatus[i] = -1;
		}
		m_representPhotoSeq = -1;
	}

	public void SetProfile(XmlNodeList nodes)
	{
		ClearPhoto();
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "user_no":
					m_no = Tools.GetInt64Val(node);
					break;
				case "user_name":
					m_name = Tools.GetStringVal(node);
					break;
				case "user_gender":
					m_gender = Tools.GetIntVal(node);
					break;
				case "user_birthdate":
					string strBirth = Tools.GetStringVal(node);
					m_age = Tools.GetAge(new DateTime(int.Parse(strBirth.Substring(0, 4)), int.Parse(strBirth.Substring(4, 2)), int.Parse(strBirth.Substring(6, 2))));
					break;
				case "user_addr_1":
					m_addr1 = Tools.GetIntVal(node);
					break;
				case "user_addr_2":
					m_addr2 = Tools.GetIntVal(node);
					break;
				case "basic_confirm_status":
					m_basicConfirmStatus = Tools.GetIntVal(node);
					break;
				case "user_introduce":
					m_etc = Tools.GetStringVal(node);
					break;
				case "introduce_confirm_status":
					m_etcConfirm = Tools.GetIntVal(node);
					break;
				case "user_rating":
					m_grade.m_grade = Tools.GetFloatVal(node);
					break;
				case "rating_count":
					m_grade.m_participatedNum = Tools.GetIntVal(node);
					break;
				case "profile_photo_list_info":
					foreach (XmlNode child in node.ChildNodes)
					{
						if (child.Name == "profile_photo_info")
							SetPhoto(child.ChildNodes);
					}
					break;
				default:
					for (int i = 0; i < 8; i++)
					{
						for (int j = 0; j < 2; j++)
						{
							if (node.Name == BASIC_TAG[i, j])
								m_basicCode[i, j] = Tools.GetIntVal(node);
						}
					}
					break;
			}
		}
	}

	// rows fill the photo slots in order
	void SetPhoto(XmlNodeList nodes)
	{
		int seq = 0;
		foreach (XmlNode row in nodes)
		{
			if (row.Name != "PROFILE_PHOTO_INFO" || seq >= MAX_PHOTO_COUNT)
				continue;

			foreach (XmlNode node in row.ChildNodes)
			{
				switch (node.Name)
				{
					case "photo_file_name":
						m_profilephoto[seq] = Tools.GetStringVal(node);
						break;
					case "confirm_status":
						m_profilephotoConfirmStatus[seq] = Tools.GetIntVal(node);
						break;
					case "represent_tag":
						if (Tools.GetStringVal(node) == "Y")
							m_representPhotoSeq = seq;
						break;
				}
			}
			seq++;
		}
	}

	public string GetGenderString()
	{
		return GlobalMgr.instance.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_GENDER, m_gender);
	}

	// seq -1 = representative photo
	public string GetPhotoURL(PhotoInfo.PHOTO_TYPE type, int seq)
	{
		if (seq < 0)
			seq = m_representPhotoSeq;
		if (seq < 0)
			return string.Empty;

		return PhotoInfo.GetPhotoURL(m_profilephoto[seq], type);
	}
}
