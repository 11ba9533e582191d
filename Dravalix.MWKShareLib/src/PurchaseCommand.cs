/*
 * Defines GameServer message pairs for purchases. They cover getting a Google Play developer
 * payload for an order type, reporting a Google Play purchase by signature and receipt, getting an
 * Alipay out-trade number, and claiming the first-payment reward. Results return the generated
 * payload or trade number, the actor's Gem total after a purchase, or the equipment, chips and Gem
 * total from the reward.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;


/// <summary>
/// 所有購買道具緊關的 Command 都會放在這個 namespace 底下
/// </summary>
namespace Dravalix.MWKShareLib
{
    #region 玩家相關 Command

    #region 要求取得GooglePlay系統的 DeveloperPayload
    [CommandTesting("玩家要求使用GooglePlay Billing的 Command", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class GetGooglePlayDeveloperPayloadCommand : MWKUserCommand
    {
        //訂單類別
        [JsonName("gpt")]
        [DefaultValue(0)]
        public GooglePlayBillType type = GooglePlayBillType.None;
    }

    public class GetGooglePlayDeveloperPayloadResult : MWKUserResult
    {
        [JsonName("gpdp")]
        [DefaultValue(null)]
        public string DeveloperPayload = null;
    }
    #endregion

    #region GooglePlay回報交易的Command
    /// <summary>
    /// Signature and Receipt arrive as strings. The result's ActorGem is the total after the
    /// purchase is added, not the amount bought.
    /// </summary>
    [CommandTesting("玩家使用GooglePlay Billing的 Command", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class GooglePlayBillingCommand : MWKUserCommand
    {
        //簽章
        [JsonName("gpst")]
        [DefaultValue(null)]
        public string Signature = null;

        //收據
        [JsonName("rece")]
        [DefaultValue(null)]
        public string Receipt = null;
    }

    public class GooglePlayBillingResult : MWKUserResult
    {
        //加完後所有Gem數量
        [JsonName("gpag")]
        [DefaultValue(0)]
        public int ActorGem = 0;
    }    
    #endregion

    #region 要求支付寶的序號
    /// <summary>
    /// The order type defaults to AlipayType.None, as the Google Play request does with
    /// GooglePlayBillType.None.
    /// </summary>
    [CommandTesting("玩家要求使用支付寶的序號 Command", CommandSendTo.GameServer, CommandCategory.ItemMall)]
    public class AlipayGetOutTradeNoCommand : MWKUserCommand
    {
        //訂單類別
        [JsonName("att")]
        [DefaultValue(0)]
        public AlipayType type = AlipayType.None;
    }

    /// <summary>
    /// outTradeNo is null by default and is serialized under key "otn".
    /// </summary>
    public class AlipayGetOutTradeNoResult : MWKUserResult
    {
        [JsonName("otn")]
        [DefaultValue(null)]
        public string outTradeNo = null;

    }
    #endregion

    #region 首次儲值獎勵
    //玩家領取首次儲值獎勵的Command
    [CommandTesting("玩家領取每日獎勵的 Command", CommandSendTo.GameServer, CommandCategory.Reward)]
    public class ReceviedFirstPayRewardCommand : MWKUserCommand
    {
    }

    //回傳玩家領取首次儲值獎勵的Result
    public class ReceviedFirstPayRewardResult : MWKUserResult
    {
        //首次儲值給玩家的裝備
        [JsonName("eql")]
        [DefaultValue(null)]
        public List<EquipData> EquipList = null;

        //首次儲值給玩家的夥伴
        [JsonName("cl")]
        [DefaultValue(null)]
        public List<Chip> ChipList = null;

        //玩家的Gem數量
        [JsonName("ge")]
        [DefaultValue(0)]
        public Int32 ActorGem = 0;
    } 
    #endregion
    #endregion
}
