/*
 * Password-change panel that draws three masked IMGUI password fields (current, new, confirm) over
 * sprite placeholders and sends the change to the server. Start turns the placeholders into screen
 * rects, Show(true) wires the managers and button, and OnGUI draws the fields while the static
 * m_bShowInput is true. OnChangePwd checks input locally and calls DoChangePwd, and
 * OnChangePwdResult saves the new password to Setting on success. Each popup hides the fields, and
 * OnSimpleReply brings them back.
 */
using UnityEngine;
using System.Collections;

public class UIAccountPwd : MonoBehaviour
{
    void Start()
    {
        SetGUI();
    }
    /// <summary>
    /// Show(true) must run before the change button is used, because Init sets m_client, m_myInfo
    /// and m_setting, and Start does not call it.
    /// </summary>
    public void Show(bool bShow)
    {
        if (bShow == true)
        {
            Init();
            m_bShowInput = true;
        }
        else
        {
            m_bShowInput = false;
        }
    }
    void Init()
    {
        m_global = GlobalMgr.instance;
        m_client = m_global.GetClientMgr();
        m_myInfo = m_global.m_myInfo;
        m_setting = Setting.instance;

        m_btnChange.scriptWithMethodToInvoke = this;
        m_btnChange.methodToInvoke = "OnChangePwd";

        GUISkinManager skinMgr = GUISkinManager.GetMgr();
        m_guiSkin = skinMgr.m_skinIntroInput;
    }

    void OnGUI()
    {
        if (m_bShowInput == false)
            return;

        GUI.skin = m_guiSkin;
        
        // Each field echoes '*' and caps input at 40 characters; the returned string replaces the
        // stored one on every GUI pass.
        m_strPwdOld = GUI.PasswordField(m_rcInputOldPwd, m_strPwdOld, '*', 40);
        m_strPwd_0 = GUI.PasswordField(m_rcInputPwd, m_strPwd_0, '*', 40);
        m_strPwd_1 = GUI.PasswordField(m_rcInputPwdConfirm, m_strPwd_1, '*', 40);
    }

    public void SetGUI()
    {
        m_rcInputOldPwd = Tools.GetSpriteGUIRect(m_imgInputOldPwd);
        m_rcInputPwd = Tools.GetSpriteGUIRect(m_imgInputPwd);
        m_rcInputPwdConfirm = Tools.GetSpriteGUIRect(m_imgInputPwdConfirm);
    }

    /// <summary>
    /// Reply handler for every popup this panel opens; it re-shows the fields after the 0.2 s delay
    /// in coShowGUI.
    /// </summary>
    public void OnSimpleReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
    {
        StartCoroutine(coShowGUI());
    }

    IEnumerator coShowGUI()
    {
        yield return new WaitForSeconds(0.2f);
        m_bShowInput = true;
    }

    /// <summary>
    /// The new password is tested against ValidChecker's rule before the confirmation match. So a
    /// bad password reports the rule error even when the two entries also differ. The old password
    /// is not checked locally.
    /// </summary>
    public void OnChangePwd()
    {
        if (ValidChecker.CheckPwd(m_strPwd_0) == false)
        {
            m_bShowInput = false;
            string msg = Tools.GetErrorMsg(((int)ErrorCode.MORE_INVALID_PWD_RULE).ToString());
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, OnSimpleReply, transform, -10f);

            return;
        }

        if (CheckInput() == false)
        {
            m_bShowInput = false;
            string msg = Tools.GetErrorMsg(((int)ErrorCode.MORE_NOT_EQUAL_PWD).ToString());
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, OnSimpleReply, transform, -10f);

            return;
        }

        Tools.ShowPopupLoading(transform, -10f);
        m_client.DoChangePwd(m_myInfo, m_strPwdOld, m_strPwd_0, OnChangePwdResult);
    }

    /// <summary>
    /// All three fields are emptied whatever the outcome, so a retry starts from blank input.
    /// </summary>
    public void OnChangePwdResult(bool bSuccess, string strError)
    {
        Tools.ClosePopupLoading();

        if (bSuccess == true)
        {
            m_setting.m_Pwd = m_strPwd_0;
            m_setting.Save();

            string msg = Tools.GetErrorMsg((int)ErrorCode.MORE_CHANGE_SUCCESS);
            m_bShowInput = false;
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, OnSimpleReply, transform, -10f);
            
        }
        else
        {
            string msg = Tools.GetErrorMsg(strError);
            m_bShowInput = false;
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, OnSimpleReply, transform, -10f);
        }

        m_strPwdOld = string.Empty;
        m_strPwd_0 = string.Empty;
        m_strPwd_1 = string.Empty;
    }

    private bool CheckInput()
    {
        if (m_strPwd_0 != m_strPwd_1)
            return false;

        return true;
    }

    private enum INPUT_MODE
    {
        IM_NONE,
        IM_PWD_OLD,
        IM_PWD_0,
        IM_PWD_1,
    }

    private INPUT_MODE m_inputMode = INPUT_MODE.IM_NONE;
    /// <summary>
    /// Static, so every instance of this panel shares one visibility flag; OnGUI draws nothing
    /// while it is false.
    /// </summary>
    public static bool m_bShowInput = true;

    public SimpleSprite m_imgInputOldPwd;
    public SimpleSprite m_imgInputPwd;
    public SimpleSprite m_imgInputPwdConfirm;
    public UIButton m_btnChange;

    private Rect m_rcInputOldPwd;
    private Rect m_rcInputPwd;
    private Rect m_rcInputPwdConfirm;
    
    public UITextField m_inputOldPwd;

    string m_strPwdOld = string.Empty;
    string m_strPwd_0 = string.Empty;
    string m_strPwd_1 = string.Empty;

    GUISkin m_guiSkin = null;
    GlobalMgr m_global = null;
    ClientMgr m_client = null;
    UserInfo m_myInfo = null;
    Setting m_setting = null;
}
