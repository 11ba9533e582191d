/*
 * Login screen. On its first display it shows a loading group while const data is preloaded; later
 * displays go straight to the login group. A player logs in either with the mobile login button or
 * through the account and password panel. Both routes lead to the loading view, whose finish
 * callback sends the player to nickname entry, a weekly rank view, a notice or the main game. The
 * account and password are remembered according to their checkboxes and filled back in from local
 * storage.
 */
using System.Collections;
using UnityEngine;

public class UISimpleLogin : UIBasic 
{	
	public const float OPEN_ANIMATION_SECONDS = 0.15f;
	public const float WAIT_DELAY_SECONDS = 1f;
	
	
	public GameObject loadingGroup;
	public UILabel  loadingTextLabel;
		
	public GameObject loginGroup;
	public UIButton loginButton;
	
	
	public UIButton loginPanelButton;
	
	public GameObject loginPanelGroup;
	public UIInput accounInput;
	public UIInput passwordInput;
	public UICheckbox accountCheckbox;
	public UICheckbox passwordCheckbox;
	public UIButton accounLoginButton;	
	public UIButton registerButton;
	public UIButton forgetPasswordButton;
	
	public UIButton backButton;
	
	/// <summary>
	/// Ensures the const data preload coroutine starts only once per instance.
	/// </summary>
	bool mHasLoaded=false;
	
	void Awake()
	{		
		UIEventListener.Get(loginButton.gameObject).onClick += ClickMobileLogin;
		UIEventListener.Get(accounLoginButton.gameObject).onClick += ClickAccountLoginButton;		
		UIEventListener.Get(registerButton.gameObject).onClick += ClickRegisterButton;	
		UIEventListener.Get(forgetPasswordButton.gameObject).onClick += ClickForgetPasswordButton;
		UIEventListener.Get(loginPanelButton.gameObject).onClick += ClickLoginPanelButton;
		UIEventListener.Get(backButton.gameObject).onClick += ClickLoginPanelBackButton;
		
		loginPanelButton.gameObject.SetActive(false);
	}
	/// <summary>
	/// The handler is attached before the loading view is selected so its finish reaches
	/// FinishCallback, which detaches it to avoid stacking handlers on repeated logins.
	/// </summary>
	protected override void ChangeUIInterfaceNext()
	{
		UIManage.m_UIManageInstance.m_UILoaing.FinishCallBack += FinishCallback;
		UIManage.m_UIManageInstance.SelectUI(ViewState.UILoding);	
	}
	
