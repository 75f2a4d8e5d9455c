/*
 * Turns XML reply strings from a server into client state. Each On* method loads one reply, walks
 * the root element's direct children by name, and routes the sections it recognises into shared
 * singletons such as GlobalMgr, Setting and Config, or into out parameters. Most methods return
 * the error number that parseError reads from the reply's error section, where 0 means no error.
 * Sections are handled in document order, so a section gated on result can only be blocked by an
 * error section that comes before it. Unknown element names are ignored, and XML load failures are
 * not caught here.
 */
using System;
using UnityEngine;
using System.Xml;

/// <summary>
/// Keeps no parse state between calls, because each method builds its own XmlDocument. The only
/// state it holds is the two cached singleton references.
/// </summary>
public class XmlParser
{
    /// <summary>
    /// Cached GlobalMgr singleton. OnCharInfoResult, OnServerInfoResult and OnLoginResult copy
    /// GlobalMgr.instance into it again before use. The other methods rely on the value cached by
    /// the constructor.
    /// </summary>
    GlobalMgr       m_global;
    /// <summary>
    /// Cached Setting singleton. It receives the friend_check and chatting_check values read by
    /// parseCheckbit and OnHeartBeatResult.
    /// </summary>
    Setting         m_setting;

    /// <summary>
    /// Reads both singletons once. If either instance is still null at construction, methods that
    /// use the cached field fail when they dereference it, except the three methods that refresh
    /// m_global themselves.
    /// </summary>
    public XmlParser()
    {
        this.m_global = GlobalMgr.instance;
        this.m_setting = Setting.instance;
    }

