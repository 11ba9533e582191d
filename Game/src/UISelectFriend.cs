/*
 * Shows the friends a player can pick as an assistant before a game, along with coin, diamond and
 * energy counters. Each time it is shown, it fetches random players from the server if the cached
 * random list is empty, merges them with regular friends, drops the player's own entry and
 * reselects the stored assist friend. Confirming runs a coroutine that stores the chosen friend in
 * GameData, shows the energy cost, loads game assets, waits, clears the random list and enters the
 * game. The counters refresh through the GameData OnValueChanged event, which is subscribed in
 * Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JsonFx.Json;
using Dravalix.MWKShareLib;
public class UISelectFriend : UIList 
{
	const float DELAY_ENTER_GAME_SECONDS=2f;
	public UILabel coinLab;     
	public UILabel diamondLab;  
	public UILabel epLab;	
	public UILabel maxEpLab;
	public UILabel sysAssistCount;
	
	public UIButton coinBtn;
	public UIButton diamondBtn;
	public UIButton epBtn;
	
	/// <summary>
	/// Time of the last per-item refresh. ResetUI sets it to 0 so the first Update after a reset
	/// normally refreshes at once.
	/// </summary>
	float lastUpdateTime;	
	
	/// <summary>
	/// Energy cost of one game, read from const data in Start and shown as "-N" next to the OK
	/// button when entering.
	/// </summary>
	int mPlayGameCostEP;
	
	void Awake()
	{
		coinLab.text=string.Empty;
		diamondLab.text=string.Empty;
		epLab.text=string.Empty;
		maxEpLab.text=string.Empty;		
		SingletonSystem<GameData>.Instance.OnValueChanged += UpdateCDW;							
	}
	void OnDestroy()
	{
		SingletonSystem<GameData>.Instance.OnValueChanged -= UpdateCDW;					
	}
	protected override void Start() 
	{
		base.Start();	
		UIEventListener.Get(coinBtn.gameObject).onClick += ClickAddCoin;
		UIEventListener.Get(diamondBtn.gameObject).onClick += ClickAddDaimondButton;
		UIEventListener.Get(epBtn.gameObject).onClick += ClickAddEpButton;
		mPlayGameCostEP = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.PlayCostEnergy);
	}
	
	void Update()
	{
		// Throttles the item timers to once per second; every list item must be a
		// UISelectFriendItem for the cast to succeed.
		if(Time.time-lastUpdateTime>=1f)
		{
			lastUpdateTime=Time.time;			
			for(int i=0;i<listItems.Count;i++)
			{
				UISelectFriendItem item=listItems[i] as UISelectFriendItem;
				item.RefreshTime();
			}			
		}		
	}
	
	public override void ResetUI()
	{
		base.ResetUI();
		lastUpdateTime=0;
	}
	public override void UpdateUI()
	{		
		base.UpdateUI();
		UIManage.m_UIManageInstance.SetCDW(coinLab,diamondLab,epLab,maxEpLab);
		sysAssistCount.text = SingletonSystem<GameData>.Instance.GetRemainSystemAssistTimes().ToString();
		
		// The server is asked only when the cached random list is null or empty. On failure the
		// callback does nothing, so the list keeps its earlier data.
		if(CheckResetRandomFriendTime())
		{
			Singleton<ServerResultManager>.Instance.GetRandomPlayer(GetRandfomFriendCallback);	
		}else
		{
			CollectFriendList();
		}					
	}
	void GetRandfomFriendCallback(bool state,object datas)
	{
		if(state)
		{
			CollectFriendList();
		}
	}
	
	bool CheckResetRandomFriendTime()
	{
		if(SingletonSystem<GameData>.Instance.RandomFriendList==null ||
			SingletonSystem<GameData>.Instance.RandomFriendList.Count==0)
		{			
			return true;
		}
		return false; 
	}
	
	/// <summary>
	/// Random players come first, then regular friends. ArrayList.Remove drops only the first entry
	/// equal to SelfFriendData; the data list is then set before the selection and counters are
	/// updated.
	/// </summary>
	void CollectFriendList()
	{  	
		ArrayList dataList=new ArrayList();		
		if(SingletonSystem<GameData>.Instance.RandomFriendList!=null)
		{
			dataList.AddRange(SingletonSystem<GameData>.Instance.RandomFriendList);		
		}
		if(SingletonSystem<GameData>.Instance.FriendList!=null)
		{
			dataList.AddRange(SingletonSystem<GameData>.Instance.FriendList);
		}
		dataList.Remove(SingletonSystem<GameData>.Instance.SelfFriendData);		

		base.dataList=dataList;	
		SelectByData(SingletonSystem<GameData>.Instance.AssistFriend);
		UpdateCDW();
	}
	/// <summary>
	/// Finds the first non-null entry whose PID matches and selects it, or selects -1 when the
	/// friend is null or absent; e.g. entries with PIDs 5 and 9 and an assist PID of 9 give
	/// SelectIndex 1.
	/// </summary>
	void SelectByData(FriendData  selectFriend)
	{
		if(selectFriend==null)
		{
			SelectIndex=-1;
			return;	
		}
		for(int i=0;i<base.dataList.Count;i++)
		{
            if(base.dataList[i]!=null)
            {
                FriendData friend = (FriendData) base.dataList[i];
                if(friend.PID == selectFriend.PID)
                {
                    SelectIndex = i;
                    return;
                }
            }
		}
		SelectIndex=-1;
	}
	public void UpdateCDW()
	{
		UIManage.m_UIManageInstance.RefreshCDW(coinLab,diamondLab,epLab,maxEpLab);
	}
		
	protected override void UpdateItems(UIListItem item)
	{
			
	}	
	
	protected override void ChangeUIInterfaceBack()
	{
	  	// Coming back from a game result, Back goes to the main game instead of the default
	  	// previous view.
	  	if(UIManage.m_UIManageInstance.lastState == ViewState.UIGameResult)
		{
			UIManage.m_UIManageInstance.SelectUI(ViewState.UIMainGame);
		}else
		{
			base.ChangeUIInterfaceBack();			
		}
	}
	
	protected override void ChangeUIInterfaceNext()
	{
		StartCoroutine(WaitForEnter());					
	}
	IEnumerator WaitForEnter()
	{
		if(UIManage.m_UIManageInstance.m_UIConnecting!=null)
		{
			NGUITools.SetActive(UIManage.m_UIManageInstance.m_UIConnecting.gameObject,true);		
		}	
		string str = "-"+mPlayGameCostEP;
		
		UIManage.m_UIManageInstance.PlaySpecialValueChangeEffect(m_okbtn.transform,UIValueChangeEffect.ValueType.EP,Color.red,str);
		
		// With nothing selected, AssistFriend is cleared so the game starts without an assistant.
		if(dataList!=null && SelectIndex!=-1)
		{
			SingletonSystem<GameData>.Instance.AssistFriend = dataList[SelectIndex]as FriendData;	
		}else
		{
			SingletonSystem<GameData>.Instance.AssistFriend=null;	
		}	
		yield return StartCoroutine(MainManage.GetAssetManager().LoadBeforeGame());
		yield return new WaitForSeconds(DELAY_ENTER_GAME_SECONDS);		;		
		// Emptying the random list makes CheckResetRandomFriendTime true on the next visit, so new
		// random players are fetched.
		SingletonSystem<GameData>.Instance.RandomFriendList.Clear();
		if(UIManage.m_UIManageInstance.m_UIConnecting!=null)
		{
			NGUITools.SetActive(UIManage.m_UIManageInstance.m_UIConnecting.gameObject,false);		
		}
		UIManage.m_UIManageInstance.EnterGame();
	}
	void ClickAddCoin(GameObject go)
	{
		UIManage.m_UIManageInstance.PopUpUI(ViewState.UIGoldExchange,null);
	}
	void ClickAddDaimondButton(GameObject go)
	{
		UIManage.m_UIManageInstance.ShowBuyDiamond();
	}
	void ClickAddEpButton(GameObject go)
	{
		UIManage.m_UIManageInstance.ShowBuyEP();
	}
}
