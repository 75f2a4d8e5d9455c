/*
 * Stores local user settings in an encrypted file with one value per line, and parses server
 * maintenance windows from XML. Setting is a singleton whose instance getter builds it and then
 * loads the file. Each value is encrypted on its own with Des and written in a fixed order, and
 * Load must read it back in that same order. The check setters save at once through Save, while
 * Clear resets fields in memory only.
 */
using System;
using System.IO;
using System.Xml;

/// <summary>
/// Both times stay DateTime.MinValue unless the matching element is present.
/// </summary>
public class ServerMaintenanceInfo
{
    public bool m_isInMaintenance;
    public DateTime m_startTime = DateTime.MinValue;
    public DateTime m_endTime = DateTime.MinValue;

    public ServerMaintenanceInfo() { }

    public void Set (XmlNodeList nodes)
    {
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "inspection_tag":
                    // Maintenance is on only for the exact text Y.
                    m_isInMaintenance = Tools.GetStringVal(node).Equals("Y");
                    break;
                case "start_time":
                    // DateTime.Parse throws FormatException on text it cannot read, which stops
                    // parsing of the remaining nodes.
                    m_startTime = DateTime.Parse(Tools.GetStringVal(node));
                    break;
                case "end_time":
                    m_endTime = DateTime.Parse(Tools.GetStringVal(node));
                    break;
            }
        }
    }
}


public class Setting
{
    /// <summary>
    /// Built under the default local path that Tools returns, once per instance at construction.
    /// </summary>
    private readonly string SETTING_FILE = Tools.GetDefaultLocalPath() + "/sidi_t.lib";

    Des m_encrypt;

    /// <summary>
    /// Used as the default for m_checkFriend and m_checkChat, both in the field initializers and in
    /// Clear.
    /// </summary>
    private const int CHECK_BIT_DEFAULT_VALUE = 1;
    /// <summary>
    /// Becomes true when SetCheckFriend changes the value; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool m_bCheckFriend;
    /// <summary>
    /// Becomes true when SetCheckChat changes the value and is never reset here.
    /// </summary>
    public bool m_bCheckChat;
    public int m_effect = 1;
    public int m_BGM = 1;
    public int m_autoLogin = 1;
    public string m_ID = string.Empty;
    public string m_Pwd = string.Empty;
    public string m_PhoneNum = string.Empty;
    public int m_vibrate = 1;
    public int m_messageAll = 1;
    public int m_messageChat = 1;
    public string m_GCMRegKey = string.Empty;
    public string m_deviceID = string.Empty;
    public int m_checkFriend = CHECK_BIT_DEFAULT_VALUE;
    public int m_checkChat = CHECK_BIT_DEFAULT_VALUE;
    /// <summary>
    /// Is -1 until Load or Clear runs, and Clear sets it to 0; ErrorMsg.GetMsg reads it to choose a
    /// message.
    /// </summary>
    public int m_lastSelectedMode = -1;
    public int[] m_lastSelectedGoldCondition = new int[2];
    public int m_showTutorial;

    public const int MAX_HIDE_INFO = 6;

    public const int HIDE_SUPER_INVITE = 0;
    public const int HIDE_FACEBOOK_LIKE_EVENT = 1;
    public const int HIDE_REVIEW_EVENT = 2;
    public const int HIDE_OPEN_EVENT = 3;
    public const int HIDE_ATTEND_EVENT = 4;
    public enum eHIDE_INFO { HI_FACEBOOK_LIKE = HIDE_FACEBOOK_LIKE_EVENT, HI_REVIEW = HIDE_REVIEW_EVENT, HI_ZENVATEC_LIKE = HIDE_OPEN_EVENT, HI_PROFILE = 5 }

    /// <summary>
    /// Holds one timestamp per hide slot, indexed by the HIDE_ constants and the eHIDE_INFO values
    /// 0 to 5, with DateTime.MinValue as the default.
    /// </summary>
    public DateTime[] m_hideInfo = new DateTime[MAX_HIDE_INFO];

