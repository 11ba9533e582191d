/*
 * Popup that lists pending battle invites: opening it binds the shared invite list to the list
 * view, and the back button closes it.
 */
using UnityEngine;

public class UIDoublelayBattleInviteList : UIPopUpWindow {
	public UIButton backButton;
	
	public UIListComponent inviteList;
	
	void Awake()
	{
		UIEventListener.Get (backButton.gameObject).onClick += ClickBackButton;
	}
	
	public override void Open ()
	{
		base.Open ();

        inviteList.dataList = SingletonSystem<GameData>.Instance.InviteBattleMessageList;
        
	}
	
	void ClickBackButton(GameObject go)
	{
		Close();
	}
}
