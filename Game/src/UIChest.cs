/*
 * Builds the chest shop list from CHEST table rows and animates the panel in and out. Open
 * rebuilds the list through ShowDataList and GetAllConstData, which turn each enabled row into a
 * ChestItemData and assign the result to dataList. The panel then grows from zero scale. Close
 * shrinks it and deactivates it once the tween ends, while CloseWithoutScale hides it at once.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravalix.MWKShareLib;
using ConstData = ConstDataHelp;

/// <summary>
/// Chest shop list: pops in with a scale tween and shows every chest whose n_SWITCH is not 0.
/// </summary>
public class UIChest : UIList
{
    /// <summary>
    /// Used for both the open and close tweens and for the delayed deactivation in Close, so all
    /// three stay in step.
    /// </summary>
    public const float OPEN_UI_SECONDS = 0.15f;

    public GameObject mainContentGroup;
    public UIButton backButton;

    public void Awake()
    {
        UIEventListener.Get(backButton.gameObject).onClick += ClickBackButton;
    }

    public void Open(object param)
    {
        UpdateUI();
        ShowDataList();

        gameObject.SetActive(true);

        // Starting from zero makes the pop-in run on every Open, whatever scale an earlier close
        // left behind.
        mainContentGroup.transform.localScale = Vector3.zero;
        TweenScale.Begin(mainContentGroup, OPEN_UI_SECONDS, Vector3.one);

    }

    public void Close()
    {
        ResetUI();

        TweenScale.Begin(mainContentGroup, OPEN_UI_SECONDS, Vector3.zero);

        // Deactivation waits for the shrink tween, or the closing animation would not be seen.
        StartWaitForCall(OPEN_UI_SECONDS, () =>
        {
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Skips the shrink tween and leaves the current scale, which Open resets anyway.
    /// </summary>
    public void CloseWithoutScale()
    {
        ResetUI();
        gameObject.SetActive(false);
    }

    void ShowDataList()
    {

        List<ChestItemData> mChestItemDatas = new List<ChestItemData>();

        GetAllConstData(ref mChestItemDatas);

        // A new list is built and assigned on every Open rather than reused.
        dataList = mChestItemDatas;
    }

    /// <summary>
    /// Appends to the given list without clearing it, keeping table order.
    /// </summary>
    void GetAllConstData(ref List<ChestItemData> itemDataList)
    {
        List<CHEST> mChests = ConstDataHelp.GetDatas<CHEST>(ConstData.eType.CHEST);
        foreach (CHEST chest in mChests)
        {
            if (chest.n_SWITCH == 0) continue;
            ChestItemData mItemData = new ChestItemData();
            mItemData.m_Name = ConstDataHelp.Get101UIText(chest.n_NAME);
            mItemData.m_Desc = ConstDataHelp.Get101UIText(chest.n_EXPLAIN);
            mItemData.m_Price = chest.n_NEED_COST;
            mItemData.m_ConstID = chest.n_ID;
            // Any n_NEED_TYPE other than 1 or 2 leaves the currency unset.
            if(chest.n_NEED_TYPE == 1)
            {
                mItemData.m_Currency = CurrencyType.GOLD;
            }else 
            if(chest.n_NEED_TYPE == 2)
            {
                mItemData.m_Currency = CurrencyType.GEM;
            }
            itemDataList.Add(mItemData);
        }
        
    }

     void ClickBackButton(GameObject go)
    {
        Close();
    }
}
