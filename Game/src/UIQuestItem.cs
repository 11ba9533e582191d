/*
 * Each row redraws from an achievement or daily-quest setting, looks up live progress from the
 * matching manager by setting ID, and shows the claim button, received label or in-progress label
 * by state. A click on the claim button sends the reward request to the server with StartReceive
 * as the callback. On success the row slides sideways, and once the slide ends MoveFinished asks
 * the parent to reload its data and then reposition, so the row is redrawn from fresh progress.
 */
using System;
using Dravalix.MWKShareLib;
using UnityEngine;

/// <summary>
/// Row for either an achievement or a daily quest, showing progress and a claim button when the
/// reward is ready.
/// </summary>
public class UIQuestItem : UIListItemComponent
{
    public delegate void ReceiveCallback(object data);

    /// <summary>
    /// StartReceive passes 0.5 as a literal, so changing this constant alone does not change the
    /// slide time.
    /// </summary>
    public const float MOVE_ANIM_SECONDS = 0.5f;

    /// <summary>
    /// Redraw passes this same format as a literal in each branch, so editing the constant alone
    /// leaves the displayed progress unchanged.
    /// </summary>
    public const string PROGRESS_TEXT = "{0}[ffff00]/{1}[-]";

    public UIQuestItem.ReceiveCallback receiveCallback;

    public UISprite ahievementBackground;

    public UISprite dailyQuestBackground;

    public UILabel nameLabel;

    public UILabel infoLabel;

    public UILabel progressLabel;

    public UISprite iconSprite;

    public UILabel numberLabel;

    public UIButton receiveButton;

    public UILabel hasReceivedLabel;

    public UILabel inProgressLabel;

    /// <summary>
    /// Local x the row slides to after a successful claim; y and z keep their current values.
    /// </summary>
    public float tweenTargetX;

    private void Awake()
    {
        // Delegate.Combine appends, so handlers already on the button keep firing alongside the
        // claim handler.
        UIEventListener.Get(this.receiveButton.gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(this.receiveButton.gameObject).onClick, new UIEventListener.VoidDelegate(this.ClickReceiveButton));
    }

