using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    #region 郵件相關的 Command
    /// <summary>
    /// Takes a mail and its attachment. Each value of the result is a new total, 0 when the mail
    /// did not change it.
    /// </summary>
    [CommandTesting("領取郵件", CommandSendTo.GameServer, CommandCategory.Mail)]
    public class UseMailCommand : MWKUserCommand
    {
        [JsonName("ms")]
        [DefaultValue(0L)]
        public long MailSeqID = 0;
    }

    public class UseMailResult : MWKUserResult
    {
        [JsonName("ex")]
        [DefaultValue(0)]
        public int EXP = 0;

        [JsonName("lv")]
        [DefaultValue((short)0)]
        public short ActorLV = 0;

        [JsonName("gd")]
        [DefaultValue(0L)]
        public long gold = 0;

        [JsonName("ge")]
        [DefaultValue(0)]
        public int gem = 0;

        //體力
        [JsonName("pp")]
        [DefaultValue(0)]
        public int pPoint = 0;

        //友情點
        [JsonName("fp")]
        [DefaultValue(0)]
        public int FPoint = 0;

        [JsonName("rl")]
        [DefaultValue(0)]
        public int ReceiveLimit = 0;

        [JsonName("it")]
        [DefaultValue(null)]
        public MailData.AnnexData item = null;

        [JsonName("sat")]
        [DefaultValue(null)]
        public StaticActivityData StaticAct = null;
    }
    #endregion
}
