/*
 * Defines the GameServer request to start playing, which names a partner by UnitePID. Its result
 * carries the actor data and that partner's friend data.
 */
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;



namespace Dravalix.MWKShareLib
{
    [CommandTesting("玩家進行遊戲的 Command", CommandSendTo.GameServer, CommandCategory.Battle)]
    public class BattlePlayGameCommand : MWKUserCommand
    {
        [JsonName("up")]
        [DefaultValue(0)]
        public int UnitePID = 0;
    }

    public class BattlePlayGameResult : MWKUserResult
    {
        //玩家資料
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        //玩家邀請的夥伴
        [JsonName("uf")]
        [DefaultValue(null)]
        public FriendData UniteFriend = null;
    }
}
