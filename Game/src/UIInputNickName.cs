/*
 * Handles first-time nickname entry. A button fills the label with a nickname from UIManage, and
 * the next-step action runs ToServer. ToServer checks the name for emptiness, length and sensitive
 * words, showing any error in the label, then sets the name on the server. Only after that
 * succeeds does it log the actor in. A successful login marks first entry done, may play the story
 * movie and opens the main game.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class UIInputNickName : UIBasic
{
    public const int SENSITIVE_WORD_MESSAGE = 44;

    public UILabel m_labUserName;
    public NguiButton m_btnGetNickName;

    protected override void Start()
    {
        base.Start();
        InitNguiBtn(m_btnGetNickName, "GetNickName");
    }

    void Update()
    {

    }

    protected override void ChangeUIInterfaceNext()
    {
        base.ChangeUIInterfaceNext();
        ToServer();
    }

    private void ToServer()
    {
        string userName = m_labUserName.text;

        if (string.IsNullOrEmpty(userName))
        {
            m_labUserName.text = "昵称不能为空!";
            return;
        }

        int len = userName.Length;
        // Both bounds are inclusive: only lengths below the minimum or above the maximum are
        // rejected.
        if (len < DataSetting.MIN_NICKNAME_LENGTH || len > DataSetting.MAX_NICKNAME_LENGTH)
        {
            m_labUserName.text = "昵称在2位到6位之间！";
            return;
        }
        string sensitiveWord = string.Empty;
        // On a hit, sensitiveWord holds the matched word, which is put into the system text and
        // shown both in the label and in a message box.
        if (!UIManage.m_UIManageInstance.CheckSensiveIsSafe(m_labUserName.text, out sensitiveWord))
        {
            string message = string.Format(ConstDataHelp.GetSystemText(SENSITIVE_WORD_MESSAGE, sensitiveWord));
            m_labUserName.text = message;
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, message, "确认", null, MessageBoxManager.MessageType.Normal);
            return;
        }

        Singleton<ServerResultManager>.Instance.SetUserName(userName, (bool state, object datas) =>
        {
            if (state)
            {
                // Login is requested only after the server accepts the name; a failure at either
                // step leaves the screen as it is.
                Singleton<ServerResultManager>.Instance.ActorLogin((bool state2, object datas2) =>
                {
                    if (state2)
                    {
                        PlayerPrefs.SetInt("FirstEnterGameSet", 1);
                        // The story movie plays only when the guide is on and music is enabled;
                        // the player can skip it with any input.
                        if (MainManage.GuideSwitchOn() && CmBillingAndroid.Instance.IsMusicEnabled())
                        {
                            Handheld.PlayFullScreenMovie("StoryBackground.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
                        }
                        UIManage.m_UIManageInstance.SelectUI(ViewState.UIMainGame);
                    }
                });
            }
        });
    }

    private void LogOutAccount()
    {
        Debug.Log("LogOutAccount");
        UIManage.m_UIManageInstance.SelectUI(ViewState.UISimpleLogin);
    }

    private void GetNickName()
    {
        string userName = UIManage.m_UIManageInstance.GetplayerNickName();
        m_labUserName.text = userName;

    }


}
