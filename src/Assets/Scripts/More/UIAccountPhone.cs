/*
 * Drives a phone-number verification panel. The player types a phone number and a certification
 * code on the on-screen keyboard, asks the server to send an SMS code, then submits the code. The
 * button handlers open a PhonePad keyboard and set m_inputMode, and Update polls that keyboard
 * through CheckKeyboard to copy finished text into m_strPhone or m_strCertNo. On success,
 * OnCertResult writes the number into the shared user info.
 */
using UnityEngine;

public class UIAccountPhone : MonoBehaviour
{
    /// <summary>
    /// Only hiding has an effect: it calls Tools.EndSmsReceive, pairing with the StartSmsReceive in
    /// OnClickGetCert. Show(true) does nothing.
    /// </summary>
    public void Show(bool bShow)
    {
        if (bShow == false)
        {
            Tools.EndSmsReceive();
        }
    }

    private void Init()
    {
        m_global = GlobalMgr.instance;
        m_client = m_global.GetClientMgr();
        m_myInfo = m_global.m_myInfo;

        // Buttons call back by method name, so the four strings below must match the public
        // handler names in this class. Renaming a handler without updating its string breaks that
        // button.
        m_btnInputPhone.scriptWithMethodToInvoke = this;
        m_btnInputCert.scriptWithMethodToInvoke = this;
        m_btnGetCert.scriptWithMethodToInvoke = this;
        m_btnDoCert.scriptWithMethodToInvoke = this;
        m_btnInputPhone.methodToInvoke = "OnInputPhone";
        m_btnInputCert.methodToInvoke = "OnInputCertNo";
        m_btnGetCert.methodToInvoke = "OnClickGetCert";
        m_btnDoCert.methodToInvoke = "OnClickCert";

        // The label shows the formatted number while m_strPhone keeps the unformatted value from
        // m_myInfo. After keyboard entry, m_strPhone holds the formatted text instead.
        m_txtPhone.Text = Tools.FormatPhoneNumber(m_myInfo.m_phoneNo);
        m_strPhone = m_myInfo.m_phoneNo;
    }

    /// <summary>
    /// Callback given to StartSmsReceive: the whole received message string becomes the
    /// certification code, and receiving ends after that message.
    /// </summary>
    public void OnMessage(string strMsg)
    {
        m_strCertNo = strMsg;
        m_txtCert.Text = strMsg;

        Tools.EndSmsReceive();
    }

    /// <summary>
    /// The OnInput handlers call this first and then disable only the button whose keyboard they
    /// open.
    /// </summary>
    void MakeInputDefaultState()
    {
        m_btnInputPhone.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        m_btnInputCert.SetControlState(UIButton.CONTROL_STATE.NORMAL);
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Polled every frame from Update, and returns at once while no keyboard is open. Otherwise it
    /// waits for cancel or done; both clear m_keyBoard, return m_inputMode to IM_NONE and re-enable
    /// the buttons so the next input can start.
    /// </summary>
    public void CheckKeyboard()
    {
        if (m_keyBoard == null)
            return;

        if (m_inputMode == INPUT_MODE.IM_NONE)
            return;

        SpriteText txt = null;
        switch(m_inputMode)
        {
            case INPUT_MODE.IM_PHONE:
                txt = m_txtPhone;
                break;            
            case INPUT_MODE.IM_CERT:
                txt = m_txtCert;
                break;
        }

        // 입력을 취소시
        if (m_keyBoard.wasCanceled == true)
        {
            switch (m_inputMode)
            {
                case INPUT_MODE.IM_PHONE:
                    m_strPhone = string.Empty;
                    break;
                case INPUT_MODE.IM_CERT:
                    m_strCertNo = string.Empty;
                    break;
            }
            
            txt.Text = string.Empty;

            m_inputMode = INPUT_MODE.IM_NONE;
            m_keyBoard = null;
            MakeInputDefaultState();

            return;
        }

        // Neither canceled nor done means the user is still typing, so nothing is stored and the
        // next frame checks again.
        string strNow = m_keyBoard.text;
        if (m_keyBoard.done == true)
        {
            switch (m_inputMode)
            {
                case INPUT_MODE.IM_PHONE:
                    m_strPhone = Tools.FormatPhoneNumber(strNow);
                    txt.Text = m_strPhone;
                    break;
                case INPUT_MODE.IM_CERT:
                    m_strCertNo = strNow;
                    txt.Text = m_strCertNo;
                    break;               
            }

            m_inputMode = INPUT_MODE.IM_NONE;
            m_keyBoard = null;
            MakeInputDefaultState();

            return;
        }
    }

    void Update()
    {
        CheckKeyboard();
    }

    /// <summary>
    /// The keyboard starts with empty text, so any earlier entry is replaced rather than edited.
    /// The button stays disabled until CheckKeyboard finishes the input.
    /// </summary>
    public void OnInputPhone()
    {
        MakeInputDefaultState();
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        m_btnInputPhone.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        m_keyBoard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.PhonePad, false, false, false);
        m_inputMode = INPUT_MODE.IM_PHONE;
    }

