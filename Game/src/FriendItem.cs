/*
 * Ranked friend row that adds friend-point giving to the base rank display. InitFriendItem binds
 * the friend, decides whether the row is the player's own, fills the rank fields and sets the
 * send-state icons. After that, Update re-runs the cooldown text about once a second for rows that
 * aren't the player's. Giving goes from the "never sent" button to a confirm dialog whose confirm
 * calls CloseBounce; that asks the server to give points and, on success, rebinds the same friend
 * so the icons refresh.
 */
using System;
using UnityEngine;
using Dravalix.MWKShareLib;

//服务器返回的已经排好序的朋友列表
public class FriendItem : RankItem
{
    public int m_nNum;
	
	public NguiButton m_btnShowSelfInformation;
	public NguiButton m_btnGivingWater;
	public NguiButton m_btnBackGivingWater;
    public UILabel m_labPresentPowerTime;
    public UITexture m_texPlayerHead;	
    public UISprite normalBackground;
    public UISprite playerBackground;
    public NguiButton m_btnSendOnState;
    public NguiButton m_btnSendOffSendState;
    public NguiButton m_btnNeverSendState;
	public UISprite m_SendOnState;
    public UISprite m_SendOffState;
    public UISprite m_NeverSendState;
    public UISprite m_AlreadySendState;
	
	private FriendData m_curFriendData;
	/// <summary>
	/// Text id passed to GetSystemText together with the friend's name to build the confirm dialog
	/// message.
	/// </summary>
	private const int m_strgivingdialog = 39;

    /// <summary>
    /// Cooldown after a give, in seconds, derived in Awake from a setting given in hours.
    /// </summary>
    private int mGiveFriendPointTimeSeconds;
    private float lastUpdateTime;//上一次更新时间
	
