using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 每日獎勵資料
    /// </summary>
    [Serializable]
    public class DailyRewardData
    {
        //本週已領取的次數, also the index of the next day to claim
        [JsonName("gc")]
        [DefaultValue((byte)0)]
        public byte GotCountFromWeek = 0;

        //上次領取的時間
        [JsonName("rt")]
        [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
        public DateTime ReceviedDailyRewardTime = MWKConstData.EmptyDateTime;
    }
}

/// <summary>
/// 固定活動資料: per main type, the running count and the activity rewards already received.
/// </summary>
[Serializable]
public class StaticActivityData
{
    public enum MainType
    {
        Everyday = 1,
        Upgrade = 2,
        Topup = 3,
    }

    public class Record
    {
        //累計數值
        [JsonName("v")]
        [DefaultValue(0)]
        public int Value = 0;

        //已領取的活動 ID
        [JsonName("r")]
        [DefaultValue(null)]
        public List<int> Received = null;
    }

    //TotalRecord[(int)MainType - 1]
    [JsonName("tr")]
    [DefaultValue(null)]
    public List<Record> TotalRecord = null;

    public bool GetReceivedRecord(MainType type, int activityID)
    {
        int index = (int)type - 1;
        if (TotalRecord == null || index < 0 || index >= TotalRecord.Count || TotalRecord[index].Received == null)
            return false;
        return TotalRecord[index].Received.Contains(activityID);
    }
}

/// <summary>
/// 成就資料
/// </summary>
[Serializable]
public class AchievementData
{
    public enum Type
    {
        SingleScore = 1,
    }

    public enum State
    {
        None = 0,
        Notyet,
        Ready,
        Received,
        Rewarded,
    }

    //成就 ID (ACHIEVEMENT_SETTING)
    [JsonName("id")]
    [DefaultValue(0)]
    public int ID = 0;

    [JsonName("t")]
    [DefaultValue(Type.SingleScore)]
    public Type enType = Type.SingleScore;

    [JsonName("o")]
    [DefaultValue((byte)0)]
    public byte Order = 0;

    //目前數值
    [JsonName("v")]
    [DefaultValue(0)]
    public int Value = 0;

    [JsonName("s")]
    [DefaultValue(State.None)]
    public State enState = State.None;
}

/// <summary>
/// 每日任務資料
/// </summary>
[Serializable]
public class DailyQuestData
{
    public enum State
    {
        None = 0,
        Ready,
        Received,
        // The names DailyQuestManager uses for the same states: claimable, in progress, claimed.
        CanGet = Ready,
        Hav = None,
        HavGet = Received,
    }

    //任務 ID (MISSION_SETTING)
    [JsonName("qi")]
    [DefaultValue(0)]
    public int QuestID = 0;

    //目前數值
    [JsonName("v")]
    [DefaultValue(0)]
    public int Value = 0;

    [JsonName("s")]
    [DefaultValue(State.None)]
    public State enState = State.None;
}
