using System;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    #region 帳號相關的 Command (LoginServerWork)

    #region 帳號登入
    /// <summary>
    /// Answered with a MobileLoginResult (token, game server and patch server addresses), as the
    /// mobile login is.
    /// </summary>
    [CommandTesting("使用帳號密碼向 LoginServer 登入", CommandSendTo.LoginServer, CommandCategory.Login)]
    public class AccountLoginCommand : UtilityLib.Command
    {
        [JsonName("acc")]
        [DefaultValue(null)]
        public String Account = null;

        [JsonName("pw")]
        [DefaultValue(null)]
        public String Password = null;

        [JsonName("v")]
        [DefaultValue(null)]
        public String ClientVersion = null;
    }
    #endregion

    #region 移動認證登入
    /// <summary>
    /// Logs in with the account the China Mobile game SDK reported; answered with a MobileLoginResult.
    /// </summary>
    [CommandTesting("使用移動認證帳號向 LoginServer 登入", CommandSendTo.LoginServer, CommandCategory.Login)]
    public class CMGAccountLoginCommand : UtilityLib.Command
    {
        [JsonName("acc")]
        [DefaultValue(null)]
        public String Account = null;

        [JsonName("v")]
        [DefaultValue(null)]
        public String ClientVersion = null;
    }
    #endregion

    #region 建立帳號
    [CommandTesting("建立新帳號", CommandSendTo.LoginServer, CommandCategory.Login)]
    public class CreateAccountCommand : UtilityLib.Command
    {
        [JsonName("acc")]
        [DefaultValue(null)]
        public String Account = null;

        [JsonName("pw")]
        [DefaultValue(null)]
        public String Password = null;

        [JsonName("vc")]
        [DefaultValue(0)]
        public Int32 VerificationCode = 0;
    }

    public class CreateAccountResult : MWKUserResult
    {
    }
    #endregion

    #region 取得驗証碼
    /// <summary>
    /// Asks for a code sent to the account (a mail address or a phone number) for the given use.
    /// </summary>
    [CommandTesting("玩家要求取得驗証碼", CommandSendTo.LoginServer, CommandCategory.Login)]
    public class GetVerificationCodeCommand : UtilityLib.Command
    {
        [JsonName("vct")]
        [DefaultValue(VerificationCodeType.CreateAccount)]
        public VerificationCodeType CodeType = VerificationCodeType.CreateAccount;

        [JsonName("acc")]
        [DefaultValue(null)]
        public String Account = null;
    }

    public class GetVerificationCodeResult : MWKUserResult
    {
    }
    #endregion

    #region 創角
    /// <summary>
    /// Sent to the game server with the token of the logged-in account, which has no actor yet.
    /// </summary>
    [CommandTesting("建立玩家角色", CommandSendTo.GameServer, CommandCategory.Actor)]
    public class CreateActorCommand : MWKUserCommand
    {
        [JsonName("n")]
        [DefaultValue(null)]
        public String Name = null;
    }

    public class CreateActorResult : MWKUserResult
    {
    }
    #endregion

    #region 綁定帳號
    /// <summary>
    /// Binds the account of the token (a mobile login) to an account name and password; sent to the
    /// game server so the token names the account.
    /// </summary>
    [CommandTesting("綁定帳號", CommandSendTo.GameServer, CommandCategory.Login)]
    public class BindingAccountCommand : MWKUserCommand
    {
        [JsonName("acc")]
        [DefaultValue(null)]
        public String Account = null;

        [JsonName("pw")]
        [DefaultValue(null)]
        public String Password = null;

        [JsonName("vc")]
        [DefaultValue(0)]
        public Int32 VerificationCode = 0;
    }

    public class BindingAccountResult : MWKUserResult
    {
    }
    #endregion

    #endregion
}
