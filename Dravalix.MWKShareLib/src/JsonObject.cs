/*
 * Payload classes for battle messages. Several results derive from MWKUserResult, and one command
 * derives from MWKUserCommand and has an empty result. Each field maps to a short JSON key and
 * carries a DefaultValue equal to its initializer, so a field left at 0 or false can be left out
 * of the JSON and still read back unchanged.
 */
using UtilityLib;
using System.ComponentModel;

namespace Dravalix.MWKShareLib
{
    public class Action_S2C_ReadyGoResult : MWKUserResult
    {
        [DefaultValue(false)]
        [JsonFx.Json.JsonName("fl")]
        public bool isBattleFriendOnline = false;
        [JsonFx.Json.JsonName("tt")]
        [DefaultValue(0)]
        public int TotalGameTime = 0;
    }

    public class Action_S2C_BossShowUpResult : MWKUserResult
    {
        [DefaultValue(0)]
        [JsonFx.Json.JsonName("bn")]
        public int BossNo = 0;
    }

    public class Action_S2C_BossDeadResult : MWKUserResult
    {
        [JsonFx.Json.JsonName("bn")]
        [DefaultValue(0)]
        public int BossNo = 0;
    }

    public class Action_S2C_AttackPlayerResult : MWKUserResult
    {
        [DefaultValue(0)]
        [JsonFx.Json.JsonName("pp")]
        public int PlayerPID = 0;
        [JsonFx.Json.JsonName("mh")]
        [DefaultValue(0)]
        public int PlayerHP = 0;
    }

    public class Action_S2C_CheerUpPlayerResult : MWKUserResult
    {
        [JsonFx.Json.JsonName("si")]
        [DefaultValue(0)]
        public int StringID = 0;
    }

    public class Action_S2C_PlayerDisconnectResult : MWKUserResult
    {
        [JsonFx.Json.JsonName("go")]
        [DefaultValue(0)]
        public int DisconnectPlayerPID = 0;
    }

    /// <summary>
    /// Tags the command for CommandTesting with a label, the ActionServer target and the Battle
    /// category; ItemNo goes out under key no.
    /// </summary>
    [CommandTesting("道具事件通知", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_BattleItemEventCommand : MWKUserCommand
    {
        [DefaultValue(0)]
        [JsonFx.Json.JsonName("no")]
        public int ItemNo = 0;
    }

    /// <summary>
    /// Has no fields of its own, so a reply carries only what MWKUserResult defines.
    /// </summary>
    public class Action_BattleItemEventResult : MWKUserResult
    {
    }
}
