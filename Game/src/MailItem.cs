/*
 * Mailbox list row for four mail styles: system, friend, notice and friend invite. Redraw picks
 * the title, time, subtitle, reward count and icon by style from the bound MailItemData. A click
 * opens a message box whose buttons lead to a server call (claim the mail, accept or refuse an
 * invite) or, for notices, a local read mark. After a successful server call the row slides out,
 * and the owning UIMail list reloads its data before the row redraws.
 */
using UnityEngine;
using System.Collections;

using System;
using Dravalix.MWKShareLib;

public class MailItem : UIListItem
{
	public NguiButton m_btnselfOpenMail;
	/// <summary>
	/// Re-read from data on each Redraw and handler call, since the row may be rebound to another
	/// mail.
	/// </summary>
	private MailItemData mailData;

	public UILabel m_labmailTitle;
	public GameObject m_objnewMail;
	public UILabel m_labmailTime;
	public UILabel m_labmailsubtopic;
	public UILabel m_labrewardNum;
    /// <summary>
    /// Parent of a lazily created EquipItem that is shown only for card-reorganize mails.
    /// </summary>
    public Transform equipParent;	

    public UITexture m_texmailtitle;
    public UISprite m_texIcontitle;
	public Material m_matnotice;

    private EquipItem mEquipItem;

    /// <summary>
    /// Slide-out time; WaitUpdate waits this plus 0.2 seconds before reloading the list.
    /// </summary>
    public const float REMOVE_MAIL_SECONDS = 0.2f;
	
	void Awake()
	{
		InitNguiBtn(m_btnselfOpenMail, "ClickButton");
	}
		
	public override void OnDelete()
    {
		base.OnDelete();		
	}
	
	public override void Redraw()
    {
		base.Redraw();	
		mailData = data as MailItemData;

		// The new-mail marker shows until the status reads as read.
		m_objnewMail.gameObject.SetActive(!(mailData.status.IsRead));
        // Hidden by default and shown again only in the card-reorganize branch, so a reused row
        // doesn't keep an old equipment cell.
        equipParent.gameObject.SetActive(false);
		
		if(mailData.status.mailStyle == MailStyle.SystemMail)
        {
			m_labmailTitle.text = mailData.mail.TitleString;
			m_labmailTime.text  = UIHelper.GetBeforeTimeString(mailData.mail.CreateTime);
			m_labmailsubtopic.text = "[" + GetSubTitle(mailData.status.mailStyle) + "]";

            // For this mail type the FromPID field is used as the equipment settings key, and the
            // equipment cell replaces both icon routes.
            if (mailData.mail.Type == MailData.MailType.CardReorganizeAccept)
            {
                m_texmailtitle.material = null;
                m_texIcontitle.alpha    = 0;
                if(mEquipItem == null)
                {
                    // Created once per row and reused on later redraws.
                    mEquipItem = UIManage.m_UIManageInstance.GreateEquipItem(equipParent);
                }
                m_labrewardNum.text = string.Empty;
                EQUIP_ITEM_SETTING setting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>((int)ConstTableID.EQUIP_ITEM_SETTING, mailData.mail.FromPID);
                mEquipItem.SetData(setting);
                equipParent.gameObject.SetActive(true);

                // The subtitle shows the equipment's name in place of "[系统]".
                m_labmailsubtopic.text = ConstDataHelp.GetUIText(setting.n_NAME);
            }
            else if (mailData.mail.Annex.Num > 0)
            {
                // An annex count of 5 shows "+5" with the annex icon.
                m_labrewardNum.text = "+" + mailData.mail.Annex.Num;
                SetIcon(mailData.mail.Annex);
            }            
            else
            {
                m_labrewardNum.text = string.Empty;
                // Without an annex the generic mail material shows and the sprite is made
                // invisible.
                m_texmailtitle.material = MainManage.GetAssetManager().mailMaterial;
                m_texIcontitle.alpha    = 0;
            }
            
        }
        else if (mailData.status.mailStyle == MailStyle.FriendMail)
        {
            m_labmailTitle.text = mailData.mail.TitleString;
            m_labmailTime.text = UIHelper.GetBeforeTimeString(mailData.mail.CreateTime);
            m_labmailsubtopic.text = mailData.mail.FromActorName;
            if (mailData.mail.Annex.Num > 0)
            {
                m_labrewardNum.text = "+" + mailData.mail.Annex.Num;
                SetIcon(mailData.mail.Annex);
            }
            else
            {
                m_labrewardNum.text = string.Empty;
                m_texmailtitle.material = MainManage.GetAssetManager().mailMaterial;
                m_texIcontitle.alpha = 0;
            }
        }
        else if (mailData.status.mailStyle == MailStyle.NoticeMail)
        {
            m_labmailTitle.text = mailData.noticData.Title;
            m_labrewardNum.text = string.Empty;

            // Notices show their validity window as a start date and an end date on two lines.
            m_labmailTime.text = "开始日期" + mailData.noticData.CreateTime.ToString("yyyy-MM-dd") 
                               + "\n截止日期" + mailData.noticData.ValidTime.ToString("yyyy-MM-dd");
            m_labmailsubtopic.text = "[" + GetSubTitle(mailData.status.mailStyle) + "]";
            m_texmailtitle.material = m_matnotice;
            m_texIcontitle.alpha = 0;
        }
        else if (mailData.status.mailStyle == MailStyle.InviteMail)
		{
			m_labmailTitle.text	  = "好友添加邀请";
			m_labrewardNum.text   = string.Empty;

			m_labmailTime.text 	  = string.Empty;
			m_labmailsubtopic.text = mailData.inviteData.Name;
            // Invites show the sender's role icon and have no time or reward.
            m_texmailtitle.material = MainManage.GetAssetManager().GetRoleIconMaterial(mailData.inviteData.RoleID);
            m_texIcontitle.alpha = 0;
		}
	}
	