	void Awake()
	{
		// Each button is given this object and a handler name as a string, so renaming a handler
		// means changing its string here too.
		InitBtn(m_btnShowSelfInformation, "EnterPlayerInformation", gameObject);
		InitBtn(m_btnSendOnState, "ClickSendOnButton", gameObject);
		InitBtn(m_btnSendOffSendState, "ClickSendOffButton", gameObject);
		InitBtn(m_btnNeverSendState, "ClickNeverSendButton", gameObject);
        InitBtn(m_btnBackGivingWater, "CloseBounce", gameObject);

        int value = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.GiveFriendPointTime);
        // Hours to seconds: a setting of 24 gives 86400.
        mGiveFriendPointTimeSeconds = value * 60 * 60;//相差几个小时
	}

    void Update()
    {
        // Throttled to once a second of real time so the cooldown text isn't rebuilt every frame;
        // the own row has no cooldown to show.
        if(!m_bIsMe && Time.realtimeSinceStartup - lastUpdateTime > 1)
        {
            lastUpdateTime = Time.realtimeSinceStartup;
            ResetTime();
        }
    }

    void EnterPlayerInformation()
    {
        UIManage.m_UIManageInstance.m_UIPlayerInformation.InitPlayerInformation(m_curFriendData, m_nNum, false);

        UIManage.m_UIManageInstance.SelectUI(ViewState.UIPlayerInformation, false);
    }

	public void InitFriendItem(FriendData friendData, int nNum)
	{
		m_curFriendData = friendData;
		m_nNum 		    = nNum;
		// Must be set before InitRankItem, which reads m_bIsMe to color the name.
		m_bIsMe = m_curFriendData.PID == SingletonSystem<GameData>.Instance.ActorData.PID;
		
		m_texPlayerHead.material = MainManage.GetAssetManager().GetRoleIconMaterial(m_curFriendData.RoleID);
   
		InitRankItem(m_curFriendData, true, m_nNum);
        normalBackground.gameObject.SetActive(!m_bIsMe);
        playerBackground.gameObject.SetActive(m_bIsMe);
		
		RefreshFriendPoint();
	}

    private void ResetTime()
    {
        if(m_curFriendData == null)
        {
            return;
        }
        TimeSpan span = new TimeSpan();
        // Cooldown is measured on server time from the last send time; span receives the time
        // left, which is zero or less once the cooldown is over.
        string str = UIHelper.GetColdDownTime(Singleton<ServerTimeSystem>.Instance.ServerTime, m_curFriendData.SendFPTime, mGiveFriendPointTimeSeconds, out span);
        m_labPresentPowerTime.text = str;
        // Time left means points were already given, so the sent icon and countdown show;
        // otherwise the give button is shown.
        if(span.TotalMilliseconds > 0)
        {
            m_AlreadySendState.gameObject.SetActive(true);
            m_labPresentPowerTime.gameObject.SetActive(true);
        }
        else
        {
            m_NeverSendState.gameObject.SetActive(true);
            m_labPresentPowerTime.gameObject.SetActive(false);
        }
    }

	void RefreshFriendPoint()
	{
        if (m_curFriendData == null)
            return;
        // All four state icons are hidden first so that only the one chosen below is visible.
        m_SendOnState.gameObject.SetActive(false);
        m_SendOffState.gameObject.SetActive(false);
        m_NeverSendState.gameObject.SetActive(false);
        m_AlreadySendState.gameObject.SetActive(false);
		if(m_bIsMe)
		{
            // The own row only gets the on/off toggle, starting in the on state.
            m_SendOnState.gameObject.SetActive(true);
			return;
		}

        //今天是否已经送过友情点
        int value = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.TIME_CAN_SEND_FP);		
        // Compares local time with the last send time in minutes; with a limit of 1440 and a send
        // 30 minutes ago, the sent icon shows.
        if((DateTime.Now - m_curFriendData.SendFPTime).TotalMinutes < value)
        {
            m_AlreadySendState.gameObject.SetActive(true);
        }        
        else
        {
            m_NeverSendState.gameObject.SetActive(true);
        }


	}
	
	void InitBtn(NguiButton btn, string methodName, GameObject objTar)
	{
		if(btn != null)
		{
			btn.m_objTarget = objTar;
			btn.m_strOnClick = methodName;
			btn.gameObject.SetActive(true);			
		}
	}
	
	void SetCollider(bool showcollider, NguiButton btn)
	{
		if(btn != null)
		{
			btn.collider.enabled = showcollider;			
		}
		else
		{
			Debug.Log("btn 还没有赋值!");
		}
	}
	
	void CloseBounce()
	{		      
        // Runs from the dialog's confirm button; the server reply comes back to DelgiveWater.
        Singleton<ServerResultManager>.Instance.GiveFriendPoint(m_curFriendData.PID, DelgiveWater);
	}

    void DelgiveWater(bool state, object datas)
    {
        if (state)
        {
            // Rebinding refreshes the icons and rank fields from m_curFriendData.
            InitFriendItem(m_curFriendData, m_nNum);
            RefreshFriendPoint();
        }
    }

    void ClickSendOnButton()
    {
        // The on/off pair only swaps which icon is visible; no server call is made.
        m_SendOnState.gameObject.SetActive(false);
        m_SendOffState.gameObject.SetActive(true);
    }

    void ClickSendOffButton()
    {
        m_SendOnState.gameObject.SetActive(true);
        m_SendOffState.gameObject.SetActive(false);
    }

    void ClickNeverSendButton()
    {
        int point = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.GIVE_FRIEND_POINT);
        string message = ConstDataHelp.GetSystemText(m_strgivingdialog, m_curFriendData.Name);
        // Button order matches action order: cancel does nothing and confirm gives points; point
        // is the amount shown in the dialog.
        MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, message, new string[] { "取消", "确定" }, new Action[] { null, CloseBounce }, MessageBoxManager.PointType.FriendPoint, point, MessageBoxManager.MessageType.GivePoint);
    }
}
