/*
 * Runs the registration screen. Each of five input fields, indexed by LabelType, has a right
 * marker, an error marker and a text color that show whether the last check of that field passed.
 * Submit handlers check the account, password, confirmation, nickname and verification code, and
 * treat placeholder text as untouched input. Requesting a code needs a passing account and starts
 * a 90-second countdown. Register sends the request only when every right marker is showing, then
 * on success stores the credentials and goes back, while ShowError routes server error codes onto
 * the matching field.
 */
using UnityEngine;
using System.Collections;
using Dravalix.MWKShareLib;

public class UIUserRigister : UIBasic
{
    /// <summary>
    /// System text id passed to ConstDataHelp.GetSystemText, together with the offending word, when
    /// a nickname fails the sensitive-word check.
    /// </summary>
    public const int SENSITIVE_WORD_MESSAGE = 44;

    /// <summary>
    /// The values double as indexes into m_uiLabels, m_objRight and m_objError, so their order must
    /// match those arrays and the submit list in Start.
    /// </summary>
    public enum LabelType
    {
        Account,
        Password,
        CheckPassword,
        nickName,
        VerificationCode,
    }

    public enum RigisterType
    {
        Null_Rigister,
        Telephone_Rigister, Email_Rigister,
    }


    /// <summary>
    /// Sized VerificationCode + 1, which gives 5 entries, one per LabelType value.
    /// </summary>
    public UILabel[] m_uiLabels = new UILabel[(int)LabelType.VerificationCode + 1];

    public NguiButton m_btnsendConfirmNum;
    public NguiButton m_btnRegisterUser;
    public NguiButton m_btnGetNickName;

    public UILabel m_labautocodeTime;

    public GameObject[] m_objRight = new GameObject[(int)LabelType.VerificationCode + 1];
    public GameObject[] m_objError = new GameObject[(int)LabelType.VerificationCode + 1];

    public GameObject m_objAutoCodeNum;

    /// <summary>
    /// Chooses the account message that RegisterIDErrorPrompt writes. The default of 0 is
    /// Null_Rigister.
    /// </summary>
    public RigisterType mCurRigisterType = 0;

    /// <summary>
    /// Seconds left before another code may be requested. Each countdown resets it to 90, and time
    /// spent paused shortens it.
    /// </summary>
    private int m_nCountDownTime = 90;

    #region
    void Update()
    {

    }
    #endregion

    //验证输入情况
    protected void Prompt(int nType, bool bRight)
    {
        // Exactly one marker is shown, and the label turns black for a pass or red for a failure.
        m_objRight[nType].SetActive(bRight);
        m_objError[nType].SetActive(!bRight);

        if (bRight)
        {
            m_uiLabels[nType].color = Color.black;
        }
        else
        {
            m_uiLabels[nType].color = Color.red;
        }
    }

    // 负责检验时有多余的信息;
    private void HideCheckPrompet(int nType)
    {
        // Hides both markers, leaving the field neither passed nor failed. Register counts this as
        // not passed.
        NGUITools.SetActive(m_objRight[nType], false);
        NGUITools.SetActive(m_objError[nType], false);
    }

    protected override void ChangeUIInterfaceBack()
    {
        base.ChangeUIInterfaceBack();
    }

    protected void OnSubmitID()
    {
        // Placeholder text means the field was left untouched, so no verdict is shown.
        if (m_uiLabels[(int)LabelType.Account].text.Equals("请输入邮箱或手机号码"))
        {
            HideCheckPrompet((int)LabelType.Account);
            return;
        }
        InputIDIsAvailable();
    }

    //验证账户类型
    private bool InputIDIsAvailable()
    {
        if (!ConfirmID())
        {
            Prompt((int)LabelType.Account, false);
            return false;
        }
        Prompt((int)LabelType.Account, true);
        return true;
    }

    //输入账户错误的提示
    protected void RegisterIDErrorPrompt()
    {
        // Overwrites the account field with a message for the current type. For Null_Rigister this
        // is the placeholder, which the next OnSubmitID treats as untouched.
        switch (mCurRigisterType)
        {
            case RigisterType.Email_Rigister:
                m_uiLabels[(int)LabelType.Account].text = "邮箱已经注册";
                break;
            case RigisterType.Telephone_Rigister:
                m_uiLabels[(int)LabelType.Account].text = "手机号码已经注册";
                break;
            case RigisterType.Null_Rigister:
                m_uiLabels[(int)LabelType.Account].text = "请输入邮箱或手机号码";
                break;
        }
    }

