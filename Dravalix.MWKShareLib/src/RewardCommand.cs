/*
 * Defines the GameServer commands for claiming the daily login reward, the online reward and a
 * daily quest's reward. The replies send balances and updated records (daily reward data, a chip,
 * extra data) for the client to take over.
 */
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    #region 獎勵相關的 Command (DailyRewrdServerWork)
    /// <summary>
    /// Each value is a new total; 0 means that reward was not given.
    /// </summary>
    [CommandTesting("玩家領取每日登入獎勵", CommandSendTo.GameServer, CommandCategory.Reward)]
    public class ReceviedDailyRewardCommand : MWKUserCommand
    {
    }

    public class ReceviedDailyRewardResult : MWKUserResult
    {
        /// <summary>
        /// Gold is a long, gems an int and EP a short, the same widths the other results use.
        /// </summary>
        [JsonName("gd")]
        [DefaultValue(0L)]
        public long ActorGold = 0;

        [JsonName("ge")]
        [DefaultValue(0)]
        public int ActorGem = 0;

        [JsonName("ep")]
        [DefaultValue((short)0)]
        public short ActorEP = 0;

        /// <summary>
        /// ItemID and ItemCount go together: which item, and the new total held of it.
        /// </summary>
        [JsonName("ii")]
        [DefaultValue(0)]
        public int ItemID = 0;

        [JsonName("ic")]
        [DefaultValue((short)0)]
        public short ItemCount = 0;

        /// <summary>
        /// ActorDailyRewardData is the daily reward record after the claim; it stays null unless
        /// the server fills it.
        /// </summary>
        [JsonName("dr")]
        [DefaultValue(null)]
        public DailyRewardData ActorDailyRewardData = null;
    }

    [CommandTesting("玩家領取在線獎勵", CommandSendTo.GameServer, CommandCategory.Reward)]
    public class ReceviedOnlineRewardCommand : MWKUserCommand
    {
    }

    public class ReceviedOnlineRewardResult : MWKUserResult
    {
        [JsonName("gd")]
        [DefaultValue(0L)]
        public long ActorGold = 0;

        [JsonName("ge")]
        [DefaultValue(0)]
        public int ActorGem = 0;

        [JsonName("ep")]
        [DefaultValue((short)0)]
        public short ActorEP = 0;

        /// <summary>
        /// Beyond the daily reward's fields, the online reward reply can also carry friend points,
        /// a chip record and ActorExtraData.
        /// </summary>
        [JsonName("fp")]
        [DefaultValue((short)0)]
        public short FriendPoint = 0;

        [JsonName("cd")]
        [DefaultValue(null)]
        public Chip ChipData = null;

        [JsonName("aed")]
        [DefaultValue(null)]
        public ActorExtraData ExtraData = null;
    }

    [CommandTesting("玩家領取每日任務獎勵", CommandSendTo.GameServer, CommandCategory.Reward)]
    public class ReceivedDailyQuestRewardCommand : MWKUserCommand
    {
        /// <summary>
        /// QuestID names the daily quest being claimed. The reply carries only the gem total.
        /// </summary>
        [JsonName("qi")]
        [DefaultValue(0)]
        public int QuestID = 0;
    }

    public class ReceivedDailyQuestRewardResult : MWKUserResult
    {
        [JsonName("ge")]
        [DefaultValue(0)]
        public int ActorGem = 0;
    }
    #endregion
}
