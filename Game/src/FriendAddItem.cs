/*
 * List row for a friend in the add/choose list: Redraw fills name, level, last login and the times
 * chosen from the bound FriendData. The info button, wired by method name in Initialize, opens the
 * player information view for that friend.
 */
using System;
using UnityEngine;
using Dravalix.MWKShareLib;

public class FriendAddItem : UIListItem
{
	public NguiButton m_btnShowSelfInformation;
	public UILabel m_labFriendName;
	public UILabel m_labFriendLv;
	public UILabel m_labFriendLastLoginTime;
	public UILabel m_labChooseFriendNum;
    public UITexture m_texfriendHead;

	public override void Initialize()
	{
		base.Initialize();
		InitNguiBtn(m_btnShowSelfInformation, "EnterPlayerInformation");
	}
	
	public override void OnDelete()
	{
		base.OnDelete();
	}
	
	public override void Redraw()
	{
		base.Redraw();
		// The bound data must be a FriendData; any other type gives null here.
		FriendData curFriendData = data as FriendData;
		this.m_labFriendName.text = curFriendData.Name;
		this.m_labFriendLv.text = "LV." + curFriendData.Level;
        this.m_labFriendLastLoginTime.text = "上次登入:" + UIHelper.GetBeforeTimeString(curFriendData.LastLoginTime);
		this.m_labChooseFriendNum.text = "已被选用次数:" + curFriendData.TotalBattleCount;
        m_texfriendHead.material = MainManage.GetAssetManager().GetRoleIconMaterial(curFriendData.RoleID);
	}
	
	private void EnterPlayerInformation()
	{
        FriendData curFriendData = data as FriendData;
        // Position in the weekly rank list, made 1-based below; a friend absent from the list gets
        // IndexOf's -1, so rank 0.
        int index = SingletonSystem<GameData>.Instance.WeekRankFriendList.IndexOf(curFriendData);
		UIManage.m_UIManageInstance.m_UIPlayerInformation.InitPlayerInformation(curFriendData, index + 1, false);
		UIManage.m_UIManageInstance.SelectUI(ViewState.UIPlayerInformation, false);
	}
}
