/*
 * Runs the main lobby screen. Awake binds its buttons to navigation calls on UIManage and
 * subscribes UpdateData to GameData.OnValueChanged; OnDestroy removes that subscription. Update
 * works on timers: it refreshes the currency labels every CheckCDWTime seconds, asks the server
 * for actor data every DataSetting.UPDATE_DATA_INTERVAL, shows the energy countdown during a long
 * press and ticks the online reward countdown. mEnterUIGambling is raised once the gambling bounce
 * has opened and cleared by CloseGamblingBounce; while it is set, Update returns early. The online
 * reward fields are shared by the label tick, the reward button and the click-anywhere handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Dravalix;
using Dravalix.MWKShareLib;

public class UIMainGame : UIBasic
{
	#region 参数定义
	/// <summary>
	/// Text IDs passed to ConstDataHelp.GetSystemText; the text at EP_TIME_INFO_FORMAT is formatted
	/// with minutes and seconds.
	/// </summary>
	const int EP_TIME_INFO_FORMAT = 28;
	const int FULL_EP_MESSAGE = 29;

	/// <summary>
	/// A press on epInfoClick must last longer than this, measured with Time.time, before the
	/// energy info panel appears.
	/// </summary>
	const float LONGPRESS_SECONDS = 0.5f;
	const float CheckCDWTime = 10;
	/// <summary>
	/// Once ExtraData.OnlineRewardStep reaches this value, UpdateOnlineRewardLabel hides the online
	/// reward button.
	/// </summary>
	const int MAX_ONLINEREWARD_NUM = 15;
	
	
	
	public NguiButton addCoinButton;
	public NguiButton addDaimondButton;
	public NguiButton addBabyBottleButton;	
	public NguiButton openGamblingButton;
	
	public UILabel coinLabel;
	public UILabel daimondLabel;
	public UILabel EPLabel;
	public UILabel maxEPLabel;
	public UILabel friendPointLabel;
	
	public GameObject epInfoClick;
	public GameObject epInfoGroup;
	public UILabel epTimeLabel;
	
	public GameObject m_btnPet;
	public GameObject m_btnplayer;
	public GameObject m_btnEquipment;
	
	public NguiButton m_btnSign;
	public NguiButton m_btnFriendList;
	public NguiButton m_btnMail;
	public NguiButton m_btnItem;
	public NguiButton m_btnChest;
	public NguiButton m_btnQuest;
	public NguiButton m_btnFirstPay;


	public GameObject m_MailNew;
	public GameObject m_SignNew;
	public GameObject m_QuestNew;

	
	public NguiButton m_btnEntergamesetting; //游戏配置
	public NguiButton m_btnEnterGame;//单人游戏
	public NguiButton m_btnEnterDoubleGame;//多人游戏
	public NguiButton m_btnHelp;
	
	
	public NguiButton nameGroup;
	public GameObject nameGrayObject;
	public UILabel m_labLevel;
	public UILabel m_labName;
	
	public UIMarquee m_UIMarquee;
	
	public GameObject m_prefriendItem;
	public UIGrid m_scorllUIgrid;
	
	public UITexture m_texCurPlayer;
	public UITexture m_texCurPet;
	public UIEquipWearSpaceItem[] equipList;
	
	public NguiButton m_btnOpenGamblingBounce;
	public Animation m_aniGamblingBounce;
	public UILabel m_labFriPtCounts;
	
	public GameObject objOnlineEffect;
	public GameObject objFirstPayEffect;
	public GameObject objActionEffect;
	
	public NguiButton actionButton;
	public UIMainAction mainAction;
	
	public enum ShopType
	{	
		None,
		coin,		
		daimond,		
		EP,
	}
	public NguiButton onlineButton;
	public UILabel onlineRewardNeedTimeLab;
	public OnlineRewards onlineRewards;
	/// <summary>
	/// Table row for the next online reward step; its n_CHECKPOINT minutes, added to
	/// ExtraData.OnlineRewardTime, give the moment the reward unlocks.
	/// </summary>
	private ONLINE_REWARD onlineRewardExcleData;
	/// <summary>
	/// Becomes true when the countdown reaches zero; it stops further label ticks and makes the
	/// reward button open the claim bounce instead of the preview.
	/// </summary>
	private bool canReceiveOnlineReward;
	/// <summary>
	/// True while the reward preview scroll view is shown; it blocks reopening and lets any click
	/// close it through OnClickUI.
	/// </summary>
	private bool showScollviewOnlineReward;

	bool mIsPressEPPoint;
	float mStartPressTime;
	
	/// <summary>
	/// ResetUI sets this to 0, so the next Update refreshes the currencies at once, provided more
	/// than CheckCDWTime seconds have passed since startup.
	/// </summary>
	float mLastUpdateEPTime;
	
	/// <summary>
	/// Friend rows currently shown; they are taken from mPool and returned to it on every rebuild.
	/// </summary>
	List<GameObject> m_friendListItem = new List<GameObject>();
	GameObjectRecyclePool mPool = new GameObjectRecyclePool();
	/// <summary>
	/// Starting at minus the interval makes the first Update after startup poll the server, because
	/// any positive realtimeSinceStartup exceeds the gap.
	/// </summary>
	float mLastUpdateTime = -DataSetting.UPDATE_DATA_INTERVAL;
	
	public UIGambling mUIGambling;
	
	/// <summary>
	/// Set only by the completion callback of the opening animation, so the timed refreshes
	/// continue while the bounce is still animating open.
	/// </summary>
	private bool mEnterUIGambling = false;
	#endregion
	
	#region 引导
	/// <summary>
	/// Adds the same handlers as Awake to extra objects; because += is used, calling this twice on
	/// one object attaches each handler twice.
	/// </summary>
	public void SetGuideButton(GameObject objRole, GameObject objPet, GameObject objEquipment)
	{
		UIEventListener.Get(objPet).onClick += EnterUIBuyPet;		
		UIEventListener.Get(objRole).onClick += EnterUIBuyPlayer;			
		UIEventListener.Get(objEquipment).onClick += EnterUIEquipment;					
	}
	#endregion
	
	#region 初始化
	protected void Awake()
	{        
	    coinLabel.text      = string.Empty;
		daimondLabel.text   = string.Empty;
		EPLabel.text        = string.Empty;
		maxEPLabel.text     = string.Empty;
		
		this.InitNguiBtn(addCoinButton, "EnterCoinGameShopCenter");
		this.InitNguiBtn(addDaimondButton, "EnterDaimondGameShopCenter");
    	this.InitNguiBtn(addBabyBottleButton, "EnterEPGameShopCenter");
		this.InitNguiBtn(openGamblingButton, "OpenGamblingBounce");
		
    	
		this.InitNguiBtn(nameGroup, "ClickNameButton");
		
		
		UIEventListener.Get(m_btnPet).onClick += EnterUIBuyPet;
		UIEventListener.Get(m_btnplayer).onClick += EnterUIBuyPlayer;
		UIEventListener.Get(m_btnEquipment).onClick += EnterUIEquipment;
		
		this.InitNguiBtn(m_btnMail, "EnterUIMail");
		this.InitNguiBtn(m_btnFriendList, "EnterUIFriendList");
		this.InitNguiBtn(m_btnSign, "OpenSign");
		this.InitNguiBtn(m_btnItem, "OpenItemShop");
		this.InitNguiBtn(m_btnChest, "OpenChest");
		this.InitNguiBtn(m_btnFirstPay, "OpenFirstPay");
		this.InitNguiBtn(m_btnQuest, "ClickQuestButton");
		
		this.InitNguiBtn(m_btnEntergamesetting, "PlayOpenGameSettingAni");
        this.InitNguiBtn(m_btnHelp, "OpenHelp");                
		this.InitNguiBtn(m_btnEnterGame, "EnterGame");
		this.InitNguiBtn(m_btnEnterDoubleGame, "EnterDoublePlayerGame");
		
		onlineRewardNeedTimeLab.text = string.Empty;
		this.InitNguiBtn(onlineButton, "OnClickOnlineRewardButton");
		onlineRewardNeedTimeLab.color = Color.red;
		
		this.InitNguiBtn(actionButton, "OpenMainActionBounce");
		mainAction.Initliaze();
		
		// onPress reports both the press and the release; PressFPInfo tracks both.
		UIEventListener.Get(epInfoClick).onPress += PressFPInfo;
		
		// Paired with the removal in OnDestroy so the singleton keeps no handler on a destroyed
		// component.
		SingletonSystem<GameData>.Instance.OnValueChanged += UpdateData;
	}
	
	void OnDestroy()
	{
		SingletonSystem<GameData>.Instance.OnValueChanged -= UpdateData;		
	}
	

	
	
	
	#endregion
	
	#region 更新
	void Update()
	{		
		// When mEnterUIGambling is set, the return below ends the whole Update for this frame, so
		// the long press panel, the reward countdown and the click check are skipped too.
		if (Time.realtimeSinceStartup - mLastUpdateEPTime > CheckCDWTime)
		{
			if (mEnterUIGambling)
				return;
			
			mLastUpdateEPTime = Time.realtimeSinceStartup;
			UpdateCDW();
		}
		
		// The timestamp for this check is advanced inside CheckUpdate rather than here.
		if (Time.realtimeSinceStartup - mLastUpdateTime > DataSetting.UPDATE_DATA_INTERVAL)
		{
			if (mEnterUIGambling)
				return;
			
			CheckUpdate();
		}
		
		// While the press is held past the threshold, the panel is reactivated and its text
		// rewritten every frame. For example, 125 seconds left gives Minutes 2 and Seconds 5;
		// whole hours are dropped because TimeSpan.Minutes runs from 0 to 59.
		if (mIsPressEPPoint && Time.time - mStartPressTime > LONGPRESS_SECONDS)
		{
			epInfoGroup.SetActive(true);
			
			TimeSpan epTS = SingletonSystem<GameData>.Instance.ActorData.GetEnergyPointCountdown(Singleton<ServerTimeSystem>.Instance.ServerTime);
			if (epTS.TotalSeconds > 0)
				epTimeLabel.text = string.Format(ConstDataHelp.GetSystemText(EP_TIME_INFO_FORMAT), epTS.Minutes, epTS.Seconds);
			else
				epTimeLabel.text = ConstDataHelp.GetSystemText(FULL_EP_MESSAGE);
		}
		UpdateOnlineRewardLabel();
		
		
		// Any new left click or touch lets OnClickUI close an open reward preview.
		if (Input.GetMouseButtonDown(0))
		{
			OnClickUI();
		}
	}
	
	public override void ResetUI()
	{
		base.ResetUI();
		mLastUpdateEPTime = 0;
		ResetFriend();
	}
	
	/// <summary>
	/// Marks the game as being on the main screen, then forces a data refresh and a server poll.
	/// The first-pay button shows for FirstPayCash 0 or 1, and its effect shows only at 1; at 2 or
	/// more both are hidden.
	/// </summary>
	public override void UpdateUI()
	{
		base.UpdateUI();		
		
		SingletonSystem<GameData>.Instance.currentState = GameData.GameState.Main;
		UIManage.m_UIManageInstance.SetCDW(coinLabel, daimondLabel, EPLabel, maxEPLabel);
		
		UpdateData();
		CheckUpdate();
		UpdateFriShipLab();
		
		bool isFirstPayEffect= SingletonSystem<GameData>.Instance.ExtraData.FirstPayCash < 2 ? true : false; 
		bool isExistFirstPayEffect = SingletonSystem<GameData>.Instance.ExtraData.FirstPayCash == 1 ? true : false; 
		m_btnFirstPay.gameObject.SetActive( isFirstPayEffect );
		objFirstPayEffect.SetActive( isExistFirstPayEffect );
		
		UpdateOnlineRewardClinetData();
		UpdateActionEffect();
		
		// Unused assets and managed garbage are released every time the screen is shown, after the
		// role and pet pictures have been replaced.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	void PlayOpenGameSettingAni()
	{
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UIGameSetting, false);
	}
	
	protected override void ChangeUIInterfaceBack()
	{
		base.ChangeUIInterfaceBack();
	}
	
	protected override void ChangeUIInterfaceNext()
	{
		base.ChangeUIInterfaceNext();
	}
	
	void OpenHelp()
	{
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UIHelp,false);
	}
	
	void EnterCoinGameShopCenter()
	{
		UIManage.m_UIManageInstance.PopUpUI(UIManage.ViewState.UIGoldExchange, null);
	}
	
	void EnterDaimondGameShopCenter()
	{
		UIManage.m_UIManageInstance.ShowBuyDiamond();
	}
	
	void EnterEPGameShopCenter()
	{
		UIManage.m_UIManageInstance.ShowBuyEP();
	}
	
	void EnterUIBuyPet(GameObject btn)
	{
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UIBuyPet,false);
	}
	
	void EnterUIBuyPlayer(GameObject btn)
	{
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UIBuyRole, false);
	}
	
	void EnterUIEquipment(GameObject btn)
	{
		// The selected role is set before SelectUI so the equipment screen opens on the role
		// currently in use.
		UIManage.m_UIManageInstance.m_UIEquip.selectRoleID = SingletonSystem<GameData>.Instance.ActorData.UseRoleID ;
		
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UIEquip, false);
	}
	
	void EnterUIMail()
	{
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UIMail, false);
	}
	
	void EnterUIFriendList()
	{
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UIFriendList, false);
	}
	
	void OpenSign()
	{
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UILoginReward, false);
	}
	
	void OpenItemShop()
	{
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UIBuyGameItems, false);
	}
	
	void OpenChest()
	{
		UIManage.m_UIManageInstance.PopUpUI(UIManage.ViewState.UIChest, null);
	}
	
	void OpenFirstPay()
	{
		UIManage.m_UIManageInstance.PopUpUI(UIManage.ViewState.UIFirstPay, null);
	}
	
	public void EnterGame() //单人游戏
	{
		UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UISelectFriend, false);
	}
	
	/// <summary>
	/// Compares the energy cost from the table with GetRealEnergyPoint. On a successful server info
	/// reply, it stores and opens the connection and then blocks the thread running the callback
	/// for GetWaitActioniServerConnectTime milliseconds before sending the login.
	/// ActorLoginCallBack opens the double play screen. A failed reply does nothing.
	/// </summary>
	public void EnterDoublePlayerGame()//多人游戏
	{
		UIManage.m_UIManageInstance.m_newTeaching.Continue();
		int NeedEP = ConstDataHelp.GetIntValue(1,46,"n_VALUE_VARIABLE");
		
		if (SingletonSystem<GameData>.Instance.ActorData.GetRealEnergyPoint() >= NeedEP)
		{
		BaseServerWork<GameServerWork>.Instance.GetBattleServerInfo((resultData) =>
		{
		    if (resultData.isResultSuccess)
		    {
				var result = resultData.result as GetBattleServerInfoResult;				
				Singleton<ServerService>.Instance.SetActioniServerConnectInfo(result.ConnectIP, result.ConnectPort);
				Singleton<ServerService>.Instance.ConnectToActionServer(result.ConnectIP, result.ConnectPort);
				
				System.Threading.Thread.Sleep(Singleton<ServerService>.Instance.GetWaitActioniServerConnectTime());
				BaseServerWork<ActorServerWork>.Instance.SendActorLoginToActionServer(ActorLoginCallBack);
		    }
		});
		}
		else  //如果不够提示奶瓶不够
		{
			MainManage.GetMessageBoxManager().AddNewMessage("", "您的奶瓶不足，无法进入双人合作大厅!", "确认", null, MessageBoxManager.MessageType.Normal);
		}
	}
	
	/// <summary>
	/// Shows the gray overlay, then builds the profile 0.1 seconds later. IndexOf returns -1 when
	/// the player is not in the weekly list, so the rank passed is 0; otherwise the rank is the
	/// 1-based position.
	/// </summary>
	void ClickNameButton()
	{				
		NGUITools.SetActive(nameGrayObject, true);
		this.StartWaitForCall(0.1f, () =>
		{				
			int ranking = SingletonSystem<GameData>.Instance.WeekRankFriendList.IndexOf(SingletonSystem<GameData>.Instance.SelfFriendData);
			
			UIManage.m_UIManageInstance.m_UIPlayerInformation.InitPlayerInformation(SingletonSystem<GameData>.Instance.SelfFriendData, ranking + 1, false);
			UIManage.m_UIManageInstance.SelectUI(UIManage.ViewState.UIPlayerInformation, false);			
		});
	}
	
	void PressFPInfo(GameObject go, bool isPress)
	{		
		// Repeated events with the same state are ignored, so a second press does not restart the
		// long press timer.
		if (mIsPressEPPoint == isPress)
			return;			
		
		mIsPressEPPoint = isPress;
			
		if (isPress)
		{
			mStartPressTime = Time.time;
		}
		else
		{
			epInfoGroup.SetActive(false);
			mStartPressTime = 0;
		}
	}
	
	public void ClickQuestButton()
	{
		UIManage.m_UIManageInstance.m_UIQuest.Open();
		
	}
	#endregion
	
	/// <summary>
	/// Called from OnValueChanged and from UpdateUI. It rebuilds the friend list, pictures,
	/// currencies and the new-item markers. The quest marker shows if either daily quests or
	/// achievements report something new.
	/// </summary>
	void UpdateData()
	{
		UpdateFriend();
		InitCurRoleAndPet();
		m_UIMarquee.UpdateData();
		UpdateCDW();


		m_MailNew.SetActive(SingletonSystem<GameData>.Instance.HasNewMail());
		m_SignNew.SetActive(SingletonSystem<GameData>.Instance.HasWeekPriceCanReceive());
		bool hasQuestOrAchievmentCanReceive = false;
		if (SingletonSystem<DailyQuestManager>.Instance.hasNew || SingletonSystem<AchievementManager>.Instance.hasNew)
		{
			hasQuestOrAchievmentCanReceive = true;				
		}
		m_QuestNew.SetActive(hasQuestOrAchievmentCanReceive);

		for(int i = 0; i < equipList.Length; i++)
		{
			// Slot IDs are 1-based, so equipList[0] shows slot 1.
			equipList[i].SetRoleData(new UIEquipWearSpaceItem.ItemData()
			{
				currentRoleData = SingletonSystem<GameData>.Instance.CurrentRole,
				slotID = i + 1,
			}, null);
		}
	}
	
	void UpdateCDW()
	{
		StopCoroutine("TimeDown");	
		UIManage.m_UIManageInstance.RefreshCDW(coinLabel, daimondLabel, EPLabel, maxEPLabel);
		friendPointLabel.text = SingletonSystem<GameData>.Instance.ActorFriendData.FriendPoint.ToString();
	}
	
	void InitCurRoleAndPet()
	{
		// D2 pads the level to two digits, so level 7 shows as "LV.07".
		m_labLevel.text = string.Format("LV.{0:D2}", SingletonSystem<GameData>.Instance.ActorData.Level);
		m_labName.text = SingletonSystem<GameData>.Instance.ActorData.Name;
		
		int petID = SingletonSystem<GameData>.Instance.ActorData.UsePetID;
		
		// A negative ID means none is in use, and the texture material is cleared.
		if (petID >= 0)
		{
			m_texCurPet.material = MainManage.GetAssetManager().GetPetPicMaterial(petID);
		}
		else
		{
			m_texCurPet.material = null;
		}
		
		int roleID = SingletonSystem<GameData>.Instance.ActorData.UseRoleID;
		
		if (roleID >= 0)
		{
			m_texCurPlayer.material = MainManage.GetAssetManager().GetRolePicMaterial(roleID);
		}
		else
		{
			m_texCurPlayer.material = null;
		}
	}
	
	void UpdateFriend()
	{
		// A null ranking list leaves the rows already shown untouched.
		if (SingletonSystem<GameData>.Instance.WeekRankFriendList == null)
			return;
			
		int friendNum = SingletonSystem<GameData>.Instance.WeekRankFriendList.Count;
		
		// At most SHOW_FIREND_COUNT rows are built, taken from the top of the ranking.
		if (friendNum > DataSetting.SHOW_FIREND_COUNT)
			friendNum = DataSetting.SHOW_FIREND_COUNT;
		
		
		mPool.prefab = m_prefriendItem;
		
		// All previous rows go back to the pool before any are taken out, so rows are reused
		// rather than piled up.
		for (int i = 0; i < m_friendListItem.Count; i++)
		{
			mPool.Recycle(m_friendListItem[i]);
		}
		
		m_friendListItem.Clear();
		
		Transform parent = m_scorllUIgrid.transform;
		
		for (int i = 0; i < friendNum; i++)
		{
			GameObject friendObject = mPool.Get(parent);
			m_friendListItem.Add(friendObject);
			
			Transform t = friendObject.transform;
			
			t.parent		= m_scorllUIgrid.transform;
			t.localScale	= Vector3.one;			
			// Each row sits one cell height below the previous one; with cellHeight 80, row index
			// 2 is placed at y = -160 and labeled rank 3.
			t.localPosition	= new Vector3(0, -m_scorllUIgrid.cellHeight * i, 0);
				
			FriendItem friendItem = friendObject.GetComponent<FriendItem>();
			friendItem.InitFriendItem(SingletonSystem<GameData>.Instance.WeekRankFriendList[i], i + 1);
		}
	}
	
	void ResetFriend()
	{
		for (int i = 0; i < m_friendListItem.Count; i++)
		{
			mPool.Recycle(m_friendListItem[i]);
		}
		
		m_friendListItem.Clear();
	}
	
	void ActorLoginCallBack(ServerResultData resultData)
	{	
		if (resultData.isResultSuccess)
		{	
			UIManage.m_UIManageInstance.m_UIDoublePlay.Open();
		}
	}
		
	void CheckUpdate()
	{
		// The timestamp is set before the request, so a request that fails still waits a full
		// interval before the next poll.
		mLastUpdateTime = Time.realtimeSinceStartup;
		Singleton<ServerResultManager>.Instance.GetActorData(null);
	}
	
	
	void OpenGamblingBounce()
	{
		// Hides the parent of the open button; CloseGamblingBounce shows it again.
		NGUITools.SetActive(m_btnOpenGamblingBounce.transform.parent.gameObject , false);
		
		this.Open(m_aniGamblingBounce, () => 
		{
			mEnterUIGambling = true;
		});
		
		MainManage.GetAudioManage().PlayGamblingBGM();
		mUIGambling.OutInitializeGambling();
	}

	public void CloseGamblingBounce()
	{
		// Clearing the flag first lets Update resume its timed refreshes on the next frame.
		mEnterUIGambling = false;
		
		this.PlayCloseBounceAni(m_aniGamblingBounce, m_aniGamblingBounce.gameObject, null);
		UpdateFriShipLab();
		NGUITools.SetActive(m_btnOpenGamblingBounce.transform.parent.gameObject , true);
		
		MainManage.GetAudioManage().PlayStartBGM();
	}
	
	public void UpdateFriShipLab()
	{
		InitLable( m_labFriPtCounts, SingletonSystem<GameData>.Instance.ActorFriendData.FriendPoint.ToString() );
	}
	
	public void UpdateOnlineRewardClinetData()
	{
		objOnlineEffect.SetActive(false);
		canReceiveOnlineReward = false;
		onlineRewardNeedTimeLab.gameObject.SetActive(true);
		
		// The row key is the current step plus one; for example, step 3 loads row 4. The preview
		// flag is left unchanged.
		onlineRewardExcleData = ConstDataHelp.Get<ONLINE_REWARD> (44, SingletonSystem<GameData>.Instance.ExtraData.OnlineRewardStep+ 1);
	}
	
	private void UpdateOnlineRewardLabel()
	{
		// The button is hidden when there is no extra data or all reward steps are done.
		if (SingletonSystem<GameData>.Instance.ExtraData == null || SingletonSystem<GameData>.Instance.ExtraData.OnlineRewardStep >= MAX_ONLINEREWARD_NUM)
		{
			onlineButton.gameObject.SetActive(false);
			return;			
		}
		if (canReceiveOnlineReward)
			return;
		
		TimeSpan time = GetOnlineRewardTimeSpan();
		int timeSeconds = (int)time.TotalSeconds;
		
		if (timeSeconds > 0)
		{
			// The blink starts when the whole seconds remaining equal 10.
			if(timeSeconds == 10)
			{
				StartCoroutine(IELabColorCycle());
			}
			// For example, 754 seconds remaining shows as "12:34".
			onlineRewardNeedTimeLab.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
		}
		else
		{
			// When the countdown reaches zero, the reward becomes claimable: the timer label is
			// hidden, the effect shown, and any open preview closed.
			canReceiveOnlineReward = true;
			onlineRewardNeedTimeLab.gameObject.SetActive(false);
			objOnlineEffect.SetActive(true);
			if(showScollviewOnlineReward)
			{
				onlineRewards.CloseOnlineScrollView();
			}
		}
	}
	
	/// <summary>
	/// Fades the label between alpha 1 and 0 every half second while the label is active, then
	/// restores full alpha once the label is hidden.
	/// </summary>
	private IEnumerator IELabColorCycle()
	{
		onlineRewardNeedTimeLab.color = Color.red;
		while(onlineRewardNeedTimeLab.gameObject.activeSelf)
		{
			if(onlineRewardNeedTimeLab.alpha == 1)
			{
				TweenAlpha.Begin(onlineRewardNeedTimeLab.gameObject, 1, 0);
			}
			yield return new WaitForSeconds(0.5f);
			if(onlineRewardNeedTimeLab.alpha == 0)
			{
				TweenAlpha.Begin(onlineRewardNeedTimeLab.gameObject, 1, 1);
			}
			yield return new WaitForSeconds(0.5f);
		}
		onlineRewardNeedTimeLab.alpha = 1;
	}
	
	private void OnClickOnlineRewardButton()
	{
		// A claimable reward opens the claim bounce. Otherwise a first click opens the preview,
		// and later clicks are ignored until OnClickUI closes it.
		if (canReceiveOnlineReward)
		{
			onlineRewards.OpenOnlineBounce(onlineRewardExcleData);
		}
		else
		{
			if(showScollviewOnlineReward)
				return;
			
			onlineRewards.ShowOnlineScrollView(onlineRewardExcleData);
			showScollviewOnlineReward = !showScollviewOnlineReward;
		}
	}
	
	private TimeSpan GetOnlineRewardTimeSpan()
	{
		// Server time is turned into a span of ticks so it can be subtracted from the unlock
		// moment; the result goes negative once the unlock time has passed.
		TimeSpan loginTimeSpan = new TimeSpan(Singleton<ServerTimeSystem>.Instance.ServerTime.Ticks);
		DateTime date = SingletonSystem<GameData>.Instance.ExtraData.OnlineRewardTime.AddMinutes(onlineRewardExcleData.n_CHECKPOINT);
		TimeSpan time = new TimeSpan(date.Ticks).Subtract(loginTimeSpan);
		
		return time;
	}
	
	private void OnClickUI()
	{
		// Nothing happens unless a preview is open and the reward is not yet claimable.
		if(canReceiveOnlineReward || showScollviewOnlineReward == false)
		{
			return;
		}
		onlineRewards.CloseOnlineScrollView();
		// The flag returns to false only half a second after closing, so the reward button keeps
		// refusing to reopen the preview until then.
		StartWaitForCall(0.5f,() =>
		{
			showScollviewOnlineReward = !showScollviewOnlineReward;
		});
	}
	
	public void OpenMainActionBounce()
	{
		mainAction.OpenMainActionBounce();
	}
	
	public void UpdateActionEffect()
	{
		bool isExistActionEffect = false;
		// The action effect is shown only while mainAction reports at least one action.
		isExistActionEffect = mainAction.IsAnyActionExist();
		
		objActionEffect.SetActive(isExistActionEffect);
	}
}
