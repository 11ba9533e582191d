/*
 * Holds per-actor values that can change during play: three weekly ranks, daily counts of direct
 * stamina and gold purchases, pet and role unlock flags, online-reward step and time, and
 * first-payment state. JsonFx serializes each field under the short key in its JsonName, and the
 * class is marked Serializable. The online-reward step starts at 1, not 0, and its time starts at
 * MWKConstData.EmptyDateTime.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;
using Dravalix.MWKShareLib;

//角色可能在遊戲中改變的資料
[Serializable]
public class ActorExtraData
{
    //玩家的週排名
    [JsonName("wr1")]
    [DefaultValue((short)0)]
    public System.Int16 WeeklyRank_1 = 0;
    /// <summary>
    /// wr2 and wr3 follow the same pattern as wr1, each a short starting at 0.
    /// </summary>
    [JsonName("wr2")]
    [DefaultValue((short)0)]
    public System.Int16 WeeklyRank_2 = 0;
    [JsonName("wr3")]
    [DefaultValue((short)0)]
    public System.Int16 WeeklyRank_3 = 0;


    //玩家的每日可直接購買體力次數
    [JsonName("dbepc")]
    [DefaultValue((byte)0)]
    public System.Byte DailyBuyEPCount = 0;

    //玩家的每日可直接購買金幣次數
    [JsonName("dbgc")]
    [DefaultValue((byte)0)]
    public System.Byte DailyBuyGoldCount = 0;
    
    //玩家寵物的解鎖資訊
    [JsonName("puf")]
    [DefaultValue(0)]
    public IntFlag PetUnlockFlags = new IntFlag();

    //玩家角色的解鎖資訊
    [JsonName("ruf")]
    [DefaultValue(0)]
    public IntFlag RoleUnlockFlags = new IntFlag();

    //玩家線上獎勵
    //玩家領到線上獎勵的步驟
    [JsonName("ors")]
    [DefaultValue((byte)1)]
    public System.Byte OnlineRewardStep = 1;
    //玩家領到線上獎勵的時間
    [JsonName("ort")]
    [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
    public System.DateTime OnlineRewardTime = MWKConstData.EmptyDateTime;

    //玩家首儲是否已經使用
    [JsonName("fpc")]
    [DefaultValue((byte)0)]
    public System.Byte FirstPayCash = 0;

    //玩家首儲獲得的Gem數量
    [JsonName("fpg")]
    [DefaultValue(0)]
    public System.Int32 FirstPayCashBuyGem = 0;

    //玩家是否已經領取新手教學獎勵
    [JsonName("rntr")]
    [DefaultValue(false)]
    public System.Boolean ReceviedNoviceTeachingReward = false;
}
