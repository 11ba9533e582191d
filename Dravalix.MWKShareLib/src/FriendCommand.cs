/*
 * Defines GameServer message pairs for deleting a friend by PID and for the friend lottery. The
 * lottery pairs cover refreshing the prize list at a price and fetching the current list. Both
 * lottery results carry a FriendLotteryData under key "gd", though under different field names.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;
namespace Dravalix.MWKShareLib
{
    #region 玩家相關Command
    //玩家刪除好友
    [CommandTesting("玩家刪除好友的 Command", CommandSendTo.GameServer, CommandCategory.Friend)]
    public class DeleteFriendCommand : MWKUserCommand
    {
        //好友的PID
        [JsonName("fid")]
        [DefaultValue(0)]
        public int FriendPID = 0;
    }

    //因應玩家刪除好友的Result
    public class DeleteFriendResult : MWKUserResult
    {
        //好友的PID
        [JsonName("fid")]
        [DefaultValue(0)]
        public int FriendPID = 0;
    }

    #region 抽獎系統有關
    //玩家刷新抽獎清單
    [CommandTesting("取得好友抽獎的獎項列表的 Command", CommandSendTo.GameServer, CommandCategory.Friend)]
    public class RefreshFriendLotteryCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// Reports how many refreshes have been made, plus the currency type and Int64 amount this
    /// refresh costs. CostType starts as CurrencyType.Gem.
    /// </summary>
    public class RefreshFriendLotteryResult : MWKUserResult
    {
        //已刷新的次數
        [JsonName("rc")]
        [DefaultValue(0)]
        public short RefreshCount = 0;

        //此次刷新需要消化的貨幣類別
        [JsonName("ct")]
        [DefaultValue(0)]
        public CurrencyType CostType = CurrencyType.Gem;

        //此次刷新所需要的貨幣數量
        [JsonName("pr")]
        [DefaultValue(0L)]
        public Int64 Price = 0;

        //抽獎資料
        [JsonName("gd")]
        [DefaultValue(null)]
        public FriendLotteryData LotteryData = null;
    }

    //玩家取得抽獎清單
    [CommandTesting("取得好友抽獎的獎項列表的 Command", CommandSendTo.GameServer, CommandCategory.Friend)]
    public class GetFriendLotteryDataCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// Returns only the lottery data, without the refresh count or price.
    /// </summary>
    public class GetFriendLotteryDataResult : MWKUserResult
    {
        //伺服器回傳的遊戲資料
        [JsonName("gd")]
        [DefaultValue(null)]
        public FriendLotteryData GameData = null;
    }
    #endregion 抽獎系統有關
    #endregion
}
