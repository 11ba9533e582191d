/*
 * Fills one row of the activity reward list from an ACTIVITY_SETTING record. InitActionItem writes
 * the condition text and the "/total" label and reads the shared progress from GameData.StaticAct.
 * It then enables the claim button only when progress reaches the target, initialises up to five
 * reward slots, and shows the claimed mark or the claim button. Clicking the claim button asks
 * ServerResultManager to grant the reward. On success the row is switched to its claimed state
 * through the activity detail panel's callback.
 */
using UnityEngine;

/// <summary>
/// 活动界面每一项的数据对象
/// </summary>
public class ItemAcitonReward : UIListItemComponent
{
    /// <summary>
    /// 下一级活动的条件text
    /// </summary>
    public UILabel getRewardConditionLab;

    /// <summary>
    /// 当前领取奖励的条件已完成的数量
    /// </summary>
    public UILabel rewardFinishedNum;

    /// <summary>
    /// 奖励条件的总数量
    /// </summary>
    public UILabel rewardTotalNeedFinishedNum;

    /// <summary>
    /// 奖励道具列表
    /// </summary>
    public ItemOnlineReward[] arrItem;

    /// <summary>
    /// 领取奖励按钮
    /// </summary>
    public NguiButton riceiveRewardsButton;

    public UISprite spButtonBk;

    public GameObject objLabButton;
    /// <summary>
    /// 该活动已完成的标记
    /// </summary>
    public GameObject objFinished;

    /// <summary>
    /// 该活动的百分比
    /// </summary>
    public GameObject objPercent;

    /// <summary>
    /// The ACTIVITY_SETTING n_ID is kept so the click handler can send it with the claim request.
    /// </summary>
    private int excleID;
    #region 公共方法

    /// <summary>
    /// 初始化活动奖励单元对象
    /// </summary>
    public void InitActionItem(ACTIVITY_SETTING actionData, int itemIndex, bool receicedReward)
    {
        index = itemIndex;
        excleID = actionData.n_ID;
        //初始化活动信息
        string getRewardContion = ConstDataHelp.Get101UIText(actionData.n_CONDITION);
        // The condition text template gets the target count substituted as its only argument.
        getRewardContion = ConstDataHelp.ParseString(getRewardContion, new object[] { actionData.n_COUNT.ToString() });
        getRewardConditionLab.text = getRewardContion;

        rewardTotalNeedFinishedNum.text = "/" + actionData.n_COUNT.ToString();
        // Counts the digits after the slash. For a count of 100 the text is "/100", giving 3
        // digits and an x of 60 - 30 = 30, so the percent group shifts left as the number grows.
        int lengtToTotal = rewardTotalNeedFinishedNum.text.Length - 1;
        objPercent.transform.localPosition = new Vector3(60 - lengtToTotal * 10, 0, 0);

        //初始化活动是否已完成（完成量从服务器获取，统一存储到maingame的static活动信息中服务器会下发每日整体活动的信息）
        if (SingletonSystem<GameData>.Instance.StaticAct != null)
        {
            // n_CONTENT_TYPE is used as a 1-based index into TotalRecord, so a content type of 1
            // reads entry 0.
            float curCount = SingletonSystem<GameData>.Instance.StaticAct.TotalRecord[actionData.n_CONTENT_TYPE - 1].Value;
            // Progress is clamped to the target. A recorded 15 against a target of 10 shows 10 and
            // enables the claim button.
            curCount = Mathf.Min(curCount, (float)actionData.n_COUNT);
            rewardFinishedNum.text = curCount.ToString();

            if (curCount >= (float)actionData.n_COUNT)
            {
                spButtonBk.spriteName = "Button_smallBlue";
                objLabButton.SetActive(true);
                // The claim button is enabled or disabled through its collider, so the greyed
                // state also blocks clicks.
                riceiveRewardsButton.collider.enabled = true;
            }
            else
            {
                spButtonBk.spriteName = "Button_graysmall";
                objLabButton.SetActive(false);
                riceiveRewardsButton.collider.enabled = false;
            }
        }

        //初始化活动奖励信息
        for (int i = 0; i < arrItem.Length; ++i)
        {
            // Only the first n_REWARD_TOTAL slots are shown. The switch fills slots 0 to 4 from
            // the numbered reward fields.
            if (i < actionData.n_REWARD_TOTAL)
            {
                arrItem[i].gameObject.SetActive(true);
                switch (i)
                {
                    case 0:
                        // A reward type equal to 7 is resolved through
                        // ConstDataHelp.Get<EQUIP_ITEM_SETTING> with 41 and the reward id, and the
                        // slot gets that record. Other types pass their type and id straight
                        // through.
                        if (actionData.n_REWARD_TYPE_1 == 7)
                        {
                            EQUIP_ITEM_SETTING data = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, actionData.n_REWARD_ID_1);
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_1, data);
                        }
                        else
                        {
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_1, actionData.n_REWARD_TYPE_1, actionData.n_REWARD_ID_1);
                        }
                        break;
                    case 1:
                        if (actionData.n_REWARD_TYPE_2 == 7)
                        {
                            EQUIP_ITEM_SETTING data = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, actionData.n_REWARD_ID_2);
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_2, data);
                        }
                        else
                        {
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_2, actionData.n_REWARD_TYPE_2, actionData.n_REWARD_ID_2);
                        }
                        break;
                    case 2:
                        if (actionData.n_REWARD_TYPE_3 == 7)
                        {
                            EQUIP_ITEM_SETTING data = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, actionData.n_REWARD_ID_3);
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_3, data);
                        }
                        else
                        {
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_3, actionData.n_REWARD_TYPE_3, actionData.n_REWARD_ID_3);
                        }
                        break;
                    case 3:
                        if (actionData.n_REWARD_TYPE_4 == 7)
                        {
                            EQUIP_ITEM_SETTING data = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, actionData.n_REWARD_ID_4);
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_4, data);
                        }
                        else
                        {
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_4, actionData.n_REWARD_TYPE_4, actionData.n_REWARD_ID_4);
                        }
                        break;
                    case 4:
                        if (actionData.n_REWARD_TYPE_5 == 7)
                        {
                            EQUIP_ITEM_SETTING data = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, actionData.n_REWARD_ID_5);
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_5, data);
                        }
                        else
                        {
                            arrItem[i].InitRewardItem(actionData.n_REWARD_COUNT_5, actionData.n_REWARD_TYPE_5, actionData.n_REWARD_ID_5);
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                arrItem[i].gameObject.SetActive(false);
            }
        }

        //初始化已领奖励标记和领取奖励按钮(判断已经领取，从服务器获取是否已领取，参数传入是否领取)
        if (receicedReward)
        {
            objFinished.SetActive(true);
            riceiveRewardsButton.gameObject.SetActive(false);
        }
        else
        {
            objFinished.SetActive(false);
            riceiveRewardsButton.gameObject.SetActive(true);
            InitNguiBtn(riceiveRewardsButton, "OnClickReceiveButton");
        }
    }

    private void OnClickReceiveButton()
    {
        // Nothing changes in this row when the server reports failure. On success the row's
        // transform and a continuation are passed to the detail panel, which runs the continuation
        // to show the claimed mark.
        Singleton<ServerResultManager>.Instance.ReceiveActionReward(excleID, (state, data) =>
        {
            if (state)
            {
                UIManage.m_UIManageInstance.m_UIMainGame.mainAction.uiDetailsAction.ReceiveActionRewardCallBack(transform, () =>
                    {
                        objFinished.SetActive(true);
                        riceiveRewardsButton.gameObject.SetActive(false);
                    });
            }
        });
    }

    #endregion
}