    /// <summary>
    /// Scans the given sibling nodes for an error_no element and returns its integer value through
    /// Tools.GetIntVal. If several error_no elements appear, the last one wins. Callers pass the
    /// children of whichever element their reply uses for errors, so the same scan serves
    /// error_info, ResultCode and RETCODE.
    /// </summary>
    public int parseError(XmlNodeList nodes)
    {
        // 0 is the value every caller treats as no error, so a reply without error_no reads as
        // success.
        int result = 0;
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "error_no":
                    result = Tools.GetIntVal(node);
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Looks among the given nodes for a result_code_info element and copies its friend_check and
    /// chatting_check integers into Setting. Callers pass the children of a section such as
    /// member_info, member_profile_info, a friend entry or a chat room list. As a result, only a
    /// result_code_info nested directly inside that section is seen. Absent flags leave Setting
    /// unchanged.
    /// </summary>
    public void parseCheckbit(XmlNodeList nodes)
    {
        foreach (XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "result_code_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            switch (node2.Name)
                            {
                                case "friend_check":
                                    this.m_setting.SetCheckFriend(Tools.GetIntVal(node2));
                                    break;

                                case "chatting_check":
                                    this.m_setting.SetCheckChat(Tools.GetIntVal(node2));
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
    } 
    //-----------------------------------------------------------
    /// <summary>
    /// HeartBeat결과해석
    /// </summary>
    //-----------------------------------------------------------
    public int OnHeartBeatResult(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        // With XmlResolver set to null, XmlDocument does not resolve external resources such as an
        // external DTD while loading. Every On* method opens with these same two lines.
        _NewDoc.XmlResolver = null;
        // LoadXml throws XmlException for malformed text or text with no root element. Nothing
        // here catches it, so the exception reaches the caller before any shared state has been
        // touched.
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        // Only the root's direct children are examined. Each case below descends into its own
        // section by hand.
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        // The out parameter must be assigned on every path, so it starts empty. It only becomes
        // the error number's text if an error_info section appears.
        strError = string.Empty;

        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                // strError gets the decimal text of the error number. For example, error_no 3
                // gives result 3 and strError "3", and an error_no of 0 still yields "0".
                case "error_info":
                    {
                        result = parseError(node.ChildNodes);
                        strError = result.ToString();
                    }
                    break;

                // Handles a result_code_info that sits directly under the root, in the same way
                // parseCheckbit handles one nested in a section. The friend and chat flags are
                // applied whether or not an error was reported.
                case "result_code_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            switch (node2.Name)
                            {
                                case "friend_check":
                                    this.m_setting.SetCheckFriend(Tools.GetIntVal(node2));
                                    break;

                                case "chatting_check":
                                    this.m_setting.SetCheckChat(Tools.GetIntVal(node2));
                                    break;
                            }
                        }
                    }
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// For replies whose only content of interest is the error number. Every section except
    /// error_info is ignored, and no shared state changes.
    /// </summary>
    public int OnSimpleResult(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;

        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":

                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Same error handling as OnSimpleResult, plus character data and item-send results applied to
    /// m_myCharInfo.
    /// </summary>
    public int OnSimpleResultWithCharacterInfo(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;

                case "character_info":
                    // The result == 0 test only reflects error_info sections already visited. If
                    // error_info with error_no 5 comes first, result is 5 and character_info is
                    // skipped. In the reverse order, SetCharacter runs and the method still
                    // returns 5.
                    if (result == 0)
                    {
                        this.m_global.m_myCharInfo.SetCharacter(node.ChildNodes);
                    }
                    break;
                // Gated the same way as character_info, then handed to Send_ItemInfo as a whole
                // child list.
                case "member_item_send_result_info":
                    if (result == 0)
                    {
                        this.m_global.m_myCharInfo.Send_ItemInfo(node.ChildNodes);
                    }
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Variant that also sends event_info to FaceBook_InviteTotal. Like its siblings, it does not
    /// stop at an error; it only skips gated sections that follow one.
    /// </summary>
    public int OnSimpleResultWithFaceBookCharacterInfo(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {
            switch (node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;

                case "character_info":
                    if (result == 0)
                    {
                        this.m_global.m_myCharInfo.SetCharacter(node.ChildNodes);
                    }
                    break;
                case "event_info":
                    if (result == 0)
                    {
                        this.m_global.m_myCharInfo.FaceBook_InviteTotal(node.ChildNodes);
                    }
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Variant that also sends member_attend_result_info to MemberAttend_Info, gated on result just
    /// like the character data.
    /// </summary>
    public int OnSimpleResultWithMemberAttendCharacterInfo(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;

        foreach (XmlNode node in _NodeChildren)
        {
            switch (node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;

                case "character_info":
                    if (result == 0)
                    {
                        this.m_global.m_myCharInfo.SetCharacter(node.ChildNodes);
                    }
                    break;
                case "member_attend_result_info":
                    if (result == 0)
                    {
                        this.m_global.m_myCharInfo.MemberAttend_Info(node.ChildNodes);
                    }
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Unlike the variants above, character_info here is applied without checking result. Character
    /// data in the reply is stored even when the same reply carries a nonzero error number.
    /// </summary>
    public int OnUpdateInviteResult(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;

        foreach (XmlNode node in _NodeChildren)
        {
            switch (node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;

                case "character_info":
                    this.m_global.m_myCharInfo.SetCharacter(node.ChildNodes);
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Refreshes the local character from character_info. It takes no error string, clears the
    /// system notice list first, and resets period items before applying the new character data.
    /// </summary>
    public int OnCharInfoResult(string strXML)
    {
        // Re-reads the singleton instead of relying on the copy taken in the constructor.
        this.m_global = GlobalMgr.instance;
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        // The system notice list is emptied before parsing, and no case in this method refills it.
        this.m_global.m_systemNoticeList.Clear();

        foreach (XmlNode node in _NodeChildren)
        {
            switch (node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;

                case "character_info":
                    {
                        XmlNodeList _Nodechild = node.ChildNodes;
                        // InitPeriodItem runs before SetCharacter, so period item state is reset
                        // before the new record is applied. It stays reset even if SetCharacter
                        // then rejects the record.
                        this.m_global.m_myCharInfo.m_itemAsset.InitPeriodItem();
                        if (this.m_global.m_myCharInfo.SetCharacter(_Nodechild) != true)
                        {
                            // A rejected character record returns -10000 at once. Sections earlier
                            // in the reply have already been applied, and later ones are not read.
                            return -10000;
                        }
                    }
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Reads server-level data: client version into Config, banner images, maintenance information
    /// and loading images.
    /// </summary>
    public int OnServerInfoResult(string strXML)
    {
        this.m_global = GlobalMgr.instance;
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        // Both lists are cleared before the loop, so the banner entries added below are the only
        // ones present afterwards. The notice list is cleared even though this reply has no notice
        // case.
        this.m_global.m_systemNoticeList.Clear();
        this.m_global.m_bannerInfo.Clear();
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;

                case "client_version_info":
                    Config.instance.SetVersion(node.ChildNodes);
                    break;

                case "banner_image_list_info":
                    {
                        // Only banner_image_info children are passed on, with one Set call per
                        // banner entry.
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            switch(child.Name)
                            {
                                case "banner_image_info":
                                    this.m_global.m_bannerInfo.Set(child.ChildNodes);
                                    break;
                            }
                        }  
                    }
                    break;
                // Maintenance data is handed over as the whole child list of game_inspection_info.
                case "game_inspection_info":
                    this.m_global.m_serverMaintenanceInfo.Set(node.ChildNodes);
                    break;
                case "loading_image_list_info":
                    {
                        // The whole loading_image_list_info child list goes to m_gameloadingMgr in
                        // one call, whereas banners are split into single entries here.
                        m_global.m_gameloadingMgr.Set(node.ChildNodes);
                    }
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Handles the login reply, the widest of these parsers: user and character records, client
    /// version, server settings, banners, notices and a message. A rejected user or character
    /// record returns -10000 at once. Sections before it stay applied, and sections after it are
    /// not read.
    /// </summary>
    public int OnLoginResult(string strXML)
    {
        this.m_global = GlobalMgr.instance;
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        // Only the system notice list is cleared here; notice_list_info below rebuilds it entry by
        // entry. m_bannerInfo is not cleared in this method.
        this.m_global.m_systemNoticeList.Clear();

        foreach (XmlNode node in _NodeChildren)
        {
            switch (node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;

                case "member_info":
                    {
                        XmlNodeList _Nodechild = node.ChildNodes;
                        // parseCheckbit runs before SetUser, so the check flags nested in
                        // member_info are stored even when SetUser rejects the record.
                        this.parseCheckbit(node.ChildNodes);

                        if (this.m_global.m_myInfo.SetUser(_Nodechild) != true)
                        {
                            return -10000;
                        }

                        // Reached only after SetUser succeeded, so setUsn receives the user number
                        // just parsed, as text from ToString().
                        AdpopcornPluginAOS.GetInstance().setUsn(m_global.m_myInfo.m_no.ToString());
                    }
                    break;

                case "character_info":
                    {
                        XmlNodeList _Nodechild = node.ChildNodes;
                        // As in OnCharInfoResult, period items are reset before SetCharacter runs
                        // and stay reset if the record is rejected.
                        this.m_global.m_myCharInfo.m_itemAsset.InitPeriodItem();
                        if (this.m_global.m_myCharInfo.SetCharacter(_Nodechild) != true)
                        {
                            return -10000;
                        }
                    }
                    break;

                case "client_version_info":
                    // The version section is handled the same way as in OnServerInfoResult.
                    Config.instance.SetVersion(node.ChildNodes);
                    break;

                case "server_setting_info":
                    // Server settings are only read by this login path among the methods here.
                    Config.instance.SetSetting(node.ChildNodes);
                    break;

                case "banner_image_list_info":
                    {
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            switch(child.Name)
                            {
                                case "banner_image_info":
                                    // Each banner_image_info is added separately, without the list
                                    // being cleared first in this method.
                                    this.m_global.m_bannerInfo.Set(child.ChildNodes);
                                    break;
                            }
                        }
                    }
                    break;

                case "notice_list_info":
                    {
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            switch(child.Name)
                            {
                                case "notice_info":
                                    // Each notice_info is added to the system notice list emptied
                                    // at the start of this method.
                                    this.m_global.m_systemNoticeList.Set(child.ChildNodes);
                                    break;
                            }
                        }
                    }
                    break;
                case "message_info":
                    // The message section is handed to m_messageInfo as a whole child list.
                    this.m_global.m_messageInfo.Set(node.ChildNodes);
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns true only when the final error number is 0. strError always ends as that number's
    /// text, so it is "0" on success.
    /// </summary>
    public bool OnJoinResult(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        int targetUserNo = 0;

        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;

                // The user number is applied whether or not error_info reported an error, because
                // nothing in this case checks result.
                case "tinggame_join_info":
                    foreach (XmlNode node2 in node.ChildNodes)
                    {	
                        switch(node2.Name)
                        {                      
                            case "user_no":
                                targetUserNo = Tools.GetIntVal(node2);
                                // A user_no of 0 is ignored, so a missing or zero value keeps the
                                // current m_myInfo.m_no. For example, user_no 42 replaces it, and
                                // 0 leaves it as it was.
                                if (targetUserNo != 0)
                                {
                                    this.m_global.m_myInfo.m_no = targetUserNo;
                                }
                                break;
                        }
                    }
                    break;
            }
        }
        // Assigned after the loop, so an error_info appearing after the join section still counts.
        // For example, error_no 12 gives strError "12" and a false return.
        strError = result.ToString();
        return (result == 0);
    }

    public int OnGradeUserListResult(string strXML, out string strError)
    {
        // The raw text is rewritten before parsing so every occurrence of rating_user_ becomes
        // user_, letting UserInfo.SetUser read rating entries under its usual element names. For
        // example, <rating_user_no>7</rating_user_no> becomes <user_no>7</user_no>. The
        // replacement is plain text, so it also changes attribute values and element text
        // containing that string.
        strXML = strXML.Replace("rating_user_", "user_");

        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    // A nonzero error returns at once. Rating entries that came earlier have
                    // already been added, and later ones are not read.
                    if (result != 0)
                    {
                        return result;
                    }
                    break;

                case "profile_rating_list_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "profile_rating_info":
                                    {
                                        // Entries sit at
                                        // profile_rating_list_info/profile_rating_info/PROFILE_RATING_INFO.
                                        // Names are compared case-sensitively, so the uppercase
                                        // inner name must match exactly.
                                        foreach (XmlNode node3 in node2.ChildNodes)
                                        {	
                                            switch(node3.Name)
                                            {
                                                case "PROFILE_RATING_INFO":
                                                    // A new UserInfo is built for each entry and
                                                    // appended to GlobalMgr.instance.m_rateUserList.
                                                    // That list is not cleared in this method, and the
                                                    // return value of SetUser is not checked.
                                                    UserInfo otherUser = new UserInfo();
                                                    otherUser.SetUser(node3.ChildNodes);
                                                    GlobalMgr.instance.m_rateUserList.Add(otherUser);
                                                    break;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    public int OnFriendListResult(string strXML, FriendList list)
    {
        // The caller's list is cleared before LoadXml, so it is left empty if loading throws.
        // Otherwise it holds only the friends from this reply.
        list.Clear();

        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    if (result != 0)
                    {
                        // Returning here skips SortByDateDesc. Friends added before the error
                        // section stay in the order they arrived.
                        return result;
                    }
                    break;
                    
                case "tinggame_friends_list_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "tinggame_friends_info":
                                    // Check flags are read from inside each tinggame_friends_info.
                                    // With several such elements, the last one's flags remain in
                                    // Setting.
                                    parseCheckbit(node2.ChildNodes);
                                    foreach (XmlNode node3 in node2.ChildNodes)
                                    {
                                        switch(node3.Name)
                                        {
                                            case "TINGGAME_FRIENDS_INFO":
                                                // Each TINGGAME_FRIENDS_INFO entry becomes one
                                                // AddFriend call on the caller's list.
                                                list.AddFriend(node3.ChildNodes);
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        // Sorting runs once after every section has been read, so callers get date-descending
        // order whatever order the server used.
        list.SortByDateDesc();
        return result;
    }

    /// <summary>
    /// Prepares a game start: stores the opponent's member record, refreshes the local character
    /// and keeps the game connection number.
    /// </summary>
    public int OnStartGameResult(string strXML)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    if (result != 0)
                    {
                        return result;
                    }
                    break;

                case "member_introduce_info":
                    {
                        XmlNodeList _Nodechild = node.ChildNodes;
                        this.parseCheckbit(node.ChildNodes);
                        // m_targetUser, not m_myInfo, receives this member record. parseCheckbit
                        // runs first on the same children.
                        if (this.m_global.m_targetUser.SetUser(_Nodechild) != true)
                        {
                            // On a rejected record this returns result, which is 0 here because a
                            // nonzero error would already have returned. The caller therefore gets
                            // 0, and the remaining sections are not read.
                            return result;
                        }
                    }
                    break;

                case "character_info":
                    {
                        XmlNodeList _Nodechild = node.ChildNodes;
                        if (this.m_global.m_myCharInfo.SetCharacter(_Nodechild) != true)
                        {
                            // Same early return as above: a rejected character record ends parsing
                            // with a 0 result.
                            return result;
                        }
                    }
                    break;

                case "game_connection_info":
                    foreach (XmlNode node2 in node.ChildNodes)
                    {	
                        switch(node2.Name)
                        {
                            case "game_connection_no":
                                // The connection number is kept as a string in m_gameNo, read
                                // through GetStringVal.
                                this.m_global.m_gameNo = Tools.GetStringVal(node2);
                                break;
                        }
                    }
                    break;
            }
        }
        return result;
    }

	/// <summary>
	/// Only reads the error section. This method changes no client state.
	/// </summary>
	public int OnUseItemResult(string strXML)
	{
		//Load Xmldata
		XmlDocument _NewDoc = new XmlDocument();
		_NewDoc.XmlResolver = null;
		_NewDoc.LoadXml(strXML);
		
		XmlElement _root = _NewDoc.DocumentElement;
		XmlNodeList _NodeChildren = _root.ChildNodes;
		
		int result = 0;
		foreach (XmlNode node in _NodeChildren)
		{	
			switch(node.Name)
			{
			case "error_info":
				result = parseError(node.ChildNodes);
				if (result != 0)
				{
					return result;
				}
				break;
			}
		}	
		return result;
	}

	/// <summary>
	/// Refreshes the character and records the coin reward after a game ends.
	/// </summary>
	public int OnEndGameResult(string strXML)
	{
		//Load Xmldata
		XmlDocument _NewDoc = new XmlDocument();
		_NewDoc.XmlResolver = null;
		_NewDoc.LoadXml(strXML);
		
		XmlElement _root = _NewDoc.DocumentElement;
		XmlNodeList _NodeChildren = _root.ChildNodes;
		
		int result = 0;
		foreach (XmlNode node in _NodeChildren)
		{	
			switch(node.Name)
			{
			case "error_info":
				result = parseError(node.ChildNodes);
				if (result != 0)
				{
					return result;
				}
				break;

			case "character_info":
				{					
					XmlNodeList _Nodechild = node.ChildNodes;
					if (this.m_global.m_myCharInfo.SetCharacter(_Nodechild) != true)
					{
						// A rejected character record ends parsing with the current result, which
						// is 0 at this point, so reward_info after it is not read.
						return result;
					}
				}
				break;

            case "reward_info":
                foreach (XmlNode node2 in node.ChildNodes)
                {
                    switch (node2.Name)
                    {
                        case "reward_coin":
                            // Written through GlobalMgr.instance directly rather than the cached
                            // m_global. The two are the same object unless the singleton was
                            // replaced after construction.
                            GlobalMgr.instance.m_rewardCoin = Tools.GetIntVal(node2);
                            break;
                    }
                }
                break;
			}
		}		
		return result;
	}

    /// <summary>
    /// Refreshes the character after a purchase. A nonzero error returns before any later character
    /// section is applied.
    /// </summary>
    public int OnBuyResult(string strXML)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        foreach (XmlNode node in _NodeChildren)
        {
            switch (node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    if (result != 0)
                    {
                        return result;
                    }
                    break;

                case "character_info":
                    {
                        XmlNodeList _Nodechild = node.ChildNodes;
                        if (this.m_global.m_myCharInfo.SetCharacter(_Nodechild) != true)
                        {
                            return result;
                        }
                    }
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the billing order number and billing code through out parameters, and updates the
    /// character if the reply includes one.
    /// </summary>
    public int OnCashOrderResult(string strXML, out string strOrderNo, out string strBillCode)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        // Both outputs start empty. They stay empty if billing_order_info or its children are
        // missing, and also when an earlier error section returns.
        strOrderNo = string.Empty;
        strBillCode = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {
            switch (node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    if (result != 0)
                    {
                        return result;
                    }
                    break;

                case "billing_order_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            switch (node2.Name)
                            {
                                case "order_no":
                                    strOrderNo = Tools.GetStringVal(node2);
                                    break;
                                case "i_billing_code":
                                    // If order_no or i_billing_code repeat, the last value read is
                                    // the one returned.
                                    strBillCode = Tools.GetStringVal(node2);
                                    break;
                            }
                        }
                    }
                    break;
                case "character_info":
                    {
                        XmlNodeList _Nodechild = node.ChildNodes;
                        if (this.m_global.m_myCharInfo.SetCharacter(_Nodechild) != true)
                        {
                            return result;
                        }
                    }
                    break;
            }
        }
        return result;
    }

	/// <summary>
	/// This reply uses different element names. Errors come from ResultCode, whose children
	/// parseError still scans for error_no, and the photo name comes from
	/// ResultValues/PhotoFileName.
	/// </summary>
	public int OnUploadPhotoResult(string strXML, out string strPhoto)
	{
		//Load Xmldata
		XmlDocument _NewDoc = new XmlDocument();
		_NewDoc.XmlResolver = null;
		_NewDoc.LoadXml(strXML);
		
		XmlElement _root = _NewDoc.DocumentElement;
		XmlNodeList _NodeChildren = _root.ChildNodes;
		
		int result = 0;
		strPhoto = string.Empty;
		foreach (XmlNode node in _NodeChildren)
		{	
			switch(node.Name)
			{
			case "ResultCode":
				result = parseError(node.ChildNodes);
				if (result != 0)
				{
					return result;
				}
				break;
				
			case "ResultValues":
				foreach (XmlNode node2 in node.ChildNodes)
				{	
					switch(node2.Name)
					{
					case "PhotoFileName":
						// If PhotoFileName appears more than once, the last value is kept in
						// strPhoto.
						strPhoto = Tools.GetStringVal(node2);
						break;
					}
				}
				if (result != 0)
				{
					return result;
				}
				break;

			case "character_info":
				{					
					XmlNodeList _Nodechild = node.ChildNodes;
					if (this.m_global.m_myCharInfo.SetCharacter(_Nodechild) != true)
					{
						return result;
					}
				}
				break;
			}
		}
		return result;
	}

    public int OnGetProfileResult(string strXML, out string strError)
    {
        // Profile fields are written in place into the Profile object held by
        // m_global.m_showProfile, which is fetched before parsing begins.
        Profile profile = this.m_global.m_showProfile;

        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        // strError stays empty in this method even when error_info reports a number. Callers get
        // the error only through the return value.
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "member_profile_info":
                    {
                        // Applied regardless of result, so profile fields are stored even in a
                        // reply that also carries an error.
                        parseCheckbit(node.ChildNodes);
                        profile.SetProfile(node.ChildNodes);
                    }
                    break;
            }
        }   
        return result;
    }

    /// <summary>
    /// Parses the reply exactly as OnGetProfileResult does, writing the returned profile into
    /// m_showProfile with strError left empty.
    /// </summary>
    public int OnUpdateProfileResult(string strXML, out string strError)
    {
        Profile profile = this.m_global.m_showProfile;

        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "member_profile_info":
                    {
                        parseCheckbit(node.ChildNodes);
                        profile.SetProfile(node.ChildNodes);
                    }
                    break;
            }
        }   
        return result;
    }

    /// <summary>
    /// Combines the profile handling of OnGetProfileResult with a character update. The profile is
    /// always applied, while character_info is applied only if no nonzero error came before it.
    /// </summary>
    public int OnInviteFriendResult(string strXML, out string strError)
    {
        Profile profile = this.m_global.m_showProfile;

        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {
            switch (node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;

                case "member_profile_info":
                    {
                        parseCheckbit(node.ChildNodes);
                        profile.SetProfile(node.ChildNodes);
                    }
                    break;
                case "character_info":
                    if (result == 0)
                    {
                        this.m_global.m_myCharInfo.SetCharacter(node.ChildNodes);
                    }
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// bFirst and bSetUserNo are passed through unchanged to m_chatRoom.Set together with the
    /// chatting_result_info children. This method does not interpret either flag.
    /// </summary>
    public int OnChatResult(string strXML, out string strError, bool bFirst, bool bSetUserNo)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "chatting_result_info":
                    this.m_global.m_chatRoom.Set(node.ChildNodes, bFirst, bSetUserNo);
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Reads chatting_room_list_info instead, takes the check flags from it, and always passes
    /// false as the third argument to m_chatRoom.Set.
    /// </summary>
    public int OnChatRefreshResult(string strXML, out string strError, bool bFirst)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "chatting_room_list_info":
                    parseCheckbit(node.ChildNodes);
                    this.m_global.m_chatRoom.Set(node.ChildNodes, bFirst, false);
                    break;
            }
        }
        return result;
    }

    public int OnGetChatRoomListResult(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        // Cleared after the XML has loaded but before any section is read. An error reply with no
        // room section therefore leaves the list empty.
        this.m_global.m_chatRoomList.Clear();
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "chatting_room_list_info":
                    parseCheckbit(node.ChildNodes);
                    this.m_global.m_chatRoomList.Set(node.ChildNodes);
                    break;
            }
        }
        // strError is assigned only here, after the loop, so it is always the text of the final
        // result, for example "0" on success.
        strError = result.ToString();
        return result;
    }

    public int OnGetItemMasterInfoResult(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "item_table_list_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "item_table_info":
                                    // One Set call per item_table_info entry. OnGetCashList feeds
                                    // the same m_itemShopInfo from a LISTRESULT element.
                                    this.m_global.m_itemShopInfo.Set(node2.ChildNodes);
                                    break;
                            }
                        }
                    }
                    break;
                case "premium_game_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            switch (node2.Name)
                            {
                                case "gold_mode_gem_info":
                                    // Gold and VIP gem conditions use the same Set method on
                                    // separate objects, each given a fixed second argument, 1 for
                                    // gold and 2 for VIP.
                                    this.m_global.m_goldCondition.Set(node2.ChildNodes, 1);
                                    break;
                                case "vip_mode_gem_info":
                                    this.m_global.m_vipCondition.Set(node2.ChildNodes, 2);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    public int OnGetNoticeInfoResult(string strXML, out string strError)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        // The notice list is cleared and then refilled one notice_info at a time, so it mirrors
        // this reply only.
        this.m_global.m_noticeList.Clear();
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "notice_list_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "notice_info":
                                    this.m_global.m_noticeList.Set(node2.ChildNodes);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    public int OnGetFaQInfoResult(string strXML, out string strError)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        // The FAQ list is cleared and refilled in the same way as the notice list above.
        this.m_global.m_faqList.Clear();
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "faq_list_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "faq_info":
                                    this.m_global.m_faqList.Set(node2.ChildNodes);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// strOutput has two uses: the error number's text from error_info, or the user_id under
    /// member_id_info. Whichever section comes later decides its final value. For example,
    /// error_info then member_id_info leaves the id, while the reverse order leaves "0". Callers
    /// need the return value to tell which one they hold.
    /// </summary>
    public int OnSearchResult(string strXML, out string strOutput)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strOutput = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strOutput = result.ToString();
                    break;

                case "member_id_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "user_id":
                                    strOutput = Tools.GetStringVal(node2);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Only the error number matters. strOutput carries its text, and stays empty if the reply has
    /// no error_info section.
    /// </summary>
    public int OnChangePwdResult(string strXML, out string strOutput)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strOutput = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strOutput = result.ToString();
                    break;
            }
        }
        return result;
    }

    public int OnGetADBannerInfoResult(string strXML, out string strError)
    {
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                // m_adInfoList is not cleared in this method. Each advertisement_banner_info is
                // handed separately to its Set.
                case "advertisement_banner_list_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "advertisement_banner_info":
                                    this.m_global.m_adInfoList.Set(node2.ChildNodes);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    public int OnGetGiftListResult(string strXML, out string strError)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;
                    
                case "message_box_list_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "message_box_info":
                                    // message_box_info entries go to m_msgBoxList one by one, and
                                    // the list is not cleared in this method.
                                    this.m_global.m_msgBoxList.Set(node2.ChildNodes);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    public int OnReceiveGiftResult(string strXML, out string strError)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;
                    
                // Applies character_info without checking result, so returned character data is
                // stored even alongside a nonzero error.
                case "character_info":
                    this.m_global.m_myCharInfo.SetCharacter(node.ChildNodes);
                    break;
            }
        }
        return result;
    }

    public int OnGetEventListResult(string strXML, out string strError)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;
                    
                case "banner_image_list_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "banner_image_info":
                                    // These banner entries go to m_eventList, not m_bannerInfo,
                                    // even though the element names match the banner sections of
                                    // the server info and login replies.
                                    this.m_global.m_eventList.Set(node2.ChildNodes);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    public int OnGetEventDetailResult(string strXML, out string strError)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        // Declared outside the loop. If a reply has several event_detail_info sections, one
        // without its own event_no reuses the previous section's number.
        long eventNo = 0;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    strError = result.ToString();
                    break;
                    
                case "event_detail_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "event_no":
                                    // If event_no repeats within one section, the last value is
                                    // used for the lookup.
                                    eventNo = Tools.GetInt64Val(node2);
                                    break;
                            }
                        }

                        // A missing or zero event number, or one not found in m_eventList, means
                        // the details are dropped. m_eventList must already hold the event, for
                        // example from OnGetEventListResult, for the lookup to succeed.
                        if (eventNo != 0)
                        {
                            EventInfo eventInfo = this.m_global.m_eventList.FindByKey(eventNo);
                            if (eventInfo != null)
                            {
                                // The whole event_detail_info child list, including event_no
                                // itself, is passed to the existing EventInfo, which is updated in
                                // place.
                                eventInfo.Set(node.ChildNodes);
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    public int OnGetCandyGoodsInfoResult(string strXML, out string strError)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "error_info":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "gifticon_list_info":
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {	
                            switch(node2.Name)
                            {
                                case "gifticon_info":
                                    // gifticon_info entries are handed one at a time to
                                    // m_candyGoodsInfo, and nothing is cleared first.
                                    this.m_global.m_candyGoodsInfo.Set(node2.ChildNodes);
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
        return result;
    }

    public int OnGetCashList(string strXML, out string strError)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                // This reply uses uppercase names. parseError only recognises an error_no child,
                // so RETCODE must contain one for a nonzero result to be read.
                case "RETCODE":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "LISTRESULT":
                    // The whole LISTRESULT child list is passed to m_itemShopInfo.Set, the same
                    // sink OnGetItemMasterInfoResult uses for item_table_info.
                    this.m_global.m_itemShopInfo.Set(node.ChildNodes);
                    break;
                case "ERRMSG":
                    // strError here carries the server's ERRMSG text rather than the error number,
                    // and stays empty when ERRMSG is absent.
                    strError = Tools.GetStringVal(node);
                    break;
            }
        }
        return result;
    }

    public int OnGetRemainCashResult(string strXML, out string strError)
    {     
        //Load Xmldata
        XmlDocument _NewDoc = new XmlDocument();
        _NewDoc.XmlResolver = null;
        _NewDoc.LoadXml(strXML);

        XmlElement _root = _NewDoc.DocumentElement;
        XmlNodeList _NodeChildren = _root.ChildNodes;

        int result = 0;
        strError = string.Empty;
        foreach (XmlNode node in _NodeChildren)
        {	
            switch(node.Name)
            {
                case "RETCODE":
                    result = parseError(node.ChildNodes);
                    break;
                    
                case "CASHTOTAL":
                    // CASHTOTAL is matched and ignored. Only CASHREAL is stored.
                    break;

                case "CASHREAL":
                    // The real cash amount is read as an int straight from the CASHREAL element
                    // into m_assetInfo.m_payLetter_cash.
                    this.m_global.m_myCharInfo.m_assetInfo.m_payLetter_cash = Tools.GetIntVal(node);
                    break;
                case "ERRMSG":
                    // As in OnGetCashList, strError takes the ERRMSG text rather than the number.
                    strError = Tools.GetStringVal(node);
                    break;

            }
        }
        return result;
    }
}
