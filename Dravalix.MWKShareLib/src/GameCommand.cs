/*
 * Defines the GameServer requests and replies for single play and shared tasks: settling a round's
 * score, reviving, using items in play or battle, drawing random players, getting the ActionServer
 * address, asking again for the last result, and polling for changed actor data. Results that can
 * change the actor send a whole Actor back under "ad" rather than single totals.
 * GetBattleServerInfoResult gives the address that the Action_ battle commands are then sent to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    #region 單人遊戲相關的 Command (GameServerWork)

    #region 遊戲結算
    /// <summary>
    /// GameServerWork fills every int field from the round's hashtable by field name, so the names
    /// are the keys the round adds (Score, Gold, Exp, LuckyCount, SSSCount, KillBossCount).
    /// </summary>
    [CommandTesting("遊戲結算的 Command", CommandSendTo.GameServer, CommandCategory.Game)]
    public class CalculateScoreCommand : MWKUserCommand
    {
        /// <summary>
        /// The per-round amounts are ints, while gold balances in other results (ActorGold) are
        /// longs.
        /// </summary>
        [JsonName("sc")]
        [DefaultValue(0)]
        public int Score = 0;

        [JsonName("ex")]
        [DefaultValue(0)]
        public int Exp = 0;

        [JsonName("gd")]
        [DefaultValue(0)]
        public int Gold = 0;

        [JsonName("lkc")]
        [DefaultValue(0)]
        public int LuckyCount = 0;

        [JsonName("sss")]
        [DefaultValue(0)]
        public int SSSCount = 0;

        [JsonName("kbc")]
        [DefaultValue(0)]
        public int KillBossCount = 0;

        /// <summary>
        /// The chips collected in the round. CalculateScoreResult returns a chip list under the
        /// same "cl" key.
        /// </summary>
        [JsonName("cl")]
        [DefaultValue(null)]
        public List<Chip> ChipList = null;
    }

    public class CalculateScoreResult : MWKUserResult
    {
        /// <summary>
        /// Carries the whole actor after settlement rather than the separate gains.
        /// </summary>
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        [JsonName("cl")]
        [DefaultValue(null)]
        public List<Chip> ChipList = null;

        /// <summary>
        /// StaticAct stays null unless the server fills it.
        /// </summary>
        [JsonName("sat")]
        [DefaultValue(null)]
        public StaticActivityData StaticAct = null;
    }
    #endregion

    #region 復活
    [CommandTesting("遊戲中復活", CommandSendTo.GameServer, CommandCategory.Game)]
    public class ReliveCommand : MWKUserCommand
    {
    }

    public class ReliveResult : MWKUserResult
    {
        /// <summary>
        /// Revive sends no fields; the reply returns the whole Actor as it stands after reviving.
        /// </summary>
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;
    }
    #endregion

    #region 使用道具
    [CommandTesting("遊戲中使用道具", CommandSendTo.GameServer, CommandCategory.Game)]
    public class UseItemCommand : MWKUserCommand
    {
        [JsonName("ui")]
        [DefaultValue(0)]
        public int UseItemID = 0;
    }

    public class UseItemResult : MWKUserResult
    {
        /// <summary>
        /// Echoes the requested item ID, so a reply can be matched to the item that was used.
        /// </summary>
        [JsonName("ui")]
        [DefaultValue(0)]
        public int UseItemID = 0;

        //使用後剩下的數量
        [JsonName("ic")]
        [DefaultValue((short)0)]
        public short ItemCount = 0;
    }

    /// <summary>
    /// Same fields and keys as UseItemCommand. It uses the Battle category but is still sent to the
    /// GameServer, not the ActionServer.
    /// </summary>
    [CommandTesting("對戰中使用道具", CommandSendTo.GameServer, CommandCategory.Battle)]
    public class BattleUseItemCommand : MWKUserCommand
    {
        [JsonName("ui")]
        [DefaultValue(0)]
        public int UseItemID = 0;
    }

    public class BattleUseItemResult : MWKUserResult
    {
        [JsonName("ui")]
        [DefaultValue(0)]
        public int UseItemID = 0;

        [JsonName("ic")]
        [DefaultValue((short)0)]
        public short ItemCount = 0;
    }
    #endregion

    #region 取得隨機玩家
    [CommandTesting("取得隨機玩家", CommandSendTo.GameServer, CommandCategory.Game)]
    public class GetRandomPlayerCommand : MWKUserCommand
    {
        //不要的玩家(好友)
        [JsonName("fl")]
        [DefaultValue(null)]
        public List<int> FriendList = null;
    }

    public class GetRandomPlayerResult : MWKUserResult
    {
        /// <summary>
        /// Random players arrive as FriendData, the same record used for friends.
        /// </summary>
        [JsonName("rl")]
        [DefaultValue(null)]
        public List<FriendData> RandomList = null;
    }
    #endregion

    #region 取得對戰伺服器
    [CommandTesting("取得 ActionServer 的位址", CommandSendTo.GameServer, CommandCategory.Battle)]
    public class GetBattleServerInfoCommand : MWKUserCommand
    {
    }

    public class GetBattleServerInfoResult : MWKUserResult
    {
        /// <summary>
        /// The address stays null and the port 0 unless the server fills them.
        /// </summary>
        [JsonName("ip")]
        [DefaultValue(null)]
        public string ConnectIP = null;

        [JsonName("pt")]
        [DefaultValue(0)]
        public int ConnectPort = 0;
    }
    #endregion

    #region 取得最後的結果
    /// <summary>
    /// Asks again for the result of the command whose CommandSeq it carries, after a timeout.
    /// </summary>
    [CommandTesting("取得最後一個命令的結果", CommandSendTo.GameServer, CommandCategory.Utility)]
    public class GetLastResultDataCommand : MWKUserCommand
    {
    }
    #endregion

    #region 取得玩家資料
    [CommandTesting("取得玩家更新的資料", CommandSendTo.GameServer, CommandCategory.Actor)]
    public class GetActorDataCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// NewData is null when nothing changed; in it, a null list means that part did not change.
    /// </summary>
    public class GetActorDataResult : MWKUserResult
    {
        /// <summary>
        /// A nested Serializable type, so it is carried inside the result. ActorData and ExtraData
        /// are whole records, and the lists hold mail, friends, friend invites and daily quests.
        /// </summary>
        [Serializable]
        public class ActorNewData
        {
            [JsonName("ad")]
            [DefaultValue(null)]
            public Actor ActorData = null;

            [JsonName("aed")]
            [DefaultValue(null)]
            public ActorExtraData ExtraData = null;

            [JsonName("ml")]
            [DefaultValue(null)]
            public List<MailData> NewMailList = null;

            [JsonName("fl")]
            [DefaultValue(null)]
            public List<FriendData> FriendList = null;

            [JsonName("fil")]
            [DefaultValue(null)]
            public List<InviterData> FriendInviteList = null;

            [JsonName("dql")]
            [DefaultValue(null)]
            public List<DailyQuestData> DailyQuestList = null;
        }

        /// <summary>
        /// NewData is the only field, so a client must check it for null before reading any part.
        /// </summary>
        [JsonName("nd")]
        [DefaultValue(null)]
        public ActorNewData NewData = null;
    }
    #endregion

    #endregion
}
