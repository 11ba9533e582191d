/*
 * Password reset screen. The user first requests a verification code for an account, which starts
 * a cooldown shown on the button. The user then submits a new password together with the code.
 * Both actions check the inputs locally and call the server only when the checks pass. A
 * successful reset returns to the previous screen.
 */
using UnityEngine;

using Dravalix.MWKShareLib;

using UtilityLib;

public class UIForgetPassword : UIBasic {
	
	public UIInput accountInput;
	public UIInput passwordInput;
	public UIInput confirmPasswordInput;
	public UIInput verificationInput;

	public NguiButton verificationBtn;
	public UILabel verificationLabel;
	
	private bool mIsStartVerification = false;
	private float mStartVerificationTime = 0;
	
	protected override void Start ()
	{		
		base.Start ();
		
		// Wired by method name, so the string must match SendGetVerificationCode.
		InitNguiBtn(verificationBtn,"SendGetVerificationCode");
	}
	
	public override void UpdateUI ()
	{
		base.UpdateUI ();
		
		if (PlayerPrefs.HasKey("account"))
		{
			// Prefills the account last saved under the "account" key.
			accountInput.text = PlayerPrefs.GetString("account");
		}
		else
		{
			accountInput.text = "请输入邮箱或手机号码";
		}
	}
	
	void Update()
	{
		if (mIsStartVerification)
		{
			// Once the wait has passed, the button becomes clickable again and its label is
			// restored.
			if (Time.realtimeSinceStartup - mStartVerificationTime > DataSetting.WAIT_FOR_VERIFICATION_SECONDS)
			{
				mIsStartVerification = false;
				mStartVerificationTime = 0;
				verificationBtn.collider.enabled = true;
				verificationLabel.text = "获取验证码";
			}
			else
			{
				// Shows whole seconds rounded up; e.g. 47.2 s remaining shows 48.
				int waitForSeconds = Mathf.CeilToInt(DataSetting.WAIT_FOR_VERIFICATION_SECONDS - (Time.realtimeSinceStartup - mStartVerificationTime));
				verificationLabel.text = waitForSeconds.ToString();
			}
		}
	}
					
	protected override void ChangeUIInterfaceBack ()
	{
		base.ChangeUIInterfaceBack ();
	}
	
	protected override void ChangeUIInterfaceNext ()
	{
		base.ChangeUIInterfaceNext ();
		
		if (CheckInput())
		{
			// CheckInput has already confirmed that this text parses as an int, so Parse does not
			// throw here.
			int _verificationCode = int.Parse(verificationInput.text);
			Singleton<ServerResultManager>.Instance.ResetPassword (accountInput.text, passwordInput.text, _verificationCode,
				(bool state, object datas)=>	
				{
					if(state)
					{
						// Back to the login screen, to log in with the new password.
						ChangeUIInterfaceBack();
					}
				});
			
		}	
	}

	void SendGetVerificationCode()
	{
		if(CheckSendGetVerificationCode())
		{
			Singleton<ServerResultManager>.Instance.GetResetPasswordVerificationCode (accountInput.text,
				(bool state, object datas)=>
				{
					if(state)
					{
						// The cooldown starts only when the server accepts the request; after a
						// failed request the button stays usable.
						mIsStartVerification = true;
						mStartVerificationTime = Time.realtimeSinceStartup;
						verificationBtn.collider.enabled = false;
					}
				});
		}
		
	}
	
	bool CheckSendGetVerificationCode ()
	{
		if (string.IsNullOrEmpty(accountInput.text))
		{
			accountInput.label.text = "请输入账号";
			return false;
		}
		else if (!Utility.IsMobilePhone(accountInput.text) && !Utility.IsEmail(accountInput.text))
		{
			accountInput.label.text = "输入格式不正确";
			return false;
		}
		else
		{
			return true;
		}
	}
	
	bool CheckInput ()
	{
		// Every check runs instead of stopping at the first failure, so each bad field gets its
		// message; a later check on the same label replaces an earlier message.
		bool isOk = true;
		if (string.IsNullOrEmpty(accountInput.text))
		{
			accountInput.label.text = "请输入账号";
			isOk = false;
		}
		if (!Utility.IsMobilePhone(accountInput.text) && !Utility.IsEmail(accountInput.text))
		{
			accountInput.label.text = "输入格式不正确";
			isOk = false;
		}
		if (passwordInput.text != confirmPasswordInput.text)
		{
			confirmPasswordInput.label.text = "确认密码不符合";
			isOk = false;
		}
		// The new password must pass IsNatural_Number.
		if (!Utility.IsNatural_Number (passwordInput.text))
		{
			passwordInput.label.text = "密码格式不正确";
			isOk = false;
		}
		if (string.IsNullOrEmpty (verificationInput.text))
		{
			passwordInput.label.text = "请输入验证码";
			isOk = false;
		}
		int number = 0;
		if (!int.TryParse(verificationInput.text,out number))
		{
			verificationInput.label.text = "验证码格式不正确";
			isOk = false;
		}
		return isOk;
	}
}