    //提交密码
    private void OnSubmitPassword()
    {
        if (m_uiLabels[(int)LabelType.Password].text.Equals("请输入6位以上的密码"))
        {
            HideCheckPrompet((int)LabelType.Password);
            return;
        }

        if (IsCorrectPassWord(6, m_uiLabels[(int)LabelType.Password].text))
        {
            Prompt((int)LabelType.Password, true);
        }
        else
        {
            Prompt((int)LabelType.Password, false);
        }
        // Rechecks the confirmation when it holds real input, so changing the password also
        // updates the match marker.
        if (m_uiLabels[(int)LabelType.CheckPassword].text != string.Empty && m_uiLabels[(int)LabelType.CheckPassword].text != "请再次输入密码")
        {
            if (m_uiLabels[(int)LabelType.Password].text != m_uiLabels[(int)LabelType.CheckPassword].text)
            {
                Prompt((int)LabelType.CheckPassword, false);
            }
            else
            {
                Prompt((int)LabelType.CheckPassword, true);
            }
        }
    }

    //提交确认密码
    private void OnSubmitPasswordConfirm()
    {
        if (m_uiLabels[(int)LabelType.CheckPassword].text.Equals("请再次输入密码"))
        {
            HideCheckPrompet((int)LabelType.CheckPassword);
            return;
        }

        // The match check below runs last and sets the marker again, so the verdict shown is
        // whether both fields are equal.
        if (IsCorrectPassWord(6, m_uiLabels[(int)LabelType.CheckPassword].text))
        {
            Prompt((int)LabelType.CheckPassword, true);
        }
        else
        {
            Prompt((int)LabelType.CheckPassword, false);
        }
        if (m_uiLabels[(int)LabelType.Password].text != m_uiLabels[(int)LabelType.CheckPassword].text)
        {
            Prompt((int)LabelType.CheckPassword, false);
        }
        else
        {
            Prompt((int)LabelType.CheckPassword, true);
        }

    }

    //提交设置名字
    private void OnSubmitUserName()
    {
        if (m_uiLabels[(int)LabelType.nickName].text.Equals("请输入用户昵称"))
        {
            HideCheckPrompet((int)LabelType.nickName);
            return;
        }
        
        // 是否含有敏感词汇
        
        string sensiceWord = string.Empty;
        // On a hit, the field text is replaced with the system message naming the word, and a
        // message box repeats it.
        if (!UIManage.m_UIManageInstance.CheckSensiveIsSafe(m_uiLabels[(int)LabelType.nickName].text, out sensiceWord))
        {
            string newMessage = string.Format(ConstDataHelp.GetSystemText(SENSITIVE_WORD_MESSAGE, sensiceWord));
            m_uiLabels[(int)LabelType.nickName].text = newMessage;
            Prompt((int)LabelType.nickName, false);

            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, newMessage, "确认", null, MessageBoxManager.MessageType.Normal);
            return;
        }

        // 昵称是否重复
        if (!UIManage.m_UIManageInstance.m_UIServerData.CheckNickName(m_uiLabels[(int)LabelType.nickName].text, true))
        {
            // The two CheckNickName calls differ only in their flag, and the hint each one writes
            // into the field tells which check failed.
            m_uiLabels[(int)LabelType.nickName].text = "请输入昵称！";
            Prompt((int)LabelType.nickName, false);
            return;
        }
        
        if (!UIManage.m_UIManageInstance.m_UIServerData.CheckNickName(m_uiLabels[(int)LabelType.nickName].text, false))
        {
            m_uiLabels[(int)LabelType.nickName].text = "昵称在2位到6位之间！";
            Prompt((int)LabelType.nickName, false);
            return;
        }

