/*
 * Runs the login screen. When the screen is shown it restores any remembered account and password
 * from PlayerPrefs, and it lets the player toggle whether each one is remembered. Login goes
 * either through the typed credentials or through a call that sends none. Both paths hand off to
 * the server result manager, whose callback routes to the nickname screen when hasActor is false
 * and into the game otherwise. EnterGame writes the remember choices back to PlayerPrefs before
 * choosing a ranking screen or the main game, and UpdateUI and ResetUI swap the background as the
 * screen is entered and left.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class UIUserLogin : UIBasic
{
    public UILabel m_labaccount;
    public UILabel m_labpassword;

    private string m_strUserName;
    private string m_strUserPassWord;

    public NguiButton m_btnLoginUser;
    public NguiButton m_btnRegisterUser;

    private bool m_brememberacc;
    private bool m_brememberpassword;
    public NguiButton m_btnreAccount;
    public NguiButton m_btnrePassword;
    public GameObject m_objreAccount;
    public GameObject m_objrePassword;

    public GameObject m_objLogo;
    public GameObject m_objVersions;

    public NguiButton m_btnmemberLogin;

    public Material m_matStartGameBk;
    public UITexture m_texGameBk;
    public Material m_matCommandBk;

    /// <summary>
    /// Each button is registered with the name of its handler method below, so each string must
    /// match that method's name.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        InitNguiBtn(m_btnLoginUser, "ResponseUserLogin");
        InitNguiBtn(m_btnRegisterUser, "ResponseUserRegister");
        InitNguiBtn(m_btnreAccount, "PressRememberAccount");
        InitNguiBtn(m_btnrePassword, "PressRememberPassWord");
        InitNguiBtn(m_btnmemberLogin, "MemberLogin");
    }

    protected override void ChangeUIInterfaceBack()
    {
        base.ChangeUIInterfaceBack();
    }

    protected override void ChangeUIInterfaceNext()
    {
    }

    /// <summary>
    /// Turns masking back on for the password label in any frame where it is off, so an unmasked
    /// state lasts at most one frame.
    /// </summary>
    void Update()
    {
        if (!m_labpassword.password)
        {
            m_labpassword.password = true;
        }
    }

    // 账户登录
    private void ResponseUserLogin()
    {
        OrdinaryLogin();
    }

    // 跳过账户登录的会员登录
    private void MemberLogin()
    {
        // No credentials are sent. Only a true state moves on, and hasActor then decides between
        // entering the game and creating a nickname.
        Singleton<ServerResultManager>.Instance.UserLogin((bool state, object datas) =>
            {
                if (state)
                {
                    if (Singleton<ServerResultManager>.Instance.hasActor)
                    {
                        EnterGame();
                    }
                    else
                    {
                        EnterUINickName();
                    }
                }
            });
    }

    // 进入昵称界面
    void EnterUINickName()
    {
        UIManage.m_UIManageInstance.SelectUI(ViewState.UIInputNickName);
    }

    // 进入忘记密码界面
    void OpenForgetPasswordUI()
    {

    }

    /// <summary> 
    /// 账户登录
    /// </summary>
    void OrdinaryLogin()
    {
        // 账户，密码用于返回
        m_strUserName = m_labaccount.text;
        m_strUserPassWord = m_labpassword.text;

        // Uses the register screen's rule of at least 6 characters that pass IsNumAndEnCh. A
        // failing password shows prompt 31 and sends no request.
        if (!UIManage.m_UIManageInstance.m_UIUserRigister.IsCorrectPassWord(6, m_strUserPassWord))
        {
            MainManage.GetServerData().OpenPrompBoxBounce(31, 0);
            return;
        }
        
        // The callback routes on hasActor alone, without reading state.
        Singleton<ServerResultManager>.Instance.UserLogin(m_strUserName, m_strUserPassWord, (bool state, object datas) =>
        {
            if (Singleton<ServerResultManager>.Instance.hasActor)
            {
                EnterGame();
            }
            else
            {
                EnterUINickName();
            }
        });
    }

    void EnterGame()
    {
        // Saves or clears the stored credentials first, so the remember choices are written only
        // when the game is entered.
        RememberAccount();
        RememberPassword();

        // On the day's first login a ranking screen is shown instead of the main game, and
        // IsShowLastWeekRank picks which one.
        if (SingletonSystem<GameData>.Instance.IsDayFirstLogin())
        {
            if (SingletonSystem<GameData>.Instance.IsShowLastWeekRank())
            {
                UIManage.m_UIManageInstance.SelectUI(ViewState.UIResultsThisWeek);
            }
            else
            {
                UIManage.m_UIManageInstance.SelectUI(ViewState.UIRanklistLastWeek);
            }
        }
        else
        {
            UIManage.m_UIManageInstance.SelectUI(ViewState.UIMainGame);
        }
    }

    /// <summary>
    /// 更新账户密码
    /// </summary>
    void UpdateAccountAndPassWord()
    {
        // An empty stored string leaves the remember flag and check mark as they were. A stored
        // value turns remembering on and fills the field.
        m_strUserName = PlayerPrefs.GetString("account");
        if (m_strUserName != string.Empty)
        {
            m_brememberacc = true;
            m_objreAccount.SetActive(true);
            m_labaccount.text = m_strUserName;
        }
        m_strUserPassWord = PlayerPrefs.GetString("password");
        if (m_strUserPassWord != string.Empty)
        {
            m_brememberpassword = true;
            m_objrePassword.SetActive(true);
            m_labpassword.text = m_strUserPassWord;
        }
        // Masking is set after the field is filled, so a restored password appears hidden.
        m_labpassword.password = true;
    }

    /// <summary>
    /// 记住账户
    /// </summary>
    void RememberAccount()
    {
        // When remembering is off, the key is overwritten with an empty string, which
        // UpdateAccountAndPassWord reads as nothing saved.
        if (m_brememberacc)
        {
            m_strUserName = m_labaccount.text;
            PlayerPrefs.SetString("account", m_strUserName);
        }
        else
        {
            PlayerPrefs.SetString("account", string.Empty);
        }
    }

    /// <summary>
    /// 记住密码
    /// </summary>
    void RememberPassword()
    {
        if (m_brememberpassword)
        {
            m_strUserPassWord = m_labpassword.text;
            PlayerPrefs.SetString("password", m_strUserPassWord);
        }
        else
        {
            PlayerPrefs.SetString("password", string.Empty);
        }
    }

    //记住账户
    void PressRememberAccount()
    {
        // Keeps the flag and its check mark in step by changing both together.
        if (m_brememberacc)
        {
            m_brememberacc = false;
            m_objreAccount.SetActive(false);
        }
        else
        {
            m_brememberacc = true;
            m_objreAccount.SetActive(true);
        }
    }

    //记住密码
    void PressRememberPassWord()
    {
        if (m_brememberpassword)
        {
            m_brememberpassword = false;
            m_objrePassword.SetActive(false);
        }
        else
        {
            m_brememberpassword = true;
            m_objrePassword.SetActive(true);
        }
    }

    //进入注册界面
    void ResponseUserRegister()
    {

        UIManage.m_UIManageInstance.SelectUI(ViewState.UIUserRigister);

    }

    #region 返回

    /// <summary>
    /// Runs each time the screen is shown. It restores saved credentials, sets the start background
    /// at a 520 by 1044 scale and starts the network connection, then unloads unused assets and
    /// forces a garbage collection.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        m_objVersions.SetActive(true);

        UpdateAccountAndPassWord();

        m_texGameBk.material = m_matStartGameBk;
        m_texGameBk.transform.localScale = new Vector3(520, 1044, 1);

        UIManage.m_UIManageInstance.m_UIServerData.NetWorkConnect();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Sets both flags to true and then calls the toggles, which flip them back to false and hide
    /// both check marks. The given credentials stay in the fields but are not remembered.
    /// </summary>
    public void SetUserNameAndPassword(string username, string password)
    {
        m_labaccount.text = username;
        m_labpassword.text = password;
        m_brememberacc = true;
        m_brememberpassword = true;
        PressRememberAccount();
        PressRememberPassWord();
    }

    /// <summary>
    /// Switches to the shared background at a 720 by 1280 scale and hides the prompt box and logo
    /// as the screen is left.
    /// </summary>
    public override void ResetUI()
    {
        base.ResetUI();
        m_objVersions.SetActive(false);
        UIManage.m_UIManageInstance.m_UIPromptBounced.gameObject.SetActive(false);
        m_objLogo.SetActive(false);

        m_texGameBk.material = m_matCommandBk;
        m_texGameBk.transform.localScale = new Vector3(720, 1280, 1);

        CancleEvent();
    }

    protected override void CancleEvent()
    {
    }

    public void ResetThisUI()
    {
        UIManage.m_UIManageInstance.m_UIPromptBounced.gameObject.SetActive(false);
        CancleEvent();
    }
    #endregion
}
