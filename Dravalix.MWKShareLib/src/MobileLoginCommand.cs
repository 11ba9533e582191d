namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;
    using UtilityLib;

    /// <summary>
    /// 登入指令
    /// </summary>
    [CommandTesting("向 LoginServer 登入，如帳號是新的會建立新帳號", CommandSendTo.LoginServer, CommandCategory.Login)]
    public class MobileLoginCommand : Command
    {
        /// <summary>
        /// 用戶端版本
        /// </summary>
        [JsonName("v")]
        [DefaultValue(null)]
        public string ClientVersion = null;

        /// <summary>
        /// 廠商給與的 ID
        /// </summary>
        [DefaultValue(null)]
        [JsonName("u")]
        public string UnityID = null;

        /// <summary>
        /// 客戶端作業系統
        /// </summary>
        [DefaultValue(null)]
        [JsonName("m")]
        public MobileOSType UserMobileOS = MobileOSType.Android;
    }

    /// <summary>
    /// 登入結果
    /// </summary>
    public class MobileLoginResult : Result
    {
        /// <summary>
        /// 新的 Token，用戶端要記錄起來，以後使用
        /// </summary>
        [JsonName("t")]
        [DefaultValue(null)]
        public string NewToken = null;

        /// <summary>
        /// 要導入到此 Game Server 上
        /// </summary>
        [JsonName("sa")]
        [DefaultValue(null)]
        public string GameServerAddress = null;

        /// <summary>
        /// 是否可以替換 Mac Address
        /// </summary>
        [JsonName("ib")]
        [DefaultValue(false)]
        public bool IsBind = false;

        /// <summary>
        /// 遊戲更新主機
        /// </summary>
        [JsonName("ps")]
        [DefaultValue(null)]
        public string PatchServerAddress = null;
    }
}
