using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 用戶請求結果共用部份: every *Result the game server or the action server sends.
    /// </summary>
    [Serializable]
    public class MWKUserResult : Result
    {
        /// <summary>
        /// 命令序號, the CommandSeq of the command this answers; a socket reply is matched on it.
        /// </summary>
        [DefaultValue(0)]
        [JsonName("_q")]
        public int CommandSeq = 0;

        /// <summary>
        /// 伺服器現在時間
        /// </summary>
        [JsonName("_st")]
        [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
        public DateTime serverNowTime = MWKConstData.EmptyDateTime;

        /// <summary>
        /// 同步資料: achievement and daily quest progress changed by the command; never null, as the
        /// client reads its lists after every result.
        /// </summary>
        [JsonName("_sd")]
        [DefaultValue(null)]
        public SynchronousData SyncData = new SynchronousData();
    }

    /// <summary>
    /// 同步資料
    /// </summary>
    [Serializable]
    public class SynchronousData
    {
        [JsonName("al")]
        [DefaultValue(null)]
        public List<AchievementData> AchievementList = null;

        [JsonName("dql")]
        [DefaultValue(null)]
        public List<DailyQuestData> DailyQuestList = null;
    }
}
