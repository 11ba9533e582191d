/*
 * Shared server-side UI helper: it sends a payment request, checks connectivity, opens prompt
 * boxes, runs popup bounce animations and validates registration input. Open and close bounces
 * share m_nBounceState, so only one animation runs at a time. The aniBounceFinished coroutine
 * restores the buttons and fires delCloseBounceEvent to chain the next popup. The payment result
 * uses the same event: PayResulte is subscribed, so the result prompt opens once the next bounce
 * finishes.
 */
using UnityEngine;
using System.Collections;
using Chukong.CmWap.Interface;

public class UIServerData : MonoBehaviour
{
	public delegate void Callback(bool state,params object[] datas);	
	public bool m_bNickNameExsit = false;
	public bool m_bresultsThisWeekexist = false;
					
	public delegate void delCloseBounce();			
	public event delCloseBounce delCloseBounceEvent;
	private const float m_faniBounceSpeed = 3.5f;
	public Transform m_traCircle=null;
	
	public int m_nextendfriendConsume=50;
	public int m_nextendaddNum=5;
	public int m_ncurFriendExsitNum=20;

	/// <summary>
	/// 0 means idle, 1 opening and 2 closing. Any non-zero value makes OpenBounce and CloseBounce
	/// return without doing anything.
	/// </summary>
	private int m_nBounceState = 0;	
	public bool m_bForceQuit = false;

		
	/// <summary>
	/// Prompt index chosen from the payment response and read later by PayResulte.
	/// </summary>
	private int m_nResult;	
	
	// Use this for initialization
	void Start ()	
	{		
		
	}
	
	// Update is called once per frame
	void Update () 
	{	
				
			
	}
	
	private void NoNetWork(Callback callback)
	{		
		
	}	
	DuckSimulate.DuckClient m_duckClient=new DuckSimulate.DuckClient("ssss");
	/// <summary>
	/// The first delegate runs Pay through AsynServerUtil and the second handles its response. The
	/// method returns false on every path, so the outcome reaches the player only through prompts.
	/// </summary>
	public bool BuyDiammand(string outTradeNo,string subject,string quantity,string fee,string sign,Callback callback)
	{
		if(MainManage.NoNetWork())
		{
			NoNetWork(callback);
			return false;
		}

		DuckSimulate.ResponseState curstate = null;
		AsynServerUtil.Instanece.AddAction(delegate() {
			curstate = m_duckClient.Pay(outTradeNo,subject,quantity,fee,sign);
			return curstate;
		},delegate(DuckSimulate.ResponseState state){
			if(curstate != null)
			{
				// Response codes 402 and 401 open prompt 33 with type 1 and skip the timeout check
				// and result mapping.
				if((curstate.ResponseCode==402)||(curstate.ResponseCode==401))
				{
					MainManage.GetServerData().OpenPrompBoxBounce(33, 1);
					return;
				}
			}					
			if(AsynServerUtil.Instanece.GetResponseTimeOut)
			{
				NoNetWork(callback);
				return;
			}
			// Prompt 39 is the default; only codes 633, 631 and 630 map to other prompts.
			m_nResult =39;
			switch(state.ResponseCode)
			{
			case 633://购买滞后
				m_nResult =36;
				break;
			case 631://获取交易验证串错误
				m_nResult =38;
				break;
			case 630://交易串校验错误
				m_nResult =37;
				break;
			default:
				break;			
			}
	
			UIManage.m_UIManageInstance.m_UIServerData.delCloseBounceEvent += PayResulte;
		});
		return false;
	
	}
	
	
	private void PayResulte()
	{
		// Unsubscribing first means each payment shows its result prompt once.
		UIManage.m_UIManageInstance.m_UIServerData.delCloseBounceEvent -= PayResulte;
		UIManage.m_UIManageInstance.m_UIPromptBounced.OpenPropBounce(m_nResult,0);			
	
	}
	
		
	public bool NetWorkConnect()
	{
		// Any reachability other than NotReachable counts as connected; when offline, prompt 29 is
		// shown.
		bool bconnect =  Application.internetReachability == NetworkReachability.NotReachable ?false:true;
		if(bconnect == false)
			OpenPrompBoxBounce(29);
		return bconnect;
	}	
	
	public void OpenPrompBoxBounce(int index, int type = 0)
	{	
		MainManage.GetPromptTextBounce().OpenPropBounce(index, type);
	}
	
	public void OpenPrompBoxBounce(int index, string method,GameObject obj)
	{	
		MainManage.GetPromptTextBounce().OpenPropBounce(index, method, obj);
	}
	
