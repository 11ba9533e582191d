/*
 * Shop screen. UpdateUI fills the list with every store item setting plus chest 1, refreshes the
 * coin and diamond labels, and shows the puzzle button only while some chip has a positive count.
 * Start subscribes UpdateCDW to the game data's OnValueChanged so the labels follow currency
 * changes, and OnDestroy removes that handler. The coin button opens the gold exchange popup, and
 * the diamond button opens the diamond purchase.
 */
using UnityEngine;
using Dravalix.MWKShareLib;
using System.Collections.Generic;
using ModelType = ConstTableID;

public class UIBuyGameItems : UIList {

    public UILabel coinLab;
    public UILabel diamondLab;

    public UIButton coinBtn;
    public UIButton diamondBtn;

    public UILabel m_labEffectMagicBox;
    public NguiButton puzzleButton;

    void Awake()
    {
        coinLab.text = string.Empty;
        diamondLab.text = string.Empty;
    }

    protected override void Start()
    {
        base.Start();

        UIEventListener.Get(coinBtn.gameObject).onClick +=ClickAddCoin;
        UIEventListener.Get(diamondBtn.gameObject).onClick += ClickAddDaimondButton;

        // Paired with the removal in OnDestroy; without it, the game data would keep a handler
        // pointing at a destroyed screen.
        SingletonSystem<GameData>.Instance.OnValueChanged += UpdateCDW;
    }

    void OnDestroy()
    {
        SingletonSystem<GameData>.Instance.OnValueChanged -= UpdateCDW;
    }

    public override void ResetUI()
    {
        base.ResetUI();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        List<STORE_ITEM_SETTING> list = ConstDataHelp.GetDatas<STORE_ITEM_SETTING>((int)ModelType.STORE_ITEM_SETTING);

        List<object> tmpDataList = new List<object>();
        tmpDataList.AddRange(list.ToArray());

        // Chest 1 is appended after all store items, so it is always the last row.
        CHEST chestConst = ConstDataHelp.Get<CHEST>((int)ModelType.CHEST,1);
        tmpDataList.Add(chestConst);

        dataList = tmpDataList;
        UIManage.m_UIManageInstance.SetCDW(coinLab, diamondLab, null, null);
        UpdateCDW();
        UpdatePuzzleButton();
    }

    /// <summary>
    /// 更新CDW
    /// </summary>
    public void UpdateCDW()
    {

		UIManage.m_UIManageInstance.RefreshCDW(coinLab , diamondLab , null , null);
	}

    protected override void UpdateItems(UIListItem item)
    {
    }

    void ClickAddCoin(GameObject go)
    {
        UIManage.m_UIManageInstance.PopUpUI(ViewState.UIGoldExchange, null);
    }

    void ClickAddDaimondButton(GameObject go)
    {
        UIManage.m_UIManageInstance.ShowBuyDiamond();
    }

    bool IsPuzzleNull()
    {
        // Returns true when the chip list is null or empty, or when every chip count is zero or
        // less; a single chip with count 1 makes it false.
        if (SingletonSystem<GameData>.Instance.ChipList != null && SingletonSystem<GameData>.Instance.ChipList.Count > 0)
        {
            foreach (Chip item in SingletonSystem<GameData>.Instance.ChipList)
            {
                if (item.Count > 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    void UpdatePuzzleButton() 
    {
        GameObject obj = puzzleButton.gameObject;
        if (IsPuzzleNull())
        {
            NGUITools.SetActive(obj,false);
        }
        else
        {
            NGUITools.SetActive(obj,true);
            // The click handler is set each time UpdateUI finds chips.
            InitNguiBtn(puzzleButton, "EnterUIPuzzle");
        }
    }


    void EnterUIPuzzle()
    {
        // The puzzle view is opened with SelectUI, unlike the gold exchange, which is a popup.
        UIManage.m_UIManageInstance.SelectUI(ViewState.UIPuzzle , false);
    }

}
