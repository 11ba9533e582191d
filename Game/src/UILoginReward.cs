/*
 * Shows the weekly login reward panel with seven reward slots. UpdateUI runs UpdateDatas, which
 * shows either the claim button or the already-received button and fills one slot per row of table
 * 21. ShowReward marks rewards already taken and highlights today's reward while it is still
 * unclaimed. Claiming disables the button's collider until the server answers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dravalix.MWKShareLib;
using JsonFx.Json;

public class UILoginReward : UIBasic
{
    public UILabel m_ButtonLabel;
    /// <summary>
    /// Slot arrays sized for seven days; row i of the reward table fills slot i of each array.
    /// </summary>
    public UILabel[] m_labRewardNum = new UILabel[7];
    public UITexture[] m_texReward = new UITexture[7];
    public UISprite[] m_texRewardBk = new UISprite[7];
    public UISprite[] m_texRewardTodayBk = new UISprite[7];
    public GameObject[] m_objrewarded;

    public NguiButton getRewardButton;
    public NguiButton hasRecievedRewardButton;

    private void Awake()
    {
        InitNguiBtn(getRewardButton, "ClickGetReward");
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        UpdateDatas();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public override void ResetUI()
    {
        base.ResetUI();
        for (int i = 0; i < m_objrewarded.Length; i++)
        {
            // Hides every rewarded mark when the panel is reset.
            m_objrewarded[i].SetActive(false);
        }
    }

    private void UpdateDatas()
    {
        bool canReceive = SingletonSystem<GameData>.Instance.HasWeekPriceCanReceive();
        getRewardButton.gameObject.SetActive(canReceive);
        hasRecievedRewardButton.gameObject.SetActive(!canReceive);


        List<EVERYDAY_REWAROD> table = ConstDataHelp.GetDatas<EVERYDAY_REWAROD>(21);
        DailyRewardData data = SingletonSystem<GameData>.Instance.ActorDailyRewardData;

        for (int i = 0; i < table.Count; i++)
        {
            ShowReward(data, i, table[i]);
        }
    }

    private void ShowReward(DailyRewardData data,int index, EVERYDAY_REWAROD reward)
    {
        int number = 0;
        m_texReward[index].material = GetRewardData(reward,out number);
        m_labRewardNum[index].text = number.ToString();
        // With GotCountFromWeek at 3, slots 0 to 2 show the rewarded mark, and slot 3 is
        // highlighted unless a reward was already received today.
        if (data.GotCountFromWeek == index)
        {
            if (UIHelper.IsTheSameDate(data.ReceviedDailyRewardTime, DateTime.Now))
            {
                m_texRewardTodayBk[index].gameObject.SetActive(false);
            }
            else
            {
                m_texRewardTodayBk[index].gameObject.SetActive(true);
            }
        }
        else if (data.GotCountFromWeek > index)
        {
            m_texRewardTodayBk[index].gameObject.SetActive(false);
        }
        else
        {
            m_texRewardTodayBk[index].gameObject.SetActive(false);
        }
        m_objrewarded[index].SetActive(index<data.GotCountFromWeek);
    }

    private Material GetRewardData(EVERYDAY_REWAROD rewardData,out int count)
    {
        // The first positive field wins, in this order: gold, energy, diamonds, item. A row with
        // none of the first three shows its item and item count.
        if (rewardData.n_GET_GOLD > 0)
        {
            count = rewardData.n_GET_GOLD;
            return MainManage.GetAssetManager().coinMaterial;
        }
        else if (rewardData.n_GET_ENERGY > 0)
        {
            count = rewardData.n_GET_ENERGY;
            return MainManage.GetAssetManager().tearMaterial;
        }
        else if (rewardData.n_GET_DIAMOND > 0)
        {
            count = rewardData.n_GET_DIAMOND;
            return MainManage.GetAssetManager().diamondMaterial;
        }
        else
        {
            count = rewardData.n_GET_ITEM_COUNT;
            return MainManage.GetAssetManager().GetShopItemPic(rewardData.n_GET_ITEM_ID);
        }
    }

    private void ClickGetReward()
    {
        // The collider is turned off before the request, so repeated taps cannot send a second
        // claim while one is pending.
        getRewardButton.collider.enabled = false;
        GetReward();
    }

    private void GetReward()
    {
        Singleton<ServerResultManager>.Instance.PlayerGetReward((state, datas) =>
        {
            if (state)
            {
                MainManage.GetAudioManage().PlayGetLoginReward();
                UpdateDatas();
            }
            // The collider is re-enabled whether the claim succeeded or failed; only success
            // refreshes the slots and plays the reward sound.
            getRewardButton.collider.enabled = true;
        });
    }
}