    public override void Redraw()
    {
        base.Redraw();
        // Both backgrounds are hidden first so a reused row never shows the previous type's
        // background.
        this.ahievementBackground.gameObject.SetActive(false);
        this.dailyQuestBackground.gameObject.SetActive(false);
        if (this.data is ACHIEVEMENT_SETTING)
        {
            this.ahievementBackground.gameObject.SetActive(true);
            ACHIEVEMENT_SETTING data = this.data as ACHIEVEMENT_SETTING;
            // The lookup can return null when no progress exists yet; the else branch below covers
            // that case.
            AchievementData achievement = SingletonSystem<AchievementManager>.Instance.GetAchievement(data.n_ID);
            // The name and explain texts are passed the target count as their only argument, so a
            // text with one placeholder and an n_COUNT of 10 shows 10.
            this.nameLabel.text = ConstDataHelp.ParseString(ConstDataHelp.GetUIText(data.n_NAME), new object[]
            {
                data.n_COUNT
            });
            this.infoLabel.text = ConstDataHelp.ParseString(ConstDataHelp.GetUIText(data.n_EXPLAIN), new object[]
            {
                data.n_COUNT
            });
            // The number label always shows the diamond reward, whatever the progress state.
            this.numberLabel.text = data.n_DIAMOND_REWARD.ToString();
            // With no progress record, the row shows 0 of the target and counts as in progress.
            if (achievement != null)
            {
                // Progress text is the current value, then the target in yellow, using NGUI colour
                // tags, as in 3/10.
                this.progressLabel.text = ConstDataHelp.ParseString("{0}[ffff00]/{1}[-]", new object[]
                {
                    achievement.Value,
                    data.n_COUNT
                });
                this.receiveButton.gameObject.SetActive(achievement.enState == AchievementData.State.Ready);
                this.hasReceivedLabel.gameObject.SetActive(achievement.enState == AchievementData.State.Received);
                // A state other than None, Ready or Received hides all three status widgets.
                this.inProgressLabel.gameObject.SetActive(achievement.enState == AchievementData.State.None);
            }
            else
            {
                this.progressLabel.text = ConstDataHelp.ParseString("{0}[ffff00]/{1}[-]", new object[]
                {
                    0,
                    data.n_COUNT
                });
                this.receiveButton.gameObject.SetActive(false);
                this.hasReceivedLabel.gameObject.SetActive(false);
                this.inProgressLabel.gameObject.SetActive(true);
            }
        }
        else if (this.data is MISSION_SETTING)
        {
            this.dailyQuestBackground.gameObject.SetActive(true);
            MISSION_SETTING data = this.data as MISSION_SETTING;
            // This branch mirrors the achievement branch, but progress comes from the daily quest
            // manager.
            DailyQuestData quest = SingletonSystem<DailyQuestManager>.Instance.GetQuest(data.n_ID);
            this.nameLabel.text = ConstDataHelp.ParseString(ConstDataHelp.GetUIText(data.n_NAME), new object[]
            {
                data.n_COUNT
            });
            this.infoLabel.text = ConstDataHelp.ParseString(ConstDataHelp.GetUIText(data.n_EXPLAIN), new object[]
            {
                data.n_COUNT
            });
            this.numberLabel.text = data.n_DIAMOND_REWARD.ToString();
            if (quest != null)
            {
                this.progressLabel.text = ConstDataHelp.ParseString("{0}[ffff00]/{1}[-]", new object[]
                {
                    quest.Value,
                    data.n_COUNT
                });
                this.receiveButton.gameObject.SetActive(quest.enState == DailyQuestData.State.Ready);
                this.hasReceivedLabel.gameObject.SetActive(quest.enState == DailyQuestData.State.Received);
                // As with achievements, a state outside None, Ready and Received hides all three
                // status widgets.
                this.inProgressLabel.gameObject.SetActive(quest.enState == DailyQuestData.State.None);
            }
            else
            {
                this.progressLabel.text = ConstDataHelp.ParseString("{0}[ffff00]/{1}[-]", new object[]
                {
                    0,
                    data.n_COUNT
                });
                this.receiveButton.gameObject.SetActive(false);
                this.hasReceivedLabel.gameObject.SetActive(false);
                this.inProgressLabel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Data of any other type makes the click do nothing.
    /// </summary>
    private void ClickReceiveButton(GameObject go)
    {
        if (this.data is ACHIEVEMENT_SETTING)
        {
            ACHIEVEMENT_SETTING aCHIEVEMENT_SETTING = this.data as ACHIEVEMENT_SETTING;
            // Achievements are claimed by type, whereas daily quests are claimed by ID.
            Singleton<ServerResultManager>.Instance.ReceivedAchievementReward((AchievementData.Type)aCHIEVEMENT_SETTING.n_TYPE, new ServerResultManager.Callback(this.StartReceive));
        }
        else if (this.data is MISSION_SETTING)
        {
            MISSION_SETTING mISSION_SETTING = this.data as MISSION_SETTING;
            // Both claim paths report back through StartReceive, so success handling is shared.
            Singleton<ServerResultManager>.Instance.ReceivedDailyQuestReward(mISSION_SETTING.n_ID, new ServerResultManager.Callback(this.StartReceive));
        }
    }

    /// <summary>
    /// The result payload in datas is not read; only the success flag matters here.
    /// </summary>
    private void StartReceive(bool state, object datas)
    {
        if (state)
        {
            MainManage.GetAudioManage().PlayGamblingReward();
            // On success the row slides to tweenTargetX over MOVE_ANIM_SECONDS before the list
            // refreshes; a failed claim leaves it in place.
            Vector3 localPosition = this.cacheTransform.localPosition;
            localPosition = new Vector3(this.tweenTargetX, localPosition.y, localPosition.z);
            // The tween animates the row's whole GameObject, and the finish callback is attached
            // to the returned tweener.
            TweenPosition tweenPosition = TweenPosition.Begin(base.gameObject, 0.5f, localPosition);
            tweenPosition.onFinished = new UITweener.OnFinished(this.MoveFinished);
        }
    }

    /// <summary>
    /// This runs only after the slide completes, so a claimed row stays visible until the animation
    /// ends.
    /// </summary>
    private void MoveFinished(UITweener tweener)
    {
        // The data refresh goes first, so the reposition lays out the updated rows.
        base.SendMessageUpwards("UpdateDatas", SendMessageOptions.DontRequireReceiver);
        base.SendMessageUpwards("Reposition", SendMessageOptions.DontRequireReceiver);
    }
}
