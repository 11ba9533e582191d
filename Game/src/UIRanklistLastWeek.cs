/*
 * Lists up to ten friends from last week's ranking. On Next it may play the story movie, then goes
 * to the main game. Rows are instantiated in UpdateUI and destroyed in ResetUI, so each opening
 * builds them fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using Dravalix.MWKShareLib;

public class UIRanklistLastWeek : UIBasic
{
	private const int MAX_SHOW_FRIENDS = 10;

    public GameObject m_prerankItem;
    public Transform m_traItenParent;
	public UIGrid m_uigeid;

	public UIListComponent list;

    private List<GameObject> m_objRankItem = new List<GameObject>();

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
    	//直接进入游戏
    	if (MainManage.GuideSwitchOn()&&CmBillingAndroid.Instance.IsMusicEnabled())
        {
           Handheld.PlayFullScreenMovie("StoryBackground.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        UIManage.m_UIManageInstance.SelectUI(ViewState.UIMainGame, false);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        CreateItems();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void CreateItems()
    {
		// With 25 friends only the first 10 get rows; with 4 friends there are four rows.
		int itemCount = Mathf.Min(MAX_SHOW_FRIENDS, GameData.Instance.LastWeekRankFriendList.Count);
        for (int i = 0; i < itemCount; ++i)
        {
            GameObject go = Instantiate(m_prerankItem) as GameObject;
            // The prefab's name followed by a three-digit index, so the third row's name ends in
            // "002".
            go.name = string.Format(m_prerankItem.name + "{0:D3}", i);
            m_objRankItem.Add(go);
			go.transform.parent = m_traItenParent;
            // The scale is reset to one after parenting, because a new parent keeps the world
            // scale.
            go.transform.localScale = Vector3.one;

            RankItem item = go.GetComponent<RankItem>();
            if (item != null)
            {
                item.InitRankItem(GameData.Instance.LastWeekRankFriendList[i], true, i + 1);
            }
        }

        m_uigeid.Reposition();
    }

    public override void ResetUI()
    {
        base.ResetUI();
        foreach (GameObject go in m_objRankItem)
        {
            Destroy(go);
        }
        m_objRankItem.Clear();
    }
}