    /// <summary>
    /// The device ID is the encrypted UDID and is never written to the settings file; a null phone
    /// number from the native call becomes an empty string.
    /// </summary>
    public Setting()
    {
        m_encrypt = Des.instance;
        m_deviceID = m_encrypt.Encrypt(Tools.GetUDID());
        m_PhoneNum = GlobalMgr.CallNativeFunc<string>("GetMyPhoneNumber", new object[0]);
        if (m_PhoneNum == null)
            m_PhoneNum = string.Empty;
    }

    private static Setting m_instance = null;

    /// <summary>
    /// Init runs right after construction, so the first caller gets values already loaded from
    /// disk.
    /// </summary>
    public static Setting instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new Setting();
                m_instance.Init();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Changes memory only and does not save. Of the hide slots only HIDE_SUPER_INVITE and
    /// HIDE_REVIEW_EVENT are reset, and the phone number and device ID are left alone.
    /// </summary>
    public void Clear()
    {
        m_effect = 1;
        m_BGM = 1;
        m_autoLogin = 1;
        m_ID = string.Empty;
        m_Pwd = string.Empty;
        m_vibrate = 1;
        m_messageAll = 1;
        m_messageChat = 1;
        m_GCMRegKey = string.Empty;
        m_showTutorial = 0;
        m_checkFriend = CHECK_BIT_DEFAULT_VALUE;
        m_checkChat = CHECK_BIT_DEFAULT_VALUE;
        m_lastSelectedMode = 0;
        for (int i = 0; i < 2; i++)
            m_lastSelectedGoldCondition[i] = 0;

        m_hideInfo[HIDE_SUPER_INVITE] = DateTime.MinValue;
        m_hideInfo[HIDE_REVIEW_EVENT] = DateTime.MinValue;
    }

    public void Init()
    {
        Load();
    }
    /// <summary>
    /// Returns false and skips the write when the value is unchanged; otherwise it stores the
    /// value, raises the flag and rewrites the whole file.
    /// </summary>
    public bool SetCheckFriend(int check)
    {
        if ( m_checkFriend == check)
            return false;

        m_checkFriend = check;
        m_bCheckFriend = true;
        Save();   
        return true;
    }

    public bool SetCheckChat(int check)
    {
        if (m_checkChat == check)
            return false;

        m_checkChat = check;
        m_bCheckChat = true;
        Save();
        return true;
    }