        Prompt((int)LabelType.nickName, true);
    }

    //验证账户
    private bool ConfirmID()
    {
        if (UIManage.m_UIManageInstance.m_UIServerData.ConfirmInput(m_uiLabels[(int)LabelType.Account].text))
        {
            return true;
        }
        return false;
    }

    //验证密码
    public bool IsCorrectPassWord(int minLength, string strPassword)
    {
        // Passes only when the text has at least minLength characters and also satisfies
        // IsNumAndEnCh; for example, a 5-character password fails at minLength 6.
        if (strPassword.Length >= minLength && UIManage.m_UIManageInstance.IsNumAndEnCh(strPassword))
        {
            return true;
        }
        return false;
    }

    //验证验证码
    private void OnInputAutoCode()
    {
        if (m_uiLabels[(int)LabelType.VerificationCode].text.Equals("请输入验证码!"))
        {
            HideCheckPrompet((int)LabelType.VerificationCode);
            return;
        }

        // Any non-empty text other than the placeholder passes, because the code's content is not
        // checked here. An empty field fails and gets the placeholder, which the next submit
        // treats as untouched.
        if (m_uiLabels[(int)LabelType.VerificationCode].text != string.Empty && m_uiLabels[(int)LabelType.VerificationCode].text != "请输入验证码!")
        {
            Prompt((int)LabelType.VerificationCode, true);
        }
        else
        {
            Prompt((int)LabelType.VerificationCode, false);
            m_uiLabels[(int)LabelType.VerificationCode].text = "请输入验证码!";
        }
    }

    //验证码倒计时
    protected IEnumerator IEAutoCodeTime()
    {
        // Counts 90 down to 1 with one label update per second, so the button stays off for about
        // 90 seconds.
        m_nCountDownTime = 90;

        // OnApplicationPause can lower the count while this coroutine waits. At zero or below, the
        // loop ends at its next check.
        while (m_nCountDownTime > 0)
        {
            m_labautocodeTime.text = m_nCountDownTime.ToString();
            m_nCountDownTime--;
            yield return new WaitForSeconds(1.0f);
        }
        // Re-enables the send button that GetAutuCode turned off.
        m_btnsendConfirmNum.collider.enabled = true;
        m_labautocodeTime.text = "重新获取验证码";
        base.StopCoroutine("IEAutoCodeTime");
    }

    #region 返回
    public override void UpdateUI()
    {
        base.UpdateUI();
        // Entering the screen resets the code button and stops any countdown left from an earlier
        // visit.
        m_btnsendConfirmNum.collider.enabled = true;
        m_labautocodeTime.text = "获取验证码";
        StopCoroutine("IEAutoCodeTime");

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    // 初始化
    protected override void Start()
    {
        base.Start();
        InitNguiBtn(m_btnRegisterUser, "Register");
        InitNguiBtn(m_btnsendConfirmNum, "GetAutuCode");
        InitNguiBtn(m_btnGetNickName, "GetNickName");
        // Each field's input reports its submit to the check of that field (in LabelType order).
        string[] submits = { "OnSubmitID", "OnSubmitPassword", "OnSubmitPasswordConfirm", "OnSubmitUserName", "OnInputAutoCode" };
        for (int i = 0; i < submits.Length; i++)
        {
            // Each label needs a UIInput component. The index runs over the five submit names in
            // LabelType order.
            UIInput input = m_uiLabels[i].GetComponent<UIInput>();
            input.eventReceiver = gameObject;
            input.functionName = submits[i];
        }
        // Labels start white, the neutral color before any check turns them black or red.
        for (int i = 0; i < m_objRight.Length; i++)
        {
            if (m_uiLabels[i] != null)
            {
                m_uiLabels[i].color = Color.white;
            }
        }
    }
    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // On resume, the time spent in the background is taken off the countdown; for example,
            // 60 seconds left and 20 seconds away leaves 40.
            m_nCountDownTime -= (int)UIManage.m_UIManageInstance.m_backstageTime;
        }
    }
    #endregion

    protected void ShowError(MWKResultValue resultValue)
    {
        // For codes not listed, the text is looked up but no field is changed.
        string text = ConstDataHelp.GetServerResultText((int)resultValue);
        switch (resultValue)
        {
            case MWKResultValue.USER_EXIST:
                ShowErrorMessage(LabelType.Account, text);
                break;
            case MWKResultValue.USER_INVALID:
                ShowErrorMessage(LabelType.Account, text);
                break;
            case MWKResultValue.USER_AlREADY_REGISTER:
                ShowErrorMessage(LabelType.Account, text);
                break;
            case MWKResultValue.USER_INVALID_MOBILE_PHONE_NUMBER:
                ShowErrorMessage(LabelType.Account, text);
                break;
            case MWKResultValue.USER_CHANGE_PASSWORD_MISMATCH:
                ShowErrorMessage(LabelType.VerificationCode, text);
                break;
            case MWKResultValue.USER_INVALID_VERIFICATION_CODE:
                ShowErrorMessage(LabelType.VerificationCode, text);
                break;
            case MWKResultValue.USER_LOGIN_MISMATCH:
                ShowErrorMessage(LabelType.Account, text);
                break;
            case MWKResultValue.USER_HAVE_NO_PHONE:
                ShowErrorMessage(LabelType.Account, text);
                break;
            case MWKResultValue.USER_AlREADY_EXIST_ACTOR:
                ShowErrorMessage(LabelType.VerificationCode, text);
                break;
        }
    }

    void ShowErrorMessage(LabelType labelType, string message)
    {
        // Shows the error marker but leaves the right marker as it was, and puts the server's text
        // into the field itself.
        m_objError[(int)labelType].SetActive(true);
        m_uiLabels[(int)labelType].color = Color.red;
        m_uiLabels[(int)labelType].text = message;
    }

    protected virtual void GetAutuCode()
    {
        // The account must have passed its last check. Otherwise it is marked failed and no code
        // is requested.
        if (!m_objRight[(int)LabelType.Account].activeSelf)
        {
            Prompt((int)LabelType.Account, false);
            return;
        }

        // 接收到服务器的验证码
        Singleton<ServerResultManager>.Instance.SendConfirmNum(m_uiLabels[(int)LabelType.Account].text, (bool state, object datas) =>
        {
            if (state)
            {
                m_btnsendConfirmNum.collider.enabled = false;
                // Started by name because Unity's StopCoroutine with a string only stops
                // coroutines started with that same string, as UpdateUI does.
                StartCoroutine("IEAutoCodeTime");
            }
            else
            {
                // 手机号码已经被绑定
                RegisterIDErrorPrompt();
                // Re-runs the account check on the text just written, after which ShowError puts
                // the server's message over it.
                OnSubmitID();
                GetVerificationCodeResult result = datas as GetVerificationCodeResult;
                ShowError((MWKResultValue)result.ResultValue);
            }
        });
    }

    // 提交注册验证
    protected virtual void Register()
    {
        // Starts at 5 and drops by one for each field whose right marker shows. Any field that has
        // not passed keeps it above zero and blocks the request; for example, four passes leave 1.
        int count = (int)LabelType.VerificationCode + 1;
        for (int i = 0; i <= (int)LabelType.VerificationCode; i++)
        {
            if (!m_objRight[i].activeSelf)
            {
                // A field that has not passed is forced to failed, so hidden or untouched fields
                // now show red.
                m_objError[i].SetActive(false);
                Prompt(i, false);
                continue;
            }
            else
            {
                count--;
            }
        }

        if (count > 0)
        {
            return;
        }

        // 向服务器发送注册信息
        // 用户，密码，昵称
        Singleton<ServerResultManager>.Instance.RegisterUser(m_uiLabels[(int)LabelType.Account].text,
                                                                m_uiLabels[(int)LabelType.Password].text,
                                                                m_uiLabels[(int)LabelType.VerificationCode].text,
                                                                m_uiLabels[(int)LabelType.nickName].text, 
                                                                (bool state, object datas) =>
        {
            if (state)
            {
                // Sets both first-entry flags to 1. The saved account and password are read from
                // the fields at the time of the reply.
                PlayerPrefs.SetInt("FirstEnterGameSet", 1);
                PlayerPrefs.SetInt("FirstEnterGame", 1);
                SaveLocalDataManager.Instance.SaveLoginAccount(m_uiLabels[(int)LabelType.Account].text);
                SaveLocalDataManager.Instance.SaveLoginPassword(m_uiLabels[(int)LabelType.Password].text);
                ChangeUIInterfaceBack();
            }
            else
            {
                // 失败
                CreateAccountResult result = datas as CreateAccountResult;
                // With no result object, the failure shows nothing.
                if (result == null)
                {
                    return;
                }
                else
                {
                    ShowError((MWKResultValue)result.ResultValue);
                }
            }
        });
    }

    private void GetNickName()
    {
        // A generated name is marked right directly, without the sensitive-word and CheckNickName
        // checks that OnSubmitUserName runs.
        string newName = UIManage.m_UIManageInstance.GetplayerNickName();

        m_uiLabels[(int)LabelType.nickName].text = newName;
        Prompt((int)LabelType.nickName, true);
    }
}
