namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 配對通知的結果
    /// </summary>
    public class Action_GameStartResult : MWKUserResult
    {
        /// <summary>
        /// 目標資料
        /// </summary>
        [DefaultValue(null)]
        [JsonName("ta")]
        public System.Collections.Generic.List<FriendData> TargetDataList = default(System.Collections.Generic.List<FriendData>);

        /// <summary>
        /// Inviter 的 PID
        /// </summary>
        [JsonName("ip")]
        [DefaultValue(0)]
        public int InviterPID = 0;
        
        /// <summary>
        /// 地圖 No
        /// </summary>
        [JsonName("mn")]
        [DefaultValue((short)0)]
        public short MapNo = 0;
    }
}
