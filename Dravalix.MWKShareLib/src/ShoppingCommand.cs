/*
 * Defines the GameServer messages for the store: buying items, EP, gold with gems, and chests;
 * getting a trade number for mobile payment; and reporting an App Store purchase. Most replies
 * return the whole Actor, plus ExtraData where that changes too. BuyChestResult instead returns a
 * single balance whose currency is named by CostType. After a successful payment, the payment
 * callbacks in Alipay refresh the actor with GetActorData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    #region 商城相關的 Command (ShoppingServerWork)

    #region 購買道具
    [CommandTesting("購買遊戲道具", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class BuyItemCommand : MWKUserCommand
    {
        [JsonName("ii")]
        [DefaultValue(0)]
        public int ItemID = 0;
    }

    public class BuyItemResult : MWKUserResult
    {
        /// <summary>
        /// ActorData carries the actor's balances after paying for the item.
        /// </summary>
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        //購買後擁有的數量
        [JsonName("ic")]
        [DefaultValue((short)0)]
        public short ItemCount = 0;
    }
    #endregion

    #region 購物
    [CommandTesting("購物", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class ShoppingCommand : MWKUserCommand
    {
        /// <summary>
        /// What is bought; no caller names a member, so these are the store's goods.
        /// </summary>
        public enum BuyType
        {
            /// <summary>
            /// The members have explicit values 0 to 2, so the wire value of each stays fixed if
            /// the members are reordered.
            /// </summary>
            Item = 0,
            EP = 1,
            Gold = 2,
        }

        [JsonName("bt")]
        [DefaultValue(BuyType.Item)]
        public BuyType Type = BuyType.Item;

        /// <summary>
        /// Number is read together with Type; what it counts depends on the goods Type names.
        /// </summary>
        [JsonName("n")]
        [DefaultValue(0)]
        public int Number = 0;
    }

    public class ShoppingResult : MWKUserResult
    {
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;
    }
    #endregion

    #region 購買體力
    [CommandTesting("購買體力", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class BuyEPCommand : MWKUserCommand
    {
    }

    public class BuyEPResult : MWKUserResult
    {
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        [JsonName("aed")]
        [DefaultValue(null)]
        public ActorExtraData ExtraData = null;
    }
    #endregion

    #region 鑽石換金幣
    [CommandTesting("鑽石換金幣", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class BuyGoldCommand : MWKUserCommand
    {
        //連續兌換
        [JsonName("ib")]
        [DefaultValue(false)]
        public bool IsBulk = false;
    }

    public class BuyGoldResult : MWKUserResult
    {
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        [JsonName("aed")]
        [DefaultValue(null)]
        public ActorExtraData ExtraData = null;

        //每一次兌換的結果
        [JsonName("rl")]
        [DefaultValue(null)]
        public List<BuyGoldResultData> ResultList = null;
    }

    /// <summary>
    /// One exchange: Cost gems gave Get gold, Crit times the base amount.
    /// </summary>
    [Serializable]
    public class BuyGoldResultData
    {
        [JsonName("c")]
        [DefaultValue(0)]
        public int Cost = 0;

        [JsonName("g")]
        [DefaultValue(0)]
        public int Get = 0;

        /// <summary>
        /// Defaults to 1 for a plain exchange. For example, Cost 10 with Crit 2 means Get is twice
        /// the base gold for 10 gems.
        /// </summary>
        [JsonName("cr")]
        [DefaultValue(1)]
        public int Crit = 1;
    }
    #endregion

    #region 購買寶箱
    [CommandTesting("購買寶箱", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class BuyChestCommand : MWKUserCommand
    {
        [JsonName("ci")]
        [DefaultValue(0)]
        public int ChestID = 0;
    }

    /// <summary>
    /// value is the balance of CostType after paying; ID and Num the reward and how many are now held.
    /// </summary>
    public class BuyChestResult : MWKUserResult
    {
        /// <summary>
        /// CostType says which currency value is a balance of; it defaults to gold.
        /// </summary>
        [JsonName("ct")]
        [DefaultValue(CurrencyType.Gold)]
        public CurrencyType CostType = CurrencyType.Gold;

        /// <summary>
        /// value is a long, so a gold balance fits as well as a gem balance.
        /// </summary>
        [JsonName("v")]
        [DefaultValue(0L)]
        public long value = 0;

        /// <summary>
        /// RewardType says what ID refers to; it defaults to RoleChip.
        /// </summary>
        [JsonName("rt")]
        [DefaultValue(ChestRewardType.RoleChip)]
        public ChestRewardType RewardType = ChestRewardType.RoleChip;

        /// <summary>
        /// Worked example: a chest that gives 3 of a chip already held 5 times replies with AddNum
        /// 3 and Num 8.
        /// </summary>
        [JsonName("id")]
        [DefaultValue(0)]
        public int ID = 0;

        //獲得的數量
        [JsonName("an")]
        [DefaultValue(0)]
        public int AddNum = 0;

        //獲得後擁有的數量
        [JsonName("n")]
        [DefaultValue(0)]
        public int Num = 0;
    }
    #endregion

    #region 要求移動支付的序號
    [CommandTesting("玩家要求使用移動支付的序號 Command", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class CmgpayGetOutTradeNoCommand : MWKUserCommand
    {
        /// <summary>
        /// The kind of mobile payment the trade number is for; it defaults to None when not set.
        /// </summary>
        [JsonName("ctt")]
        [DefaultValue(CmgpayType.None)]
        public CmgpayType type = CmgpayType.None;
    }

    public class CmgpayGetOutTradeNoResult : MWKUserResult
    {
        /// <summary>
        /// The trade number the server issues; it stays null if none is set.
        /// </summary>
        [JsonName("otn")]
        [DefaultValue(null)]
        public string outTradeNo = null;
    }
    #endregion

    #region 蘋果付款
    /// <summary>
    /// Carries the store's transaction ID and the Base64 receipt to the GameServer.
    /// </summary>
    [CommandTesting("玩家回報 AppStore 交易", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class AppStorePurchaseCommand : MWKUserCommand
    {
        //交易流水號
        [JsonName("tid")]
        [DefaultValue(null)]
        public string TransactionIdentifier = null;

        //Base64 收據
        [JsonName("rece")]
        [DefaultValue(null)]
        public string Receipt = null;
    }

    /// <summary>
    /// ActorGem is a long here, though other results send gems as an int.
    /// </summary>
    public class AppStorePurchaseResult : MWKUserResult
    {
        //加完後所有Gem數量
        [JsonName("ge")]
        [DefaultValue(0L)]
        public long ActorGem = 0;
    }
    #endregion

    #endregion
}
