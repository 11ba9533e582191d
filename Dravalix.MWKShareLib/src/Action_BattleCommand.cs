/*
 * Defines the messages a client exchanges with the ActionServer during a two-player battle:
 * entering the lobby, leaving the wait or random pairing, inviting a player, attacking a monster,
 * and reporting death, game over, the countdown, a boss appearing and a cheer. Commands derive
 * from MWKUserCommand and replies from MWKUserResult. Each field travels under its short JsonName
 * key and has a DefaultValue equal to its initializer. CommandTesting tags each command with the
 * server it goes to and a category.
 */
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    #region 和 ActionServer 溝通的對戰 Command
    /// <summary>
    /// BattleDead, BattleGameOver, BattleReadyGo, BattleBossShowUp and CheerUp are answered with the
    /// result classes the server also pushes to the partner (Action_PlayerDeadResult,
    /// Action_GameOverResult, Action_S2C_ReadyGoResult, Action_S2C_BossShowUpResult,
    /// Action_S2C_CheerUpPlayerResult).
    /// </summary>
    [CommandTesting("進入對戰大廳", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_EnterBattleLobbyCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// An empty result: the reply carries only what MWKUserResult itself holds.
    /// </summary>
    public class Action_EnterBattleLobbyResult : MWKUserResult
    {
    }

    [CommandTesting("離開對戰等待", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_LeaveBattleCommand : MWKUserCommand
    {
    }

    public class Action_LeaveBattleResult : MWKUserResult
    {
    }

    [CommandTesting("離開隨機配對", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_LeaveRandomPairCommand : MWKUserCommand
    {
    }

    public class Action_LeaveRandomPairResult : MWKUserResult
    {
    }

    /// <summary>
    /// The command names the invited player only by PID; a field left unset stays at 0.
    /// </summary>
    [CommandTesting("邀請對戰", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_InviteBattleCommand : MWKUserCommand
    {
        //被邀請的玩家
        [JsonName("bp")]
        [DefaultValue(0)]
        public int BattlePID = 0;
    }

    public class Action_InviteBattleResult : MWKUserResult
    {
    }

    /// <summary>
    /// Pushed to the invited player (ResultValue P2P_INVITE).
    /// </summary>
    public class Action_SendInviteBattleToTargetResult : MWKUserResult
    {
        /// <summary>
        /// The PID and display name of the player who sent the Action_InviteBattleCommand.
        /// </summary>
        [JsonName("ip")]
        [DefaultValue(0)]
        public int InvitePID = 0;

        [JsonName("in")]
        [DefaultValue(null)]
        public string InviteName = null;
    }

    [CommandTesting("攻擊怪物", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_AttackMonsterCommand : MWKUserCommand
    {
        /// <summary>
        /// The reply uses the same "mn" key, so a reply can be matched to the monster that was hit.
        /// </summary>
        [JsonName("mn")]
        [DefaultValue(0)]
        public int MonsterNo = 0;

        /// <summary>
        /// The client sends the damage it dealt, but the reply holds the HP left (a long), not the
        /// damage applied.
        /// </summary>
        [JsonName("dm")]
        [DefaultValue(0)]
        public int Damage = 0;
    }

    public class Action_AttackMonsterResult : MWKUserResult
    {
        /// <summary>
        /// This echoes MonsterNo from the command under the same key.
        /// </summary>
        [JsonName("mn")]
        [DefaultValue(0)]
        public int MonsterNo = 0;

        //攻擊後怪物剩下的血量
        [JsonName("mh")]
        [DefaultValue(0L)]
        public long MonsterHP = 0;
    }

    [CommandTesting("玩家死亡", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_BattleDeadCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// Score and Exp use the same keys, "sc" and "ex", as CalculateScoreCommand, but this command
    /// goes to the ActionServer.
    /// </summary>
    [CommandTesting("玩家遊戲結束", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_BattleGameOverCommand : MWKUserCommand
    {
        [JsonName("sc")]
        [DefaultValue(0)]
        public int Score = 0;

        [JsonName("ex")]
        [DefaultValue(0)]
        public int Exp = 0;
    }

    [CommandTesting("對戰開始倒數", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_BattleReadyGoCommand : MWKUserCommand
    {
        /// <summary>
        /// The countdown command carries only the total game time, as an int.
        /// </summary>
        [JsonName("tt")]
        [DefaultValue(0)]
        public int TotalGameTime = 0;
    }

    [CommandTesting("Boss 出現", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_BattleBossShowUpCommand : MWKUserCommand
    {
        /// <summary>
        /// BossNo names which boss appeared; the partner receives it through
        /// Action_S2C_BossShowUpResult.
        /// </summary>
        [JsonName("bn")]
        [DefaultValue(0)]
        public int BossNo = 0;
    }

    [CommandTesting("為隊友加油", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_CheerUpCommand : MWKUserCommand
    {
        /// <summary>
        /// The cheer is sent as a text ID, an int, not as the text itself.
        /// </summary>
        [JsonName("si")]
        [DefaultValue(0)]
        public int StringID = 0;
    }
    #endregion
}
