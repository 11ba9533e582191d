/*
 * Drives the equipment-strengthening popup. The player picks an item through the selection window,
 * and the view fills the current and next-level labels plus the gold, diamond and prayer costs and
 * odds from strengthening table rows. Each upgrade button then asks the server to strengthen the
 * item. OnSelectEquip stores the choice and its setting row, and UpdateData redraws everything
 * from mSelectEquipData, mSetting and mEquipStreng, which all the methods share. SendUpgrade
 * checks funds and starts the effect; after the server reply and a two-second wait it opens the
 * result panel, whose close callback refreshes the view.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class UIUpgradeEquip : UIPopUpWindow
{
    /// <summary>
    /// Filled by ConstDataHelp.ParseString with the current prayer points as {0} and
    /// DataSetting.MAX_PRAY_POINT as {1}.
    /// </summary>
    public const string PRAY_VALUE_TEXT = "祈祷值:{0}/{1}";
    /// <summary>
    /// Takes one value, the table's success odds for one upgrade method, placed before the percent
    /// sign.
    /// </summary>
    public const string SUCCESS_PERCENTAGE_TEXT = "{0}%强化成功";

    public UIButton backButton;
    public UIButton selectEquipButton;

    // 中间魔法阵
    public GameObject magicGroup;
    public UISprite magicCircleSprite;
    public UISprite magicCircleShineSprite;

    // 武器当前信息
    public UILabel equipLevelLabel;
    public UILabel equipNameLabel;
    public UILabel equipInfoLabel;

    // 武器下一级信息
    public UILabel equipNextLevelLabel;
    public UILabel equipNextNameLabel;
    public UILabel equipNextInfoLabel;

    // 金币Info
    public UIButton coinUpgradeGroup;
    public UILabel coinValueLabel;
    public UILabel coinPercentLabel;

    // 钻石Info
    public UIButton daimondUpgradeGroup;
    public UILabel diamondValueLabel;
    public UILabel diamondPercentLabel;

    // 祈祷Info
    public UIButton prayUpgradeGroup;
    public UILabel prayPointLabel;
    public UILabel prayCountLabel;
    public UILabel prayPercentLabel;

    // 结果显示集
    public UIEquipUpgradeResult uiResultPanel;

    public UIBaseEffect baseEffect;


    /// <summary>
    /// Icon shown on the magic circle. It is created lazily on the first selection and then reused,
    /// and it is only hidden while nothing is selected.
    /// </summary>
    private EquipItem mEquipItem;

    /// <summary>
    /// The item being strengthened. Null means nothing is chosen, which UpdateData treats as the
    /// empty state with all upgrade buttons disabled.
    /// </summary>
    private EquipmentCoreData mSelectEquipData;

    /// <summary>
    /// Setting row for the selected item, looked up by EquipNo. Its n_RANK picks the gold cost in
    /// CheckMoney and the failure points in ComputePrayPoint.
    /// </summary>
    private EQUIP_ITEM_SETTING mSetting;

    /// <summary>
    /// Strengthening row for the item's current level, reloaded by every UpdateData. SendUpgrade
    /// and CheckMoney read it, so it only matches the item's level as of the last refresh.
    /// </summary>
    private EQUIP_STRENGTHEN mEquipStreng;


    /// <summary>
    /// Subscribes the click handlers once per instance. Open does not add them again, so reopening
    /// the popup does not double a handler.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(backButton.gameObject).onClick += ClickBackButton;

        UIEventListener.Get(selectEquipButton.gameObject).onClick += ClickSelectEquipButton;
        UIEventListener.Get(coinUpgradeGroup.gameObject).onClick += ClickCoinUpgradeGroup;
        UIEventListener.Get(daimondUpgradeGroup.gameObject).onClick += ClickDaimondUpgradeGroup;
        UIEventListener.Get(prayUpgradeGroup.gameObject).onClick += ClickPrayUpgradeGroup;
    }

    public void Start()
    {
        this.UpdateData();
    }

    /// <summary>
    /// Each opening starts with no selection. The buttons enabled here are disabled again straight
    /// away by UpdateData, because mSelectEquipData is null.
    /// </summary>
    public override void Open()
    {
        base.Open();

        mSelectEquipData = null;

        this.coinUpgradeGroup.isEnabled = true;
        this.daimondUpgradeGroup.isEnabled = true;
        this.prayUpgradeGroup.isEnabled = true;

        this.UpdateData();
    }

    // 刷新数据
    private void UpdateData()
    {
        // All three buttons follow whether something is selected. The prayer button's state is set
        // again below when a selection exists.
        this.coinUpgradeGroup.isEnabled = mSelectEquipData != null;
        this.daimondUpgradeGroup.isEnabled = mSelectEquipData != null;
        this.prayUpgradeGroup.isEnabled = mSelectEquipData != null;

        this.magicCircleShineSprite.gameObject.SetActive(mSelectEquipData != null);
        if (mEquipItem != null)
        {
            this.mEquipItem.gameObject.SetActive(mSelectEquipData != null);
        }

        if (mSelectEquipData != null)
        {
            // Prayer strengthening needs at least one prayer count. With a selection and a
            // PrayCount of 0, only the gold and diamond buttons stay clickable.
            this.prayUpgradeGroup.isEnabled = SingletonSystem<GameData>.Instance.ActorData.PrayCount > 0;

            if (mEquipItem == null)
            {
                // Created under magicGroup with its collider off, so the icon takes no clicks, and
                // scaled to 1.2.
                mEquipItem = UIManage.m_UIManageInstance.GreateEquipItem(magicGroup.transform);
                mEquipItem.collider.enabled = false;
                mEquipItem.transform.localScale = Vector3.one * 1.2f;
            }
            mEquipItem.SetData(mSelectEquipData, null);

            // The displayed bonus is one less than the stored level: level 1 shows nothing and
            // level 3 shows +2.
            this.equipLevelLabel.text = mSelectEquipData.mEquipData.EquipLevel > 1 ? "+" + (mSelectEquipData.mEquipData.EquipLevel - 1) : string.Empty;
            this.equipNameLabel.text = mSelectEquipData.mEquipmentName;
            this.equipInfoLabel.text = ConstDataHelp.GetEquipExplain(mSelectEquipData.mEquipData.EquipNo, mSelectEquipData.mEquipData.EquipLevel);

            // At the level cap the next-level labels are not written. They are only filled while
            // EquipLevel is below DataSetting.MAX_EQUIP_LEVEL.
            if (mSelectEquipData.mEquipData.EquipLevel < DataSetting.MAX_EQUIP_LEVEL)
            {
                // Shows the stored level itself as the next bonus, matching the offset above:
                // stored level 3 shows +2 now and +3 next.
                this.equipNextLevelLabel.text = mSelectEquipData.mEquipData.EquipLevel + 1 > 0 ? "+" + mSelectEquipData.mEquipData.EquipLevel : string.Empty;
                this.equipNextNameLabel.text = mSelectEquipData.mEquipmentName;
                this.equipNextInfoLabel.text = ConstDataHelp.GetEquipExplain(mSelectEquipData.mEquipData.EquipNo, mSelectEquipData.mEquipData.EquipLevel + 1);
            }

            this.prayCountLabel.text = SingletonSystem<GameData>.Instance.ActorData.PrayCount.ToString();
            this.prayPointLabel.text = ConstDataHelp.ParseString(PRAY_VALUE_TEXT, SingletonSystem<GameData>.Instance.ActorData.PrayPoint, DataSetting.MAX_PRAY_POINT);

            // Costs and odds come from the row keyed by the current level. After a successful
            // strengthen, the next refresh therefore loads the following level's row.
            mEquipStreng = ConstDataHelp.Get<EQUIP_STRENGTHEN>(43, mSelectEquipData.mEquipData.EquipLevel);
            // The gold cost depends on quality. A quality outside C to S leaves the previous label
            // text in place.
            switch (mSelectEquipData.mQuality)
            {
                case EquipmentQuality.C:
                    this.coinValueLabel.text = mEquipStreng.n_C_GOLD_COST.ToString();
                    break;
                case EquipmentQuality.B:
                    this.coinValueLabel.text = mEquipStreng.n_B_GOLD_COST.ToString();
                    break;
                case EquipmentQuality.A:
                    this.coinValueLabel.text = mEquipStreng.n_A_GOLD_COST.ToString();
                    break;
                case EquipmentQuality.S:
                    this.coinValueLabel.text = mEquipStreng.n_S_GOLD_COST.ToString();
                    break;
            }

            this.coinPercentLabel.text = ConstDataHelp.ParseString(SUCCESS_PERCENTAGE_TEXT, mEquipStreng.n_GOLD_UP_PRO);
            this.diamondValueLabel.text = mEquipStreng.n_DIAMOND_COST.ToString();
            this.diamondPercentLabel.text = ConstDataHelp.ParseString(SUCCESS_PERCENTAGE_TEXT, mEquipStreng.n_DIAMOND_UP_PRO);

            this.prayPercentLabel.text = ConstDataHelp.ParseString(SUCCESS_PERCENTAGE_TEXT, mEquipStreng.n_POINT_UP_PRO);
        }
        else
        {
            this.equipLevelLabel.text = string.Empty;
            this.equipNameLabel.text = string.Empty;
            this.equipInfoLabel.text = string.Empty;

            this.equipNextLevelLabel.text = string.Empty;
            this.equipNextNameLabel.text = string.Empty;
            this.equipNextInfoLabel.text = string.Empty;

            this.prayCountLabel.text = string.Empty;
            this.coinValueLabel.text = string.Empty;
            this.coinPercentLabel.text = string.Empty;
            this.diamondValueLabel.text = string.Empty;
            this.diamondPercentLabel.text = string.Empty;
            this.prayPointLabel.text = string.Empty;
            this.prayPercentLabel.text = string.Empty;
        }
    }

    // 获取花费的金币值
    private int GetCostGold()
    {
        // Uses the same quality-to-column mapping as UpdateData. It needs a selection and a loaded
        // mEquipStreng, and returns 0 for any other quality.
        switch (mSelectEquipData.mQuality)
        {
            case EquipmentQuality.C:
                return mEquipStreng.n_C_GOLD_COST;
            case EquipmentQuality.B:
                return mEquipStreng.n_B_GOLD_COST;
            case EquipmentQuality.A:
                return mEquipStreng.n_A_GOLD_COST;
            case EquipmentQuality.S:
                return mEquipStreng.n_S_GOLD_COST;
        }
        return 0;
    }

    /// <summary>
    /// Callback handed to the selection window. A null pick clears the selection but keeps the last
    /// mSetting, which only the next non-null pick replaces.
    /// </summary>
    private void OnSelectEquip(EquipmentCoreData equip)
    {
        mSelectEquipData = equip;
        if (mSelectEquipData != null)
        {
            mSetting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, mSelectEquipData.mEquipData.EquipNo);
        }
        this.UpdateData();
    }

    // 返回按钮点击
    private void ClickBackButton(GameObject go)
    {
        Close();
    }

    // 选择装备按钮
    private void ClickSelectEquipButton(GameObject go)
    {
        // The selection window hands the chosen item back through OnSelectEquip.
        UIManage.m_UIManageInstance.m_UIEquipSelection.Open(OnSelectEquip);
    }

    // 花费金币升级按钮
    private void ClickCoinUpgradeGroup(GameObject go)
    {
        SendUpgrade(StrengType.Gold);
    }

        // 花费钻石升级按钮
    private void ClickDaimondUpgradeGroup(GameObject go)
    {
        SendUpgrade(StrengType.Diamond);
    }

        // 花费祈祷值升级按钮
    private void ClickPrayUpgradeGroup(GameObject go)
    {
        SendUpgrade(StrengType.Lady);
    }

    /// <summary>
    /// The buttons can only fire this while something is selected, because UpdateData disables them
    /// otherwise.
    /// </summary>
    private void SendUpgrade(StrengType strengType)
    {
        if (!CheckMoney(strengType))
        {
            return;
        }

        // Effect stage 0 plays while the client waits for the reply.
        baseEffect.StartEffect(null);
        baseEffect.SetStartEffect(0);

        // Captured before the request, so the callback can judge success by comparing it with the
        // level seen afterwards.
        int lastLevel = mSelectEquipData.mEquipData.EquipLevel;

        Singleton<ServerResultManager>.Instance.EquipStreng(mSelectEquipData.mEquipData.SeqID, strengType, (bool state, object data) =>
        {
            // Success is read from whether the level has changed by the time the reply arrives,
            // not from the state argument.
            bool isSuccess = mSelectEquipData.mEquipData.EquipLevel != lastLevel;

            // Points are looked up with the pre-upgrade level, since that row describes the
            // attempt just made.
            int getPoint = ComputePrayPoint(strengType, lastLevel, mSetting.n_RANK, isSuccess);

            if (isSuccess)
            {
                // Stages 1 and 2 add the success effects. Stage 0 is stopped after the two-second
                // wait, before the result panel opens.
                baseEffect.SetStartEffect(1);
                baseEffect.SetStartEffect(2);

                StartWaitForCallback(2f, () =>
                {
                    baseEffect.StopEffect(0);

                    uiResultPanel.Open(
                    mSelectEquipData, 
                    isSuccess, 
                    getPoint, 
                    () =>
                        {
                            baseEffect.Stop();

                            // Reaching the cap clears the selection and both rows, so the refresh
                            // shows the empty state and no further upgrade can be sent for this
                            // item.
                            if (mSelectEquipData.mEquipData.EquipLevel >= DataSetting.MAX_EQUIP_LEVEL)
                            {
                                mSelectEquipData = null;
                                mSetting = null;
                                mEquipStreng = null;
                            }
                            this.UpdateData();
                        });
                });
            }
            else
            {
                // On failure the whole effect stops after the wait and the selection stays, so the
                // player can try again right away.
                StartWaitForCallback(2f, () =>
                {
                    baseEffect.Stop();
                    uiResultPanel.Open(
                        mSelectEquipData,
                        isSuccess,
                        getPoint,
                        () =>
                        {
                            this.UpdateData();
                        });
                });
            }
        });
    }

    /// <summary>
    /// Diamond attempts are checked against gems. Every other type, prayer included, is checked
    /// against gold chosen by the item's rank: 4 uses the S column, 3 the A column, 2 the B column
    /// and 1 the C column. Any other rank checks a cost of 0.
    /// </summary>
    private bool CheckMoney(StrengType strengType)
    {
        if (strengType == StrengType.Diamond)
        {
            return UIManage.m_UIManageInstance.CheckEnoughMoney(CurrencyType.Gem, mEquipStreng.n_DIAMOND_COST);
        }
        else
        {
            int gold = 0;
            if (mSetting.n_RANK == 4)
            {
                gold = mEquipStreng.n_S_GOLD_COST;
            }
            else if (mSetting.n_RANK == 3)
            {
                gold = mEquipStreng.n_A_GOLD_COST;
            }
            else if (mSetting.n_RANK == 2)
            {
                gold = mEquipStreng.n_B_GOLD_COST;
            }
            else if (mSetting.n_RANK == 1)
            {
                gold = mEquipStreng.n_C_GOLD_COST;
            }
            return UIManage.m_UIManageInstance.CheckEnoughMoney(CurrencyType.GOLD, gold);
        }
    }

    // 通过品质与SetTable
    private int ComputePrayPoint(StrengType strengType, int lastLevel, int rank, bool isSuccess)
    {
        // Row for the level before the attempt; for example, an item at level 5 that failed reads
        // the level-5 row.
        EQUIP_STRENGTHEN equip_stren = ConstDataHelp.Get<EQUIP_STRENGTHEN>(43, lastLevel);
        // A success yields points only for diamond. Gold and prayer successes fall through to
        // return 0.
        if (isSuccess)
        {
            // 钻石强化不可能失败，所以不做判断
            if (strengType == StrengType.Diamond)
            {
                return equip_stren.n_SUCCESS_GET_POINT;
            }
        }
        else
        {
            // Failure points depend on rank; for example, rank 3 failing returns
            // n_A_FAIL_GET_POINT. A rank outside 1 to 4 gets 0.
            if (rank == 4)
            {
                return equip_stren.n_S_FAIL_GET_POINT;
            }
            else if (rank == 3)
            {
                return equip_stren.n_A_FAIL_GET_POINT;
            }
            else if (rank == 2)
            {
                return equip_stren.n_B_FAIL_GET_POINT;
            }
            else if (rank == 1)
            {
                return equip_stren.n_C_FAIL_GET_POINT;
            }
        }
        return 0;
    }
}