    /// <summary>
    /// With no file the field defaults stay. Lines are decrypted one by one in the order Save
    /// writes them, and an empty or missing line leaves that field as it is, so a shorter file
    /// loads its first lines and keeps defaults for the rest.
    /// </summary>
    public void Load()
    {
        if (!File.Exists(SETTING_FILE))
        {
            return;
        }

        String line;
        StreamReader reader = new StreamReader(SETTING_FILE);
        try
        {
            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                line = m_encrypt.Decrypt(line);
                // Numeric lines are parsed with 0 passed as the fallback.
                m_effect = Tools.GetIntVal(line, 0);
            }

            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                line = m_encrypt.Decrypt(line);
                m_BGM = Tools.GetIntVal(line, 0);
            }

            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                line = m_encrypt.Decrypt(line);
                m_autoLogin = Tools.GetIntVal(line, 0);
            }

            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                // Text values are trimmed after decryption.
                m_ID = m_encrypt.Decrypt(line).Trim();
            }

            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                m_Pwd = m_encrypt.Decrypt(line).Trim();
            }

            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                line = m_encrypt.Decrypt(line);
                m_checkFriend = Tools.GetIntVal(line, 0);
            }

            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                line = m_encrypt.Decrypt(line);
                m_checkChat = Tools.GetIntVal(line, 0);
            }
            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                line = m_encrypt.Decrypt(line);
                m_lastSelectedMode = Tools.GetIntVal(line, 0);
            }
            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                line = m_encrypt.Decrypt(line);
                m_vibrate = Tools.GetIntVal(line, 0);
            }
            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                line = m_encrypt.Decrypt(line);
                m_messageAll = Tools.GetIntVal(line, 0);
            }
            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                line = m_encrypt.Decrypt(line);
                m_messageChat = Tools.GetIntVal(line, 0);
            }
            // The two gold-condition values sit on consecutive lines.
            for (int i = 0; i < 2; ++i)
            {
                line = reader.ReadLine();
                if (line != null && line.Length > 0)
                {
                    line = m_encrypt.Decrypt(line);
                    m_lastSelectedGoldCondition[i] = Tools.GetIntVal(line, 0);
                }
            }

            line = reader.ReadLine();
            if (line != null && line.Length > 0)
            {
                m_GCMRegKey = m_encrypt.Decrypt(line);
            }

            for (int i = 0; i < MAX_HIDE_INFO; ++i)
            {
                line = reader.ReadLine();
                if (line != null && line.Length > 0)
                {
                    line = m_encrypt.Decrypt(line);
                    // DateTime.TryParse stores DateTime.MinValue in the slot when the text cannot
                    // be parsed.
                    DateTime.TryParse(line, out m_hideInfo[i]);
                }
            }
        }
        catch (Exception)
        {
            // Any exception while reading or decrypting throws away the values loaded so far and
            // resets the fields to their defaults.
            Clear();
            for (int i = 0; i < 2; ++i)
                m_lastSelectedGoldCondition[i] = 0;
        }
        // The reader is closed after the catch, so it is released whether or not loading failed.
        reader.Close();
    }

    /// <summary>
    /// Rewrites the file from scratch (append is false) with 20 encrypted lines in Load's order,
    /// followed by one padding line.
    /// </summary>
    public void Save()
    {
        string line;
        StreamWriter writer = new StreamWriter(SETTING_FILE, false);

        line = m_encrypt.Encrypt(m_effect.ToString());
        writer.WriteLine(line);

        line = m_encrypt.Encrypt(m_BGM.ToString());
        writer.WriteLine(line);

        line = m_encrypt.Encrypt(m_autoLogin.ToString());
        writer.WriteLine(line);

        line = m_encrypt.Encrypt(m_ID);
        writer.WriteLine(line);

        line = m_encrypt.Encrypt(m_Pwd);
        writer.WriteLine(line);

        line = m_encrypt.Encrypt(m_checkFriend.ToString());
        writer.WriteLine(line);

        line = m_encrypt.Encrypt(m_checkChat.ToString());
        writer.WriteLine(line);

        line = m_encrypt.Encrypt((-1).ToString());
        writer.WriteLine(line);

        line = m_encrypt.Encrypt(m_vibrate.ToString());
        writer.WriteLine(line);

        line = m_encrypt.Encrypt(m_messageAll.ToString());
        writer.WriteLine(line);

        line = m_encrypt.Encrypt(m_messageChat.ToString());
        writer.WriteLine(line);

        for (int i = 0; i < 2; ++i)
        {
            line = m_encrypt.Encrypt(m_lastSelectedGoldCondition[i].ToString());
            writer.WriteLine(line);
        }

        line = m_encrypt.Encrypt(m_GCMRegKey);
        writer.WriteLine(line);

        for (int i = 0; i < MAX_HIDE_INFO; ++i)
        {
            // DateTime.ToString uses the current culture, and Load reads the text back with
            // DateTime.TryParse under the culture in effect at that time.
            line = m_encrypt.Encrypt(m_hideInfo[i].ToString());
            writer.WriteLine(line);
        }

        // The last line is a GUID repeated 10 times and then doubled 9 times, giving 5120 copies
        // of a 36-character GUID, about 184,000 characters; Load stops after the twentieth line
        // and never reads it.
        string guid = System.Guid.NewGuid().ToString();
        line = string.Empty;

        for (int i = 0; i < 10; ++i)
            line += guid;

        for (int i = 0; i < 9; ++i)
            line += line;

        writer.WriteLine(line);

        // Flush runs before Close so the buffered lines reach the file.
        writer.Flush();
        writer.Close();
    }
}
