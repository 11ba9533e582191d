/*
 * Holds the serializable records of the friend system. FriendData is one friend's profile, scores,
 * ranks and interaction times, and InviterData is a pending inviter. ActorFriendData holds the
 * actor's own friend points and limits, and FriendLotteryData with FriendSlot describes the friend
 * lottery. Time fields start at MWKConstData.EmptyDateTime rather than at DateTime's own default,
 * so a check for "never set" must compare against that constant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 好友資料: what the actor sees of a friend (or of itself in the ranking).
    /// </summary>
    [Serializable]
    public class FriendData : BaseAttribute
    {
        [JsonName("pid")]
        [DefaultValue(0)]
        public int PID = 0;

        //使用中的角色
        [JsonName("ri")]
        [DefaultValue(0)]
        public int RoleID = 0;

        [JsonName("rlv")]
        [DefaultValue((short)0)]
        public short RoleLV = 0;

        //角色的企劃 ID
        [JsonName("cdi")]
        [DefaultValue(0)]
        public int ConstDataID = 0;

        //使用中的寵物
        [JsonName("pi")]
        [DefaultValue(0)]
        public int PetID = 0;

        [JsonName("plv")]
        [DefaultValue((short)0)]
        public short PetLV = 0;

        /// <summary>
        /// Two sets of score fields follow: single play (whs, lwhs, hs, tbc) and battle (bws, bhs,
        /// bbc). Only single play has a last-week score.
        /// </summary>
        [JsonName("whs")]
        [DefaultValue(0)]
        public int WeeklyHighScore = 0;

        [JsonName("lwhs")]
        [DefaultValue(0)]
        public int LastWeekHighScore = 0;

        [JsonName("hs")]
        [DefaultValue(0)]
        public int HighestScore = 0;

        /// <summary>
        /// Battle counts are longs while the scores are ints.
        /// </summary>
        [JsonName("tbc")]
        [DefaultValue(0L)]
        public long TotalBattleCount = 0;

        [JsonName("bws")]
        [DefaultValue(0)]
        public int BattleWeeklyHighScore = 0;

        [JsonName("bhs")]
        [DefaultValue(0)]
        public int BattleHighestScore = 0;

        [JsonName("bbc")]
        [DefaultValue(0L)]
        public long BattleTotalBattleCount = 0;

        /// <summary>
        /// The three weekly ranks are shorts, each at most 32767.
        /// </summary>
        [JsonName("wr1")]
        [DefaultValue((short)0)]
        public short WeeklyRank_1 = 0;

        [JsonName("wr2")]
        [DefaultValue((short)0)]
        public short WeeklyRank_2 = 0;

        [JsonName("wr3")]
        [DefaultValue((short)0)]
        public short WeeklyRank_3 = 0;

        [JsonName("llt")]
        [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
        public DateTime LastLoginTime = MWKConstData.EmptyDateTime;

        //上次贈送友情點的時間
        [JsonName("sfpt")]
        [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
        public DateTime SendFPTime = MWKConstData.EmptyDateTime;

        //上次一起遊戲(應援)的時間與次數
        [JsonName("ut")]
        [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
        public DateTime UniteTime = MWKConstData.EmptyDateTime;

        [JsonName("uc")]
        [DefaultValue(0)]
        public int UniteCount = 0;

        /// <summary>
        /// MemberwiseClone copies every field. The ints, shorts and DateTimes become independent
        /// copies, while any reference-type field inherited from BaseAttribute would be shared with
        /// the original. The cast cannot fail, because the copy has the same runtime type.
        /// </summary>
        public FriendData Clone()
        {
            return (FriendData)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// 好友邀請者
    /// </summary>
    [Serializable]
    public class InviterData : BaseAttribute
    {
        /// <summary>
        /// PID and RoleID reuse FriendData's keys "pid" and "ri", so an inviter carries just those
        /// two parts of a friend.
        /// </summary>
        [JsonName("pid")]
        [DefaultValue(0)]
        public int PID = 0;

        [JsonName("ri")]
        [DefaultValue(0)]
        public int RoleID = 0;
    }

    /// <summary>
    /// 玩家的好友資料
    /// </summary>
    [Serializable]
    public class ActorFriendData
    {
        //友情點
        [JsonName("fp")]
        [DefaultValue((short)0)]
        public short FriendPoint = 0;

        //今日還能收到的友情點
        [JsonName("fprl")]
        [DefaultValue((short)0)]
        public short FriendPointReceiveLimit = 0;

        //好友上限
        [JsonName("mc")]
        [DefaultValue((short)0)]
        public short MaxCount = 0;

        //友情轉蛋已刷新的次數
        [JsonName("flrc")]
        [DefaultValue((short)0)]
        public short FriendLotteryRefreshCount = 0;
    }

    /// <summary>
    /// 友情轉蛋資料
    /// </summary>
    [Serializable]
    public class FriendLotteryData
    {
        /// <summary>
        /// The list is null by default, so readers must handle null as well as empty.
        /// </summary>
        [JsonName("sl")]
        [DefaultValue(null)]
        public List<FriendSlot> SlotList = null;

        /// <summary>
        /// Starts at MWKConstData.EmptyDateTime, like the other time fields.
        /// </summary>
        [JsonName("lut")]
        [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
        public DateTime LastUpdateTime = MWKConstData.EmptyDateTime;
    }

    /// <summary>
    /// 友情轉蛋的一格
    /// </summary>
    [Serializable]
    public class FriendSlot
    {
        [JsonName("id")]
        [DefaultValue(0)]
        public int ID = 0;

        /// <summary>
        /// Type tells how to read Num and ID, and a new slot defaults to gold.
        /// PlayFriendLotteryResult returns one of these slots as its Reward.
        /// </summary>
        [JsonName("t")]
        [DefaultValue(FriendSlotType.Gold)]
        public FriendSlotType Type = FriendSlotType.Gold;

        [JsonName("n")]
        [DefaultValue(0)]
        public int Num = 0;
    }
}
