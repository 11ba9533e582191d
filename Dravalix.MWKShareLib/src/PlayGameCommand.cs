namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 玩遊戲的 Command
    /// </summary>
    [CommandTesting("玩家進行遊戲的 Command", CommandSendTo.GameServer, CommandCategory.Game)]
    public class PlayGameCommand : MWKUserCommand
    {
        /// <summary>
        /// 搭檔的 PID
        /// 如果是 0 代表隨機配對，客戶端不會傳送隨機配對的 Command
        /// 如果是 1 代表系統配對，客戶端直接開始連線(真正的系配時間在連線後 Server 會判斷)
        /// </summary>
        [DefaultValue(0)]
        [JsonName("up")]
        public int UnitePID = 0;
    }

    /// <summary>
    /// 玩遊戲的結果
    /// </summary>
    public class PlayGameResult : MWKUserResult
    {
        /// <summary>
        /// 更新後的玩家角色資料
        /// </summary>
        [DefaultValue(null)]
        [JsonName("ad")]
        public Actor ActorData = default(Actor);

        /// <summary>
        /// 搭檔資料
        /// </summary>
        [DefaultValue(null)]
        [JsonName("uf")]
        public FriendData UniteFriend = default(FriendData);

        /// <summary>
        /// 加成組合
        /// </summary>
        [DefaultValue(0)]
        [JsonName("gid")]
        public int GainID = 0;
    }
}
