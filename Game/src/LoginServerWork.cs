/*
 * Builds one command object per account action from the caller's arguments and hands it to
 * ServerService with the caller's callback, choosing the login or the game server per action.
 * RegisterService pairs each command type with the result type its reply is read as. MobileLogin
 * also keeps a per-install device ID in PlayerPrefs.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

/// <summary>
/// Account requests. The logins, CreateAccount, the verification codes and ResetPassword go to the
/// login server; CreateActor and BindingAccount act on the logged-in account, so they go to the
/// game server with its token. The three logins are all answered with a MobileLoginResult.
/// </summary>
public class LoginServerWork : BaseServerWork<LoginServerWork>
{
	public LoginServerWork():base()
    {
    }

	protected override void Initialize()
	{
    }

    protected override void RegisterService()
    {
        // The first five pairs pass true for both flags; the three below differ only in the last
        // flag.
        Singleton<ServerService>.Instance.RegisterService(typeof(AccountLoginCommand), typeof(MobileLoginResult), true, true);
        Singleton<ServerService>.Instance.RegisterService(typeof(MobileLoginCommand), typeof(MobileLoginResult), true, true);
        Singleton<ServerService>.Instance.RegisterService(typeof(CMGAccountLoginCommand), typeof(MobileLoginResult), true, true);
        Singleton<ServerService>.Instance.RegisterService(typeof(CreateActorCommand), typeof(CreateActorResult), true, true);
        Singleton<ServerService>.Instance.RegisterService(typeof(ResetPasswordCommand), typeof(ResetPasswordResult), true, true);
        // The register and bind screens show these errors beside their fields, so no message box.
        Singleton<ServerService>.Instance.RegisterService(typeof(CreateAccountCommand), typeof(CreateAccountResult), true, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(GetVerificationCodeCommand), typeof(GetVerificationCodeResult), true, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(BindingAccountCommand), typeof(BindingAccountResult), true, false);
    }

    /// <summary>
    /// clientVersion is passed through unchanged in all three logins.
    /// </summary>
    public void AccountLogin(string account, string password, string clientVersion, ServerResultData.ServerResultCallback callback)
    {
        // Nothing is checked here, so an empty or null account or password goes to the server as
        // given.
        AccountLoginCommand cmd = new AccountLoginCommand();
        cmd.Account = account;
        cmd.Password = password;
        cmd.ClientVersion = clientVersion;

        Singleton<ServerService>.Instance.SendToLoginServer(cmd, callback);
    }

    //端末のIDでログイン; the ID is made once and kept in PlayerPrefs
    public void MobileLogin(string clientVersion, ServerResultData.ServerResultCallback callback)
    {
        // The ID is created only when the key is missing, so every later call reuses it until
        // PlayerPrefs is cleared. Save writes it at once instead of waiting for the application to
        // quit.
        if (!PlayerPrefs.HasKey("UnityID"))
        {
            // Format "N" gives 32 hex digits without hyphens.
            PlayerPrefs.SetString("UnityID", System.Guid.NewGuid().ToString("N"));
            PlayerPrefs.Save();
        }
        MobileLoginCommand cmd = new MobileLoginCommand();
        cmd.ClientVersion = clientVersion;
        cmd.UnityID = PlayerPrefs.GetString("UnityID");
        // Every platform other than iPhone, the editor and desktop included, is reported as
        // Android.
        cmd.UserMobileOS = Application.platform == RuntimePlatform.IPhonePlayer ? MobileOSType.iOS : MobileOSType.Android;

        Singleton<ServerService>.Instance.SendToLoginServer(cmd, callback);
    }

    //移動認証のアカウント(Push.CMGLoginCallBack)でログイン
    public void CMGLogin(string clientVersion, ServerResultData.ServerResultCallback callback)
    {
        CMGAccountLoginCommand cmd = new CMGAccountLoginCommand();
        // Read at call time, so whatever the static field holds then is sent.
        cmd.Account = MainManage.g_sCMGAccount;
        cmd.ClientVersion = clientVersion;

        Singleton<ServerService>.Instance.SendToLoginServer(cmd, callback);
    }

    public void CreateAccount(string account, string password, int verificationCode, ServerResultData.ServerResultCallback callback)
    {
        CreateAccountCommand cmd = new CreateAccountCommand();
        cmd.Account = account;
        cmd.Password = password;
        cmd.VerificationCode = verificationCode;

        Singleton<ServerService>.Instance.SendToLoginServer(cmd, callback);
    }

    public void CreateActor(string name, ServerResultData.ServerResultCallback callback)
    {
        CreateActorCommand cmd = new CreateActorCommand();
        cmd.Name = name;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //アカウント作成用の認証コード(メール)
    public void GetMailVerificationCode(string email, ServerResultData.ServerResultCallback callback)
    {
        // The mail and mobile requests differ only in name: both send CodeType CreateAccount, with
        // the address or the number as Account.
        GetVerificationCode(VerificationCodeType.CreateAccount, email, callback);
    }

    //アカウント作成用の認証コード(携帯電話)
    public void GetMobileVerificationCode(string phoneNumber, ServerResultData.ServerResultCallback callback)
    {
        GetVerificationCode(VerificationCodeType.CreateAccount, phoneNumber, callback);
    }

    public void GetResetPasswordVerificationCode(string account, ServerResultData.ServerResultCallback callback)
    {
        // Same command as the two above, only with CodeType ResetPassword.
        GetVerificationCode(VerificationCodeType.ResetPassword, account, callback);
    }

    /// <summary>
    /// All three code requests end here, so one registered command and result type serve every code
    /// kind.
    /// </summary>
    public void GetVerificationCode(VerificationCodeType codeType, string account, ServerResultData.ServerResultCallback callback)
    {
        GetVerificationCodeCommand cmd = new GetVerificationCodeCommand();
        cmd.CodeType = codeType;
        cmd.Account = account;

        Singleton<ServerService>.Instance.SendToLoginServer(cmd, callback);
    }

    public void ResetPassword(string account, string newPassword, int verificationCode, ServerResultData.ServerResultCallback callback)
    {
        ResetPasswordCommand cmd = new ResetPasswordCommand();
        cmd.Account = account;
        cmd.NewPassword = newPassword;
        cmd.VerificationCode = verificationCode;

        // The command carries the new password and the code; the old password is not part of it.
        Singleton<ServerService>.Instance.SendToLoginServer(cmd, callback);
    }

    public void BindingAccount(string account, string password, int verificationCode, ServerResultData.ServerResultCallback callback)
    {
        BindingAccountCommand cmd = new BindingAccountCommand();
        cmd.Account = account;
        cmd.Password = password;
        cmd.VerificationCode = verificationCode;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
