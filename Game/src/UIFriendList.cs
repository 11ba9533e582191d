/*
 * Friend list screen. It shows the friends held in shared game data, without the player's own
 * entry, and a count against the friend cap. Its buttons open an add-friend window, send an invite
 * by PID, and buy more friend slots after a confirmation box. Any change to game data refreshes
 * the list.
 */
using UnityEngine;
using System.Collections;
using Dravalix.MWKShareLib;
public class UIFriendList : UIList 
{
	private const int ADD_FRIENDS_MAX_COUNT_MESSAGE = 25;
	private const int ADD_FRIEND_MESSAGE = 26;
	private const int PID_IS_EMPTY_MESSAGE = 27;
	#region 初始化	
	public NguiButton m_btnaddFriend;
	public UILabel m_labtotalShowFriendNum;
	public NguiButton m_btnAddFriendMaxNum;	
	public UIPopUpWindow addFriendWindow;
	public NguiButton m_btnConfrimAddFriend;	
	public NguiButton m_btnShare;

	public UIInput m_labFriendPID;
	public UIInput m_labUserID;

	public NguiButton m_CloseAddFriendButton;
	
	protected override void Start ()
	{
		base.Start ();
		
		// Buttons are hooked up by method name, so these strings must change together with the
		// method names.
		InitNguiBtn(m_btnaddFriend,"OpenAddFriendWindow");	
		InitNguiBtn(m_btnConfrimAddFriend,"ConfrimAddFriend");
		InitNguiBtn(m_btnAddFriendMaxNum,"AddFriendTotalNum");
		InitNguiBtn(m_btnShare,"Share");

		InitNguiBtn(m_CloseAddFriendButton,"ClickCloseAddFriendButton");

		SingletonSystem<GameData>.Instance.OnValueChanged += UpdateData;

		// The share button stays hidden.
		m_btnShare.gameObject.SetActive(false);
		
	}

	public void OnDestroy()
	{
		SingletonSystem<GameData>.Instance.OnValueChanged -= UpdateData;
	}
	
	public override void ResetUI ()
	{
		base.ResetUI ();
	}
	
	public override void UpdateUI ()
	{
		base.UpdateUI ();
		UpdateData();
	}
	
	void UpdateData()
	{
		// Subtracts one because the player's own entry is in FriendList; e.g. 6 entries and a cap
		// of 20 shows "5/20".
		m_labtotalShowFriendNum.text = (SingletonSystem<GameData>.Instance.FriendList.Count - 1) + "/" + SingletonSystem<GameData>.Instance.ActorFriendData.MaxCount;

		m_labUserID.text = SingletonSystem<GameData>.Instance.ActorData.PID.ToString();
		// Copying into a new ArrayList lets the self entry be removed without changing the shared
		// FriendList.
		ArrayList list = new ArrayList();
		list.AddRange (SingletonSystem<GameData>.Instance.FriendList.ToArray());

		list.Remove(SingletonSystem<GameData>.Instance.SelfFriendData);

		dataList = list;
	}

	#endregion	
	
	void AddFriendTotalNum()
	{
		string msg = ConstDataHelp.GetSystemText(ADD_FRIENDS_MAX_COUNT_MESSAGE, ConstDataHelp.GetIntValue (ENUM_VARIABLE_INTEGER.GEM_COST_FRIEND_SPACE), ConstDataHelp.GetIntValue (ENUM_VARIABLE_INTEGER.FRIENDS_SPACE_ADD_NUMBER));
		// Button labels and actions pair by index: cancel does nothing, and confirm buys friend
		// slots.
		MainManage.GetMessageBoxManager ().AddNewMessage (string.Empty, msg, new string[]{"取消", "确认"}, new System.Action[]{null, ConfrimAddFriendNumber});	
	}

	void ConfrimAddFriendNumber()
	{
		Singleton<ServerResultManager>.Instance.BuyFriendCount(
			(bool state, object datas)=>
		{	
			if(state)
			{
				// Refreshes the count so the raised cap shows at once.
				UpdateData();
			}
		});
	}

	void OpenAddFriendWindow()
	{
		addFriendWindow.Open();
	}
	
	void AddFriend()
	{
		string msg = ConstDataHelp.GetSystemText(ADD_FRIEND_MESSAGE, m_labFriendPID.text);
		MainManage.GetMessageBoxManager ().AddNewMessage (string.Empty, msg, new string[]{"取消", "确认"}, new System.Action[]{CloseWindow, ConfrimAddFriend});
	}
	
	void ConfrimAddFriend()
	{
		// An empty PID shows a message and keeps the window open.
		if(string.IsNullOrEmpty(m_labFriendPID.text)) 
		{
			MainManage.GetMessageBoxManager ().AddNewMessage ("", ConstDataHelp.GetSystemText(PID_IS_EMPTY_MESSAGE), "确认", null);
			return;
		}
		int pid = 0;
		// A non-numeric PID sends no invite, but the window still closes.
		if(int.TryParse(m_labFriendPID.text,out pid))
		{
			Singleton<ServerResultManager>.Instance.InviteFriend(pid, null);
		}
		CloseWindow();
	}
	
	void CloseWindow()
	{
		addFriendWindow.Close();
	}
	
	void Share()
	{
		string content = "好友们，我在『梦幻水世界』的PID号码是【" + SingletonSystem<GameData>.Instance.ActorData.PID + "】，请互相加好友喔！http://www.play-portal.example";
		MainManage.GetShare().ShowShareView(content);
	}

	void ClickCloseAddFriendButton()
	{
		addFriendWindow.Close();
	}
}
