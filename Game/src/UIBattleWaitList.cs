/*
 * Lists opponents for a battle invitation. UpdateUI refreshes the coin and diamond labels and
 * rebuilds the data list from the game data's random players and past battle friends. Once a
 * second, Update asks each list item to refresh its time display. Moving forward stores the
 * selected entry as the battle friend and opens a confirmation box, whose confirm step runs
 * InviteBattle to send the invite to the server. Moving back only tells the server to leave the
 * battle wait.
 */
using UnityEngine;
using System.Collections;
using Dravalix.MWKShareLib;
using System.Collections.Generic;

[System.Obsolete]
public class UIBattleWaitList : UIList {

    public NguiButton returnBtn;
    public NguiButton playGameBtn;
    public UILabel coinLab;
    public UILabel diamondLab;
    public UILabel sysAssistCount;

    public NguiButton coinBtn;
    public NguiButton diamondBtn;

    /// <summary>
    /// Holds the Time.time of the last item refresh; at zero, the next Update refreshes at once as
    /// soon as the game has run for a second.
    /// </summary>
    private float lastUpdateTime = 0;


    void Awake(){
        coinLab.text = string.Empty;
        diamondLab.text = string.Empty;
    }

    protected override void Start()
    {
        base.Start();
        // Both currency buttons go to ClickAddMoneyButton, which opens the diamond purchase
        // whatever message the button carries.
        InitNguiBtn(coinBtn, "ClickAddMoneyButton");
        InitNguiBtn(diamondBtn, "ClickAddMoneyButton");
        coinBtn.m_strMessage = "Coin";
        diamondBtn.m_strMessage = "Diammand";
    }

    void Update()
    {
        // Allows at most one refresh per second: with lastUpdateTime at 10.0, frames at 10.4 and
        // 10.9 skip, and the frame at 11.0 refreshes.
        if ((Time.time - lastUpdateTime) >= 1)
        {
            lastUpdateTime = Time.time;

            for (int i = 0; i < listItems.Count; i++)
            {
                // Every list item is treated as a UISelectFriendItem here.
                UISelectFriendItem item = listItems[i] as UISelectFriendItem;
                item.RefreshTime();
            }
        }
    }

    public override void ResetUI()
    {
        base.ResetUI();
        // Clearing the timestamp makes the first Update after a reset refresh the items without
        // waiting.
        lastUpdateTime = 0;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        UIManage.m_UIManageInstance.SetCDW(coinLab, diamondLab, null, null);
        CollectFriendList();
    }

    private void CollectFriendList(){
        System.Collections.ArrayList tmpDataList = new System.Collections.ArrayList();


        // Random players come first, in game data order, ahead of past battle friends.
        List<FriendData> fakeFriendList = SingletonSystem<GameData>.Instance.RandomBattlePlayerList;
        tmpDataList.AddRange(fakeFriendList.ToArray());

        //添加对战过的玩家列表
        foreach(int fakeFriendPID in SingletonSystem<GameData>.Instance.BattleFriendList)
        {
            int pid = fakeFriendPID;
            int friendIndex = SingletonSystem<GameData>.Instance.FriendList.FindIndex(friend => friend.PID == pid);

            // Past opponents no longer in FriendList give index -1 and add nothing.
            if (friendIndex >= 0)
            {
                FriendData friendData = SingletonSystem<GameData>.Instance.FriendList[friendIndex];
                tmpDataList.Add(friendData);
            }
        }

        // A trailing null row is always appended, so the list is never empty; SelectByData and
        // InviteBattle both skip null rows.
        tmpDataList.Add(null);

        dataList = tmpDataList;

        UpdateCDW();
    }

    /// <summary>
    /// Selects the first entry whose PID matches and skips null rows; a null argument or no match
    /// sets SelectIndex to -1.
    /// </summary>
    private void SelectByData(FriendData selectFriend)
    {
        if (selectFriend == null)
        {
            SelectIndex = -1;
            return;
        }

        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i] != null)
            {
                FriendData friend = (FriendData)dataList[i];
                if (friend.PID == selectFriend.PID)
                {
                    SelectIndex = i;
                    return;
                }
            }
        }

        SelectIndex = -1;
    }

    /// <summary>
    /// 更新CDW
    /// </summary>
    public void UpdateCDW()
    {
		UIManage.m_UIManageInstance.RefreshCDW(coinLab , diamondLab , null , null);
	}

    protected override void UpdateItems(UIListItem item)
    {
    }

    protected override void ChangeUIInterfaceBack()
    {
        // Does not call the base back handler; it only asks the server to leave the battle wait
        // and ignores the result.
        BaseServerWork<BattleServerWork>.Instance.LeaveBattleWait((result) =>{});
    }

    protected override void ChangeUIInterfaceNext()
    {
        //玩家选择的朋友
        if (dataList != null && SelectIndex != -1)
        {
            // Selecting the trailing null row also stores null here.
            SingletonSystem<GameData>.Instance.BattleFriend = (FriendData)dataList[SelectIndex];
        }
        else
        {
            SingletonSystem<GameData>.Instance.BattleFriend = null;
        }

        OpenConfirmPromptBox("確定送出邀請");
    }
    private void ClickAddMoneyButton(string strmessage)
    {
        UIManage.m_UIManageInstance.ShowBuyDiamond();
    }
    private void OpenConfirmPromptBox(string text)
    {
        // The prompt gets this object and the name "InviteBattle", which must match the method
        // below.
        UIManage.m_UIManageInstance.m_UIPromptBounced.OpenPropBounce(text, "InviteBattle", gameObject);
    }

    private void InviteBattle()
    {
        // The prompt closes before the selection is checked, so it closes even when no invite is
        // sent.
        UIManage.m_UIManageInstance.m_UIPromptBounced.ClosePropBounce();
        // No selection, or the trailing null row, sends nothing.
        if (dataList != null && SelectIndex != -1 && dataList[SelectIndex] != null)
        {
            //玩家选择的朋友
            FriendData friend = (FriendData)dataList[SelectIndex];

            BaseServerWork<BattleServerWork>.Instance.InviteBattle(friend.PID, (result) => {

               
            });
        }
    }
}
