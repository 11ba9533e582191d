/*
 * Shows the top three of last week's ranking with role icon, name and last-week high score. On
 * Next it moves to the last-week list and clears m_bresultsThisWeekexist.
 */
using UnityEngine;
using System;
using Pathfinding.Serialization.JsonFx;
using Dravalix.MWKShareLib;

public class UIResultsThisWeek : UIBasic
{
    public GameObject[] m_objRank;
    public UITexture[] m_txRoles;
    public UILabel[] m_labScores;
    public UILabel[] m_labName;

    protected override void Start()
    {
        base.Start();
    }

    protected override void ChangeUIInterfaceBack()
    {
        base.ChangeUIInterfaceBack();
    }

    protected override void ChangeUIInterfaceNext()
    {
        UIManage.m_UIManageInstance.SelectUI(ViewState.UIRanklistLastWeek, false);
        UIManage.m_UIManageInstance.m_UIServerData.m_bresultsThisWeekexist = false;
        Debug.Log("需要把上周排名显示成功的消息发送到服务器!请服务器更新数据!");
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        SetRank();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void SetRank()
    {
        int count = GameData.Instance.LastWeekRankFriendList.Count;
        // The four arrays need at least three entries. Slots past the list size are hidden, e.g.
        // with 2 friends the third slot is off.
        for (int i = 0; i < 3; i++)
        {
            m_objRank[i].SetActive(i < count);
            if (i < count)
            {
                FriendData fd = GameData.Instance.LastWeekRankFriendList[i];
                m_txRoles[i].material = MainManage.GetAssetManager().GetRoleIconMaterial(fd.RoleID);
                m_labName[i].text = fd.Name;
                m_labScores[i].text = fd.LastWeekHighScore.ToString();
            }
        }
    }
}
