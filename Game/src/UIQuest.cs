/*
 * Pop-up with two tabs, daily quests and achievements, that share one list. Picking a tab sets
 * mCurrentTag, points the list at that manager's sorted list and scrolls the list to the top.
 * Opening always selects the daily quest tab.
 */
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using Dravalix.MWKShareLib;


public class UIQuest : UIPopUpWindow
{
    public enum Tag
    {
        DailyQuest,
        Achievement
    }

    public UICheckBoxGroupComponent checkGroup;
    public UICheckBoxText dialyQuestCheckbox;
    public UICheckBoxText achieventCheckbox;
    public UIListComponent listComponent;

    public UIButton backButton;

    /// <summary>
    /// Starts as DailyQuest, the enum's zero value.
    /// </summary>
    private Tag mCurrentTag;

    void Awake()
    {
        checkGroup.AddCheckBox(dialyQuestCheckbox);
        checkGroup.AddCheckBox(achieventCheckbox);

        UIEventListener.Get(backButton.gameObject).onClick += ClickBackButton;

        // Handlers are added once here, not on each Open.
        checkGroup.onSelectChange += OnSelectTag;
    }

    void OnDestroy()
    {
    }

    public override void Open()
    {
        base.Open();
        checkGroup.currentCheckbox = dialyQuestCheckbox;
    }


    void UpdateDatas()
    {
        if (mCurrentTag == Tag.Achievement)
        {
            listComponent.dataList = AchievementManager.Instance.sortList;
        }
        else if (mCurrentTag == Tag.DailyQuest)
        {
            listComponent.dataList = DailyQuestManager.Instance.sortList;
        }
    }

    void OnSelectTag()
    {
        // A checkbox outside these two keeps the previous tag, so the list shows that tab's data
        // again.
        if (checkGroup.currentCheckbox == dialyQuestCheckbox)
        {
            mCurrentTag = Tag.DailyQuest;
        }
        else if (checkGroup.currentCheckbox == achieventCheckbox)
        {
            mCurrentTag = Tag.Achievement;
        }

        UpdateDatas();
        listComponent.MoveToTop();
    }

    public void ClickBackButton(GameObject go)
    {
        this.Close();
    }

}