	void FinishCallback()
	{
		UIManage.m_UIManageInstance.m_UILoaing.FinishCallBack -= FinishCallback;		
		// Without an actor, the player goes to nickname entry. On the first login of the day,
		// IsShowLastWeekRank picks which weekly rank view opens.
		if(Singleton<ServerResultManager>.Instance.hasActor)
		{				
			if(SingletonSystem<GameData>.Instance.IsDayFirstLogin())
			{
				if(SingletonSystem<GameData>.Instance.IsShowLastWeekRank())
				{
					UIManage.m_UIManageInstance.SelectUI(ViewState.UIResultsThisWeek);
				}else
				{
					UIManage.m_UIManageInstance.SelectUI(ViewState.UIRanklistLastWeek);
				}				
			}else
			{
				// The story movie plays only when the guide switch is on and music is enabled; any
				// input cancels it.
				if(MainManage.GuideSwitchOn() && CmBillingAndroid.Instance.IsMusicEnabled())
				{
					Handheld.PlayFullScreenMovie("StoryBackground.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput); 
				}
				// The official notices come first; the notice screen goes on to the main game after the last one.
				bool hasNotice=SingletonSystem<GameData>.Instance.OfficialNotificationList!=null && SingletonSystem<GameData>.Instance.OfficialNotificationList.Count>0;
				UIManage.m_UIManageInstance.SelectUI(hasNotice ? ViewState.UINotice : ViewState.UIMainGame);
			}		
		}
		else
		{
			UIManage.m_UIManageInstance.SelectUI(ViewState.UIInputNickName);
		}												
	}
	
	public override void UpdateUI()
	{
		base.UpdateUI();	
		SingletonSystem<GameData>.Instance.currentState = GameData.GameState.Login;			
		if(mHasLoaded)
		{
			LoginState();		
		}else
		{						
			mHasLoaded=true;
			StartCoroutine(WaitForLoading());			
		}	
	}
	public override void ResetUI()
	{
		base.ResetUI();
	}
	
	IEnumerator WaitForLoading()
	{		
		loadingGroup.SetActive(true);				
		loginGroup.SetActive(false);
		loginPanelGroup.SetActive(false);		
		
		// The save manager is assigned to GameData before the preload starts.
		SingletonSystem<GameData>.Instance.saveLocalDataManager=SaveLocalDataManager.Instance;
		yield return StartCoroutine(Singleton<ResourceManager>.Instance.PreloadConstData());
		
		LoginState();
	}
	void LoginState()
	{
		loadingGroup.SetActive(false);		
		loginGroup.SetActive(true);	
		loginPanelGroup.SetActive(false);			
		UpdateAccountAndPassWord();		 
	}
	
	
	
	/// <summary>
	/// Both boxes are cleared first and ticked only for non-empty stored values, so an empty saved
	/// value leaves its box unticked.
	/// </summary>
	void UpdateAccountAndPassWord()
	{
		accountCheckbox.isChecked=false;
		passwordCheckbox.isChecked=false;
		
		string account=SaveLocalDataManager.Instance.ReadLoginAccount();
		if(account!=string.Empty)
		{
			accounInput.text=account;
			accountCheckbox.isChecked=true;
		}
		string password=SaveLocalDataManager.Instance.ReadLoginPassword();
		if(password!=string.Empty)
		{
			passwordInput.text=password;
			passwordCheckbox.isChecked=true;
		}
	}	
	/// <summary>
	/// An unticked box stores an empty string, which UpdateAccountAndPassWord treats as nothing
	/// saved.
	/// </summary>
	void RememberAccount()
	{
		if(accountCheckbox.isChecked)
		{
			SaveLocalDataManager.Instance.SaveLoginAccount(accounInput.text);
		}else
		{
			SaveLocalDataManager.Instance.SaveLoginAccount(string.Empty);
		}
	}
	
	void RememberPassword()
	{
		if(passwordCheckbox.isChecked)
		{
			SaveLocalDataManager.Instance.SaveLoginPassword(passwordInput.text);
		}else
		{
			SaveLocalDataManager.Instance.SaveLoginPassword(string.Empty);
		}
	}
	
	void ClickMobileLogin(GameObject go)
	{
		ServerResultManager.Callback next = (bool state, object datas)=>
		{
			ChangeUIInterfaceNext();				
		};
		// Without a China Mobile sign-in (Push.CMGLoginCallBack) the device's own account logs in.
		if(MainManage.g_sCMGAccount==string.Empty)
		{
			Singleton<ServerResultManager>.Instance.UserLogin(next);
		}else
		{
			Singleton<ServerResultManager>.Instance.CMGUserLogin(next);
		}
	}
			
	void ClickAccountLoginButton(GameObject go)
	{
		// Nothing is sent if either field is empty; after the server callback the credentials are
		// saved per checkbox before moving on.
		if(accounInput.text==string.Empty || passwordInput.text==string.Empty)
		{
			return;	
		}
		Singleton<ServerResultManager>.Instance.UserLogin(accounInput.text,passwordInput.text,(bool state, object datas)=>
		{
			RememberAccount();
			RememberPassword();
			ChangeUIInterfaceNext();
		});
	}
	
	void ClickRegisterButton(GameObject go)
	{				
		UIManage.m_UIManageInstance.SelectUI(ViewState.UIUserRigister);		
	}
	
	// 进入忘记密码界面 (the old UIUserLogin.OpenForgetPasswordUI)
	void ClickForgetPasswordButton(GameObject go)
	{				
		UIManage.m_UIManageInstance.SelectUI(ViewState.UIForgetPassword);		
	}
		
	void ClickLoginPanelButton(GameObject go)
	{						
		loginPanelGroup.SetActive(true);		
		// The panel grows from scale 0 to 1 over 0.15 seconds.
		TweenScale script = TweenScale.Begin(loginPanelGroup, OPEN_ANIMATION_SECONDS, Vector3.one);
		script.from = Vector3.zero;
		StartWaitForCall(OPEN_ANIMATION_SECONDS,()=>
		{			
		});
	}
	void ClickLoginPanelBackButton(GameObject go)
	{						
		// The panel is deactivated only after the 0.15 second shrink, so the shrink stays visible.
		TweenScale script = TweenScale.Begin(loginPanelGroup, OPEN_ANIMATION_SECONDS, Vector3.zero);
		script.from = Vector3.one;
		StartWaitForCall(OPEN_ANIMATION_SECONDS,()=>
		{				
			loginPanelGroup.SetActive(false);
		});
	}		
}