	/// <summary>
	/// Opening plays the "UIBounced" clip backwards from its end at speed 3.5, so it mirrors the
	/// close. The object and its parent are activated first so the animation is visible, and btn
	/// stops taking clicks until the animation finishes.
	/// </summary>
	public void OpenBounce(Animation aniBounce, GameObject objBounce, NguiButton btn, NguiButton nextBtn = null)
	{
		if(m_nBounceState != 0)
			return;		
		objBounce.SetActive(true);
		objBounce.transform.parent.gameObject.SetActive(true);
		aniBounce["UIBounced"].time = aniBounce["UIBounced"].length;
		aniBounce["UIBounced"].speed = -m_faniBounceSpeed;
		aniBounce.Play();
		m_nBounceState = 1;
		if(btn != null)
			btn.collider.enabled = false;
		bool bActive = true;
	    StartCoroutine(aniBounceFinished(aniBounce, objBounce, btn, bActive, nextBtn));
	} 
	
	public void CloseBounce(Animation aniBounce, GameObject objBounce, NguiButton btn, NguiButton nextBtn = null)
	{
		if(m_nBounceState != 0)
			return;
		// Closing plays the clip forwards; the object is hidden only after the animation ends.
		aniBounce["UIBounced"].speed = m_faniBounceSpeed;
		aniBounce.Play();
		m_nBounceState = 2;
		if(btn != null)
			btn.collider.enabled = false;
		bool bActive = false;		
		StartCoroutine(aniBounceFinished(aniBounce, objBounce, btn, bActive, nextBtn));
	}

	
	
	/// <summary>
	/// Waits frame by frame until the animation stops or is destroyed. It then resets the bounce
	/// state, re-enables both buttons, sets the object's and its parent's active state, and fires
	/// delCloseBounceEvent if anything is subscribed.
	/// </summary>
	IEnumerator aniBounceFinished(Animation aniBounce, GameObject objBounce, NguiButton btn, bool bActive, NguiButton nextBtn)
	{
		if(nextBtn != null)
		{
			nextBtn.collider.enabled=false;
		}
		while(aniBounce != null && aniBounce.isPlaying)		
			yield return null;
		if(nextBtn != null)
		{
			nextBtn.collider.enabled=true;
		}
		m_nBounceState = 0;
		if(btn != null)
			btn.collider.enabled = true;
		if(objBounce != null)
		{
			objBounce.SetActive(bActive);
			objBounce.transform.parent.gameObject.SetActive(bActive);
		}					
		if(GetCloseBounceEventIsRegister()==true)
		{
			delCloseBounceEvent();//触发下个弹出框	
		}
		yield break;
	}
	
	bool GetCloseBounceEventIsRegister()
	{
		if(delCloseBounceEvent==null)
		{
			return false;	
		}
		return true;
	}							 

	/// <summary>
	/// Accepts a phone number or an email. The checks set mCurRigisterType as a side effect, and a
	/// rejection sets it to Null_Rigister.
	/// </summary>
	public bool ConfirmInput(string str)
	{
		if(IsMatchInput(str) || IsCorrectEmail(str))
			return true;		
		UIManage.m_UIManageInstance.m_UIUserRigister.mCurRigisterType = UIUserRigister.RigisterType.Null_Rigister;
		return false;
	}

	public static bool IsMatchInput(string str)
	{
		if(str != null && str != string.Empty)
		{
			// Exactly eleven digits starting with 1 pass, e.g. "12345678901"; "22345678901" or ten
			// digits fail.
			if(System.Text.RegularExpressions.Regex.IsMatch(str, @"^\d{11}$"))
			{
				string pattern = str.Substring(0, 1);
				if(pattern == "1")
				{
					UIManage.m_UIManageInstance.m_UIUserRigister.mCurRigisterType = UIUserRigister.RigisterType.Telephone_Rigister;
					return true;
				}
				return false;
			}
			return false;
		}
		return false;
	}
	
	public bool IsCorrectEmail(string strEmail)
	{
		if(IsEmailAddress(strEmail))
		{
			UIManage.m_UIManageInstance.m_UIUserRigister.mCurRigisterType = UIUserRigister.RigisterType.Email_Rigister;
			return true;
		}
		return false;
	}
	
	public static bool IsEmailAddress(string str)
	{
		if(UtilityLib.Utility.IsEmail(str))
			return true;
		return false;
	}		

	/// <summary>
	/// With nullCheck, only a non-empty name is required. Otherwise the length must be 2 to 6
	/// characters, so "ab" passes and "abcdefg" fails.
	/// </summary>
	public bool CheckNickName(string nickName, bool nullCheck)
	{
		if(nullCheck)
		{
			if(nickName != string.Empty)
				return true;
			return false;		
		}
		else
		{
			if(nickName != string.Empty && nickName.Length <= 6 && nickName.Length >= 2)		
				return true;
			return false;		
		}
		
	}
	
	
		
}
