using System;
using System.Collections.Generic;
using System.ComponentModel;
using UtilityLib;
using JsonFx.Json;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 用戶請求命令共用部份
    /// </summary>
    [Serializable]
    public class MWKUserCommand : Command
    {
        /// <summary>
        /// 驗證碼
        /// </summary>
        [DefaultValue((string)null)]
        [JsonName("_t")]
        public string Token = null;

        /// <summary>
        /// 命令序號
        /// </summary>
        [DefaultValue(0)]
        [JsonName("_q")]
        public int CommandSeq = 0;

        /// <summary>
        /// 真正的型別
        /// </summary>
        [DefaultValue((string)null)]
        [JsonName("_re")]
        public string m_realType = null;

        /// <summary>
        /// Client program process id
        /// </summary>
        [DefaultValue(0)]
        [Browsable(false)]
        public int PID = 0;

        /// <summary>
        /// 初始化指令
        /// </summary>
        public MWKUserCommand()
        {
            // GetType returns the runtime type, so a subclass stores its own name here rather than
            // MWKUserCommand, and that name is written as "_re".
            m_realType = this.GetType().Name;
        }

        /// <summary>
        /// 玩家/用戶 ID
        /// </summary>
        /// <value>The account ID.</value>
        [DefaultValue(0)]
        [Browsable(false)]
        [JsonIgnore]
        public int AccountID
        {
            // JsonIgnore keeps this out of the JSON, so a deserialized command holds 0 here until
            // the receiving side sets it.
            get;
            set;
        }

        /// <summary>
        /// 資料存取用, 該帳號所屬資料庫的 DB 編號
        /// </summary>
        [JsonIgnore]
        [Browsable(false)]
        [DefaultValue(0)]
        public int DBNo
        {
            get;
            set;
        }

        /// <summary>
        /// 資料存取用, 該帳號所屬資料庫的連線字串
        /// </summary>
        [DefaultValue((string)null)]
        [Browsable(false)]
        [JsonIgnore]
        public string DBConnectionString
        {
            // Not serialized either; it stays null after deserializing until assigned.
            get;
            set;
        }

        /// <summary>
        /// Socket 連線 ID
        /// </summary>
        [JsonIgnore]
        [DefaultValue((string)null)]
        [Browsable(false)]
        public string SocketID
        {
            get;
            set;
        }

        /// <summary>
        /// 複製內容至
        /// </summary>
        /// <param name="target">對象</param>
        public override void CopyTo(Command target)
        {
            // This copies only what Command.CopyTo copies; Token, CommandSeq, PID and the
            // server-side values need CopyUserCommandTo.
            base.CopyTo(target);
        }

        /// <summary>
        /// Command 複製至另一 Command
        /// </summary>
        /// <param name="target"></param>
        public void CopyUserCommandTo(MWKUserCommand target)
        {
            // m_realType is not copied, so the target keeps its own type name.
            base.CopyTo(target);
            target.Token = this.Token;
            target.CommandSeq = this.CommandSeq; ;
            target.AccountID = this.AccountID;
            target.PID = this.PID;
            target.DBNo = this.DBNo;
            target.DBConnectionString = this.DBConnectionString;
            target.SocketID = this.SocketID;
        }
    }
}
