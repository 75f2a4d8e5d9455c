/*
 * Holds two singletons, each created on first access. ErrorMsg turns numeric or string result
 * codes into display text read from the Data/ERROR_MSG text resource. Config keeps client version
 * and tuning values that server XML fills in. The first use of ErrorMsg also creates
 * Setting.instance, because one code is rewritten according to the last selected mode stored
 * there. Config starts with built-in defaults, SetVersion and SetSetting overwrite them from node
 * lists, and CheckVersion then compares the compiled version against the received minimum and
 * latest versions.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Constant result codes, both negative and positive, are looked up as strings in the message
/// table, and a constant with no matching row falls back to the DEFAULT text.
/// </summary>
public class ErrorMsg {
    public const int ERROR_GOLD_NO_CONDITION = -9100000;
    public const int ERROR_PREMIUM_NO_AREA_CODE = -9100001;
    public const int ERROR_PREMIUM_NO_AGE_CODE = -9100002;
    public const int ERROR_PREMIUM_NO_VIP = -9100010;
    public const int CHANGE_PWD_SUCCESS = 1000001;
    public const int CHANGE_PHONE_SUCCESS = 1000002;
    public const int SEND_SMS_OK = 1000000;
    public const int ERROR_NO_CONDITION_VIP = -9030102;
    public const int ERROR_INPUT_LEN = -9999910;
    public const int CHECK_BUY = -8000000;
    public const int EVENT_SUBSCRIPT_SUCCESS = -2015900;
    public const int TUTORIAL_END = -9900000;
    public const int ERROR_EMAIL_TYPE = 2000010;
    public const int ERROR_PWD_TYPE = 2000011;
    public const int ERROR_CONFIRM_PWD_NOT_MATCH = 2000012;
    public const int PROFILE_EDIT_EMPTY = 2001001;
    public const int PHOTO_SIZE_ERROR = 2001011;
    public const int PROFILE_KEYWORD_EDIT_MIN_2 = 2001021;
    public const int PROFILE_REPRESENT_PHOTO = 2002000;
    public const int PROFILE_NOT_FULLY_AUTHRIZED = 2002001;
    public const int PROFILE_GIVE_GRADE_SUCCESS = 2002002;
    public const int PROFILE_OPTION_DUPLICATE = 2002003;

    public const int JOIN_ERR = 2000000;
    public const int JOIN_ERR_NAME = 2000001;
    public const int JOIN_ERR_GENDER = 2000002;
    public const int JOIN_ERR_BIRTHDAY = 2000003;
    public const int JOIN_ERR_LOCATION = 2000004;
    public const int JOIN_ERR_AGE = 2000005;
    public const int JOIN_ERR_YMD_SEQ = 2000006;
    public const int JOIN_ERR_LOCATION_SEQ = 2000007;
    public const int JOIN_ERR_PHONE = 2000008;
    public const int JOIN_ERR_CERTIFICATE_NO = 2000009;
    public const int JOIN_QUIT_CONFIRM = 2000013;
    public const int JOIN_SUCCESS = 2000014;

    public const int GIFT_ACCEPT = 2100000;
    public const int SEND_INFO_VIA_SMS = 2000100;

    public const int GAME_SKIP_INVITE_CHECK = 2500000;

    public const int MORE_QNA_TITLE = 2900100;
    public const int MORE_QNA_CONTENT = 2900101;
    public const int MORE_QNA_REGIST = 2900102;

    public const int MORE_BLOCK_CANCEL = 2900200;
    public const int LOGOUT_ASK = 2900000;
    public const int NORMAL_CANCEL = 1100000;
    public const int NORMAL_ACCEPT = 1100001;
    public const int NORMAL_REFUSE = 1100002;
    public const int NORMAL_DELETE = 1100003;
    public const int SUPER_INVITE_SUCCESS = 3000001;
    public const int SUPER_INVITE_CONFIRM = 3000002;
    public const int SMS_INVITE_SUCCESS = 1082100;
    public const int SMS_INVITE_CONFIRM = 1082101;
    public const int SEND_MSG_SUCCESS = 2019000;
    public const int INIVTE_DUPLICATE = -1021103;
    public const int ERROR_MOBILE_ONLY = -7000000;
    public const int CANDY_GIFT_TIME_LIMIT = -7100000;
    public const int CANDY_GIFT_NO_COUNT = -7100001;
    public const int CANDY_GIFT_SUCCESS = 7100000;

    public const int CANDY_BUY_CONFIRM = 7200000;
    public const int CANDY_BUY_SUCCESS = 7200001;


    public const int WITHDRAW_OK = 2010000;
    public const int SERVER_FULL = -1042;

    /// <summary>
    /// Enum members reuse the constants above, so casting a member to int gives the same key GetMsg
    /// looks up.
    /// </summary>
    public enum ERROR_CODE { EC_INVALID_CONDITION = ERROR_GOLD_NO_CONDITION, EC_NOT_SELECT_LOCATION = ERROR_PREMIUM_NO_AREA_CODE, EC_NOT_SELECT_AGE = ERROR_PREMIUM_NO_AGE_CODE, EC_SHORT_VIP = ERROR_PREMIUM_NO_VIP, EC_GIFT_SUCCESS = GIFT_ACCEPT, EC_INVITE_ALLOW = NORMAL_ACCEPT, EC_INVITE_REJECT = NORMAL_REFUSE }

    GlobalMgr m_global;
    Setting m_setting;
    /// <summary>
    /// Maps code text to message text and is filled once by Init; keys are trimmed first-column
    /// strings, so GetMsg(int) works by converting the number with ToString.
    /// </summary>
    private Dictionary<string, string> m_code = new Dictionary<string, string>();

    public ErrorMsg() { Init(); }

    private static ErrorMsg m_instance = null;

    /// <summary>
    /// The constructor runs Init, so the resource is loaded and parsed once, and Setting.instance
    /// is created at that point if it does not exist yet.
    /// </summary>
    public static ErrorMsg instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ErrorMsg();
            }
            return m_instance;
        }
    }

    public string GetMsg(int errorCode)
    {
        return GetMsg(errorCode.ToString());
    }
    /// <summary>
    /// Before the lookup there is one special case: the code "-1030102" is swapped for
    /// ERROR_NO_CONDITION_VIP when the last selected mode is 2, and is left as it is for modes 0, 1
    /// or any other value.
    /// </summary>
    public string GetMsg(string errorCode)
    {
        string str = string.Empty;
        switch(errorCode)
        {
            case "-1030102":
                switch (m_setting.m_lastSelectedMode)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                    case 2:
                        errorCode = ERROR_NO_CONDITION_VIP.ToString();
                        break;
                }
                break;
            default:
                break;
        }

        // Unknown codes fall back to the row keyed DEFAULT; if that row is also absent, str ends
        // up null and the Replace call below throws.
        if (!m_code.TryGetValue(errorCode, out str))
        {
            m_code.TryGetValue("DEFAULT", out str);
        }

        // The data file marks line breaks with a backslash, so text such as A\B is shown as A and
        // B on two lines.
        str = str.Replace("\\", "\n");
        Debug.Log("ERROR SEND_MSG_SUCCESS :" + str);
        return str;
    }

    /// <summary>
    /// Each line of the resource is read as code, tab, text; m_global and m_setting are fetched
    /// first because GetMsg reads m_setting.
    /// </summary>
    void Init()
    {
        m_global = GlobalMgr.instance;
        m_setting = Setting.instance;

        m_code.Clear();
        string strFile = "Data/ERROR_MSG";
        // If the resource is missing, ta is null and reading its text throws, so the constructor
        // fails.
        TextAsset ta = Resources.Load(strFile) as TextAsset;
        string txt = ta.text;
        // Splitting on \n alone leaves a trailing \r on files with CRLF line endings; the Trim
        // calls below strip it.
        string[] aryLine = txt.Split(new string[] { "\n" }, System.StringSplitOptions.None);
        int size = aryLine.Length;
        for (int i = 0; i < size; i++)
        {
            string[] aryData = aryLine[i].Split(new string[] { "\t" }, System.StringSplitOptions.None);
            // Blank lines and rows with an extra tab have a field count other than two and are
            // skipped.
            if (aryData.Length != 2) continue;

            // Dictionary.Add throws ArgumentException on a repeated code, so each code may appear
            // only once in the file.
            m_code.Add(aryData[0].Trim(), aryData[1].Trim());
        }
    }
}

/// <summary>
/// Holds version and gameplay numbers; the public fields keep the defaults set here until server
/// XML overrides them.
/// </summary>
public class Config
{
    public enum PATCH_STATE { PS_NONE, PS_ENFORCE, PS_RECOMM }

    /// <summary>
    /// The compiled client version; both received versions default to it, so with no server data
    /// CheckVersion returns PS_NONE.
    /// </summary>
    const string CLIENT_VERSION = "1.0.0";

    public string STORE_URL = string.Empty;
    /// <summary>
    /// Seconds, stored as a float but filled from an integer node.
    /// </summary>
    public float HEART_BEAT_TIME = 30f;
    public int LIFE_RECHARGE_TIME = 600;
    public int SEND_MEMO_PRICE = 2;
    public int SEND_MEMO_SALED_PRICE = 1;
    public bool SEND_MEMO_IN_SALE = false;

    string m_minVersion = CLIENT_VERSION;
    string m_lastVersion = CLIENT_VERSION;

    private static Config m_instance = null;

    public static Config instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new Config();
            }
            return m_instance;
        }
    }

    public string GetClientVersionString()
    {
        return "Ver " + CLIENT_VERSION;
    }

    /// <summary>
    /// Picks min_version, last_version and store_url out of the node list by element name; other
    /// elements are ignored, and a missing one keeps its previous value.
    /// </summary>
    public void SetVersion(System.Xml.XmlNodeList nodes)
    {
        foreach (System.Xml.XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "min_version":
                    m_minVersion = Tools.GetStringVal(node);
                    break;
                case "last_version":
                    m_lastVersion = Tools.GetStringVal(node);
                    break;
                case "store_url":
                    STORE_URL = Tools.GetStringVal(node);
                    break;
            }
        }
    }

    public void SetSetting(System.Xml.XmlNodeList nodes)
    {
        foreach (System.Xml.XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "heart_beat_time":
                    // The current value, cast to int, is passed as the fallback and the node is
                    // read as an integer, so the heartbeat time only takes whole seconds.
                    HEART_BEAT_TIME = Tools.GetIntVal(node, (int)HEART_BEAT_TIME);
                    break;
                case "life_recharge_time":
                    LIFE_RECHARGE_TIME = Tools.GetIntVal(node, LIFE_RECHARGE_TIME);
                    break;
                case "memo_price":
                    SEND_MEMO_PRICE = Tools.GetIntVal(node, SEND_MEMO_PRICE);
                    break;
                case "memo_sale_price":
                    SEND_MEMO_SALED_PRICE = Tools.GetIntVal(node, SEND_MEMO_SALED_PRICE);
                    break;
                case "memo_sale_tag":
                    // Only the exact text Y turns the sale on; any other value, including y or an
                    // empty node, turns it off.
                    SEND_MEMO_IN_SALE = Tools.GetStringVal(node) == "Y";
                    break;
            }
        }
    }

    // client older than min_version must update, older than last_version is advised to
    public PATCH_STATE CheckVersion()
    {
        if (CompareVersion(CLIENT_VERSION, m_minVersion) < 0)
            return PATCH_STATE.PS_ENFORCE;
        if (CompareVersion(CLIENT_VERSION, m_lastVersion) < 0)
            return PATCH_STATE.PS_RECOMM;
        return PATCH_STATE.PS_NONE;
    }

    /// <summary>
    /// Compares dotted versions segment by segment as integers and returns the first non-zero
    /// difference, not just its sign; a shorter version is padded with zeros. Example: 1.0.0
    /// against 1.0.2 gives 0, 0, then 0 - 2 = -2; 1.0 against 1.0.0 gives 0.
    /// </summary>
    int CompareVersion(string a, string b)
    {
        string[] aryA = a.Split('.');
        string[] aryB = b.Split('.');
        for (int i = 0; i < aryA.Length || i < aryB.Length; i++)
        {
            int diff = (i < aryA.Length ? Tools.GetIntVal(aryA[i], 0) : 0) - (i < aryB.Length ? Tools.GetIntVal(aryB[i], 0) : 0);
            if (diff != 0)
                return diff;
        }
        return 0;
    }
}