    public void OnInputCertNo()
    {
        MakeInputDefaultState();
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        m_btnInputCert.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        m_keyBoard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.PhonePad, false, false, false);
        m_inputMode = INPUT_MODE.IM_CERT;
    }

    /// <summary>
    /// An empty number only gets an error popup. Otherwise SMS receiving starts, with OnMessage as
    /// handler, before the request is sent, and OnRequestSmsResult later closes the loading popup.
    /// </summary>
    public void OnClickGetCert()
    {
        if (m_strPhone == null || m_strPhone.Length <= 0)
        {
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg((int)ErrorCode.SMS_NO_PHONE_NUMBER), null, transform, -10f);
            return;
        }

        Tools.ShowPopupLoading(transform, -10f);

        Tools.StartSmsReceive(new BB_SMSReciver.delOnMessage(OnMessage));
        m_client.DoRequestSms(m_myInfo, m_strPhone, OnRequestSmsResult);
    }

    public void OnRequestSmsResult(bool bSuccess, string strError)
    {
        Tools.ClosePopupLoading();

        if (bSuccess == true)
        {
            UICommonPopup popup = Tools.ShowCommonPopup();
            string msg = ErrorMsg.instance.GetMsg(((int)ErrorCode.SMS_REQUEST_SUCCESS).ToString());
            popup.ShowPopup(msg, transform.position.z - 5.0f);
        }
        else
        {
            string msg = Tools.GetErrorMsg(strError);
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, null, transform, -10f);
        }
    }

    public void OnClickCert()
    {
        if (m_strCertNo == null || m_strCertNo.Length <= 0)
        {
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg((int)ErrorCode.SMS_NO_CERT_NO), null, transform, -10f);
            return;
        }

        m_client.DoSmsCertificate(m_myInfo, m_strPhone, m_strCertNo, OnCertResult);
        Tools.ShowPopupLoading(transform, -10f);
    }

    /// <summary>
    /// Both outcomes clear the stored code and its label, so another attempt needs a fresh code.
    /// </summary>
    public void OnCertResult(bool bSuccess, string strError)
    {
        if (bSuccess == true)
        {
            m_myInfo.m_phoneNo = m_strPhone;
            Tools.ClosePopupLoading();
            string msg = Tools.GetErrorMsg((int)ErrorCode.SMS_CERT_SUCCESS);
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, null, transform, -10f);
        }
        else
        {
            Tools.ClosePopupLoading();
            
            string msg = Tools.GetErrorMsg(strError);
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, null, transform, -10f);
        }

        m_strCertNo = string.Empty;
        m_txtCert.Text = string.Empty;
    }

    enum INPUT_MODE
    {
        IM_NONE,
        IM_PHONE,
        IM_CERT,
    }

    /// <summary>
    /// Which field the open keyboard feeds; IM_NONE means no keyboard input is in progress.
    /// </summary>
    INPUT_MODE m_inputMode = INPUT_MODE.IM_NONE;
    
    public UIButton m_btnInputPhone;
    public UIButton m_btnInputCert;
    public UIButton m_btnGetCert;
    public UIButton m_btnDoCert;
    public SpriteText m_txtPhone;
    public SpriteText m_txtCert;

    string m_strPhone = string.Empty;
    string m_strCertNo = string.Empty;

    TouchScreenKeyboard m_keyBoard = null;
    GlobalMgr m_global = null;
    ClientMgr m_client = null;
    UserInfo m_myInfo = null;
}