	void ClickButton()
	{
		// Claim dialogs say "领取" when there is an annex with a count and "确认" otherwise; system
		// mail uses the scrolling text box and friend mail the normal one.
		if(mailData.status.mailStyle == MailStyle.SystemMail)
		{
           string title = string.Empty;
           if(mailData.mail.Annex != null && mailData.mail.Annex.Num > 0)
           {
               title = "领取";
           }
           else
           {
               title = "确认";
           }

           MainManage.GetMessageBoxManager().AddNewMessage(mailData.mail.TitleString, mailData.mail.Message, title, ClickContentOKButton, MessageBoxManager.MessageType.ScrollText);
		}
        else if(mailData.status.mailStyle == MailStyle.FriendMail)
        {
            string title = string.Empty;
            if(mailData.mail.Annex != null && mailData.mail.Annex.Num > 0)
            {
                title = "领取";
            }
            else
            {
                title = "确认";
            }

            MainManage.GetMessageBoxManager().AddNewMessage(mailData.mail.TitleString, mailData.mail.Message, title, ClickContentOKButton, MessageBoxManager.MessageType.Normal);
        }
		else if(mailData.status.mailStyle == MailStyle.NoticeMail)
		{
            MainManage.GetMessageBoxManager().AddNewMessage(mailData.noticData.Title, mailData.noticData.Text, "确认", ClickContentOKButton, MessageBoxManager.MessageType.ScrollText);
		}
		else if(mailData.status.mailStyle == MailStyle.InviteMail)
		{
			string message = "LV.{0}{1}想要与你成为好友！";
			message = ConstDataHelp.ParseString(message, mailData.inviteData.Level, mailData.inviteData.Name);
			// Button order matches action order: refuse, then accept.
			MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, message, new string[] { "拒绝", "确认" }, new Action[] { ClickContentNotAgreeButton, ClickContentAgreeButton }, MessageBoxManager.MessageType.Normal);
		}
	}
	

	void ClickContentOKButton()
	{
        // Re-read from data so the action uses the mail bound at click time.
        mailData = data as MailItemData;
		if(mailData.status.mailStyle == MailStyle.SystemMail || mailData.status.mailStyle == MailStyle.FriendMail)
		{
           // The server consumes the mail; only on success does the row animate out and the list
           // reload.
           Singleton<ServerResultManager>.Instance.UseMail(mailData.status.mailStyle, mailData.status.SeqID, (bool state, object datas)=>
            {
                if(state)
                {
                    StartWaitUpdate();
                }
            });
		}
        else if(mailData.status.mailStyle == MailStyle.NoticeMail)
        {
            // Notices are marked read locally, then the list and the row refresh without
            // animation.
            SingletonSystem<GameData>.Instance.ReadMail(mailData.status.mailStyle, mailData.status.SeqID);
            ((UIMail)viewList).UpdateData();
            Redraw();
        }
	}

    public void StartWaitUpdate()
    {
        StartCoroutine(WaitUpdate());
    }

    private IEnumerator WaitUpdate()
    {
        // An inactive row can't run the coroutine's tween, so it skips straight to the reload.
        if(gameObject.activeInHierarchy)
        {
            Vector3 pos = gameObject.transform.localPosition;
            // Slides the row left to x = -600 over 0.2 s, then waits 0.4 s so the tween finishes
            // before the list rebuilds.
            TweenPosition.Begin(gameObject, REMOVE_MAIL_SECONDS, new Vector3(-600, pos.y, pos.z));
            yield return new WaitForSeconds(REMOVE_MAIL_SECONDS + 0.2f);
        }
        ((UIMail)viewList).UpdateData();
        Redraw();        
    }
    
    void ClickContentAgreeButton()
    {
        mailData = data as MailItemData;
        // Accepts the invite; a full friend list or an existing friendship still removes the
        // invite row, while other failures leave it in place.
        Singleton<ServerResultManager>.Instance.ConfirmFriend(mailData.inviteData.PID, true, (bool state, object datas) =>
        {
            if (state)
            {
                StartWaitUpdate();
            }
            else
            {
                ConfirmFriendResult result = datas as ConfirmFriendResult;
                if (result.ResultValue == ConfirmFriendResult.ResultType.FriendListFull || result.ResultValue == ConfirmFriendResult.ResultType.AlreadyFriend)
                {
                    StartWaitUpdate();
                }
            }
        });
    }

    void ClickContentNotAgreeButton()
    {
        mailData = data as MailItemData;
        // Refusing uses the same reply handling as accepting, with false as the decision.
        Singleton<ServerResultManager>.Instance.ConfirmFriend(mailData.inviteData.PID, false, (bool state, object datas) =>
        {
            if (state)
            {
                StartWaitUpdate();
            }
            else
            {
                ConfirmFriendResult result = datas as ConfirmFriendResult;
                if (result.ResultValue == ConfirmFriendResult.ResultType.FriendListFull || result.ResultValue == ConfirmFriendResult.ResultType.AlreadyFriend)
                {
                    StartWaitUpdate();
                }
            }
        });
    }
	
	/// <summary>
	/// Each branch picks one of two icon routes, a material on the texture or a sprite name on the
	/// sprite, and blanks the other by clearing the material or setting alpha 0; an unmatched type
	/// leaves the icon as it was.
	/// </summary>
	public void SetIcon(MailData.AnnexData annex)
	{
        if (annex.Type == MailData.ItemType.BabyBottle)
        {
            m_texmailtitle.material = null;
            m_texIcontitle.alpha    = 1;
            m_texIcontitle.spriteName = "Texture_babyBottle";
        }
        else if(annex.Type == MailData.ItemType.Exp)
        {
            m_texmailtitle.material = null;
            m_texIcontitle.alpha    = 1;
            m_texIcontitle.spriteName = "Icon_EXP_Big";
        }
		else if(annex.Type == MailData.ItemType.Diamond)
		{
            m_texmailtitle.material = MainManage.GetAssetManager().diamondMaterial;
            m_texIcontitle.alpha    = 0;
		}
		else if(annex.Type == MailData.ItemType.Coin)
		{
            m_texmailtitle.material = MainManage.GetAssetManager().coinMaterial;
            m_texIcontitle.alpha    = 0;
		}
		else if(annex.Type == MailData.ItemType.Item)
		{
            // Item ids are 1-based: ItemID 1 uses itemTextures[0].
            m_texmailtitle.material = MainManage.GetAssetManager().itemTextures[mailData.mail.Annex.ItemID - 1];
            m_texIcontitle.alpha    = 0;
		}
        else if(annex.Type == MailData.ItemType.HeadPortrait 
                || annex.Type == MailData.ItemType.Brand)
        {
            m_texmailtitle.material = null;
            m_texIcontitle.alpha    = 1;
            m_texIcontitle.spriteName = "Texture_Friend";
        }
        else if(annex.Type == MailData.ItemType.Box)
        {
            m_texmailtitle.material = null;
            m_texIcontitle.alpha    = 1;
            m_texIcontitle.spriteName = "Texture_Chest";
        }

	}
	
	/// <summary>
	/// Subtitle text per style; an unknown style gives an empty string, which Redraw shows as "[]".
	/// </summary>
	public string GetSubTitle(MailStyle style)
	{
		switch(style)
		{
			case MailStyle.NoticeMail:
				return "公告";
			case MailStyle.FriendMail:
				return "好友";
			case MailStyle.SystemMail:
				return "系统";
			case MailStyle.InviteMail:
				return "邀请";
			default:
				return string.Empty;
		}
	}	
}
