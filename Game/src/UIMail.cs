/*
 * Mail window with four tabs, one for each MailStyle. Choosing a tab calls ChangeTag, which stores
 * the style and calls UpdateData. UpdateData refreshes the new-mail badge on each tab, reloads the
 * list for the current style, and refreshes the money labels. A bulk button claims all
 * friend-message and system mails or accepts all friend invites, and it is hidden for sale
 * notices. Tab arrays are indexed by the MailStyle value cast to int.
 */
using Dravalix;
using System.Collections.Generic;
using UnityEngine;

public class UIMail : UIList{

	// init and destroy----------------------------------------------------------------------------
   
    public UICheckBoxText[] mTagButton;
    public GameObject[] m_objMailNum;
    public UILabel[] m_labMailNum;
    public NguiButton m_btndestroyAllMails;
    public UILabel m_labdestroyBtntext;

    /// <summary>
    /// ChangeTag reloads only when the requested style differs from this field, and All is its
    /// starting value.
    /// </summary>
    private MailStyle mCurrentMailStyle = MailStyle.All;

    private void Awake() {
        coinLabel.text = string.Empty;
        diamondLabel.text = string.Empty;
        epLabel.text = string.Empty;
        epMaxLabel.text = string.Empty;

        // Array positions must equal the MailStyle integers, because ChangeTag, Refresh and
        // UpdateData index these arrays by the cast style.
        mTagButton[0].ResponseOnClickEvent += UpdateSALENoticesUI;
        mTagButton[1].ResponseOnClickEvent += UpdatefriendInformationUI;
        mTagButton[2].ResponseOnClickEvent += UpdateSystemMail;
        mTagButton[3].ResponseOnClickEvent += UpdatefriendConfirm;

        // Binds the bulk button to ClickDestroyButton by its method name as a string, so renaming
        // that method breaks the binding.
        InitNguiBtn(m_btndestroyAllMails, "ClickDestroyButton");
        this.InitButton();
        SingletonSystem<GameData>.Instance.OnValueChanged += InitMoneyBag;
    }

    public void OnDestroy() {
        SingletonSystem<GameData>.Instance.OnValueChanged -= InitMoneyBag;
    }

    public override void ResetUI()
    {
        base.ResetUI();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        UIManage.m_UIManageInstance.SetCDW(coinLabel, diamondLabel, epLabel, epMaxLabel);
        ChangeTag(MailStyle.Sale);
    }
	// 交易信息
    private void UpdateSALENoticesUI()
    {
        ChangeTag(MailStyle.Sale);
    }

	// 好友信息
    private void UpdatefriendInformationUI()
    {
        ChangeTag(MailStyle.FriendMessage);
    }

    private void UpdateSystemMail()
    {
        ChangeTag(MailStyle.System);
    }

    private void UpdatefriendConfirm()
    {
        ChangeTag(MailStyle.FriendInvite);
    }

    // 反馈请求的数据-------------------------------------------------------------------------------
	public void UpdateData()
	{
        // Each tab's badge shows only when that style has more than zero new mails, and its label
        // shows the count.
        for (int tagIndex = 0; tagIndex < 4; tagIndex++)
        {
            int n_count = SingletonSystem<GameData>.Instance.GetMailNewCount((MailStyle)tagIndex);
            m_objMailNum[tagIndex].SetActive(n_count > 0);
            m_labMailNum[tagIndex].text = n_count.ToString();
        }
        Refresh(mCurrentMailStyle);

        InitMoneyBag();
	}

	// 事件处理行为---------------------------------------------------------------------------------
    private void ChangeTag(MailStyle style)
    {
        // The box is checked before the equality test, so re-clicking the current tab keeps it
        // checked without reloading.
        mTagButton[(int)style].isChecked = true;

        if (mCurrentMailStyle == style)
            return;

        mCurrentMailStyle = style;
        UpdateData();

        MoveToTop();
    }
	
	private void Refresh(MailStyle style)
	{
        // Check Button
        for (int i = 0; i != mTagButton.Length; ++i)
        {
        	// Exactly the tab for the given style ends up checked and all others are unchecked.
        	mTagButton[i].isChecked = i == (int)style;
        }

        // Set List
        int n_count = SingletonSystem<GameData>.Instance.GetMailCount(style);
        // Shown when the style has mails, but the Sale case below then hides it again, so this
        // step has to come before the switch.
        m_btndestroyAllMails.gameObject.SetActive(n_count > 0);

        dataList = SingletonSystem<GameData>.Instance.GetMailList(style);

        switch (style)
        {
            case MailStyle.Sale:
                m_btndestroyAllMails.gameObject.SetActive(false);
                break;
            case MailStyle.FriendMessage:
            case MailStyle.System:
                m_labdestroyBtntext.text = "全部领取";
                break;
            case MailStyle.FriendInvite:
                m_labdestroyBtntext.text = "全部添加";
                break;
        }
	}

    /// <summary>
    /// Sends one request per mail in the current list. All the callbacks share one counter, so the
    /// k-th successful reply starts the wait-update on list item k. Nothing is sent for Sale.
    /// </summary>
    void ClickDestroyButton()
    {
        List<MailItemData> n_listMailItemData = SingletonSystem<GameData>.Instance.GetMailList(mCurrentMailStyle);

        switch (mCurrentMailStyle)
        {
            case MailStyle.Sale:
                break;
            case MailStyle.FriendMessage:
            case MailStyle.System:
                int index = 0;
                for (int i = 0; i < n_listMailItemData.Count; ++i)
                {
                    Singleton<ServerResultManager>.Instance.UseMail(mCurrentMailStyle, n_listMailItemData[i].mail.SequenceID,
                        (state, ds) =>
                        {
                            if (state)
                            {
                                (listItems[index] as MailItem).StartWaitUpdate();
                                index++;
                            }
                        });
                }
                break;
            case MailStyle.FriendInvite:
                int index2 = 0;
                for (int i = 0; i < n_listMailItemData.Count; ++i)
                {
                    Singleton<ServerResultManager>.Instance.ConfirmFriend(n_listMailItemData[i].inviteData.PID, true,
                        (state, ds) =>
                        {
                            if (state)
                            {
                                (listItems[index2] as MailItem).StartWaitUpdate();
                                index2++;
                            }
                        });
                }
                break;
        }
    }

    private void InitMoneyBag()
    {
        // Also runs on every game-data change through the subscription made in Awake.
        UIManage.m_UIManageInstance.RefreshCDW(coinLabel, diamondLabel, epLabel, epMaxLabel);
    }
}
