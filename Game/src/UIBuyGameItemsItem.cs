/*
 * A list row that shows either a store item setting or a chest, and buys it when its select area
 * is clicked. Redraw branches on the data's type. Items show the owned count, a gold or diamond
 * cost and, for item id 1, a gain picture chosen from the owned count. Chests show the shared
 * chest material and a single cost. A click must first pass a cooldown kept in GameData's last buy
 * time. ConfirmToBuyGood then checks funds and calls the server: a bought item redraws the row,
 * while a bought chest updates currencies and chips and opens a success popup.
 */
using System;
using Dravalix.MWKShareLib;
using UnityEngine;

public class UIBuyGameItemsItem : UIListItem
{
    private const int PANDORA_ID = 1;

    public UITexture iconTex;

    public UILabel nameLab;

    public UILabel discriptionLab;

    public UILabel moneyLab;

    public UISprite coinSprite;

    public UISprite daimondSprite;

    public GameObject itemCountGroup;

    public UILabel hasCountLab;

    public GameObject selectContent;

    public GameObject gainEffect;

    public UITexture gainTexture;

    public override bool isSelect
    {
        get
        {
            return base.isSelect;
        }
        set
        {
            // Repeated assignments of the same value return early, so the base setter runs only on
            // a real change.
            if (base.isSelect == value)
            {
                return;
            }
            base.isSelect = value;
        }
    }

    private void Awake()
    {
        // Plain assignment replaces any earlier handler on the select area. Every click goes
        // through the cooldown check in OnClickBuyButton.
        UIEventListener.Get(this.selectContent).onClick = new UIEventListener.VoidDelegate(this.OnClickBuyButton);
    }

    public override void Redraw()
    {
        if (this.data is STORE_ITEM_SETTING)
        {
            STORE_ITEM_SETTING sTORE_ITEM_SETTING = this.data as STORE_ITEM_SETTING;
            int itemCount = SingletonSystem<GameData>.Instance.GetItemCount(sTORE_ITEM_SETTING.n_ID);
            // While isRedraw is false, the count is written at once. Otherwise the label keeps its
            // previous text until the value-change effect below has been started.
            if (!base.isRedraw)
            {
                this.hasCountLab.text = itemCount.ToString();
            }
            base.Redraw();
            this.iconTex.material = this.GetMaterial(sTORE_ITEM_SETTING.n_ID);
            this.nameLab.text = ConstDataHelp.GetUIText(sTORE_ITEM_SETTING.n_NAME);
            this.discriptionLab.text = ConstDataHelp.GetUIText(sTORE_ITEM_SETTING.n_EXPLAIN);
            // Records whether the count group was visible, so it is toggled only when visibility
            // must change. A count of 0 hides it and any other count shows it.
            bool flag = this.itemCountGroup.activeInHierarchy;
            if (itemCount > 0)
            {
                // Runs only for a positive count. On later draws the label still holds the
                // previous text when the effect starts.
                UIManage.m_UIManageInstance.PlayValueChangeEffect(this.hasCountLab, itemCount);
            }
            this.hasCountLab.text = itemCount.ToString();
            if (flag != (itemCount != 0))
            {
                NGUITools.SetActive(this.itemCountGroup, itemCount != 0);
            }
            // Both currency sprites show if an item has both costs, and the label then shows the
            // diamond price. If neither cost is positive, the label keeps its previous text.
            this.coinSprite.gameObject.SetActive(sTORE_ITEM_SETTING.n_NEED_GOLDEN > 0);
            this.daimondSprite.gameObject.SetActive(sTORE_ITEM_SETTING.n_NEED_DIAMOND > 0);
            if (sTORE_ITEM_SETTING.n_NEED_DIAMOND > 0)
            {
                this.moneyLab.text = sTORE_ITEM_SETTING.n_NEED_DIAMOND.ToString();
            }
            else if (sTORE_ITEM_SETTING.n_NEED_GOLDEN > 0)
            {
                this.moneyLab.text = sTORE_ITEM_SETTING.n_NEED_GOLDEN.ToString();
            }
            this.gainEffect.SetActive(false);
            // Id 1, the same value as PANDORA_ID, always hides the count group and overrides the
            // toggle above. With a positive count it shows a gain picture: the owned count is
            // passed with 28 to ConstDataHelp.Get, and the returned setting's n_ID minus 1 indexes
            // itemTextures. For example, a returned n_ID of 5 shows itemTextures[4].
            if (sTORE_ITEM_SETTING.n_ID == 1)
            {
                NGUITools.SetActive(this.itemCountGroup, false);
                if (itemCount > 0)
                {
                    STORE_ITEM_SETTING sTORE_ITEM_SETTING2 = ConstDataHelp.Get<STORE_ITEM_SETTING>(28, itemCount);
                    NGUITools.SetActive(this.gainEffect, true);
                    this.gainTexture.material = MainManage.GetAssetManager().itemTextures[sTORE_ITEM_SETTING2.n_ID - 1];
                }
            }
        }
        else if (this.data is CHEST)
        {
            CHEST cHEST = this.data as CHEST;
            // Chests have no owned count. On the first draw the count label is cleared, and the
            // group is hidden below on every draw.
            if (!base.isRedraw)
            {
                this.hasCountLab.text = string.Empty;
            }
            base.Redraw();
            this.iconTex.material = MainManage.GetAssetManager().treasureChestMaterial;
            this.nameLab.text = ConstDataHelp.GetUIText(cHEST.n_NAME);
            this.discriptionLab.text = ConstDataHelp.GetUIText(cHEST.n_EXPLAIN);
            NGUITools.SetActive(this.itemCountGroup, false);
            // n_NEED_TYPE 1 shows the coin sprite and 2 shows the diamond sprite. The cost label
            // shows n_NEED_COST either way.
            this.coinSprite.gameObject.SetActive(cHEST.n_NEED_TYPE == 1);
            this.daimondSprite.gameObject.SetActive(cHEST.n_NEED_TYPE == 2);
            this.moneyLab.text = cHEST.n_NEED_COST.ToString();
            this.gainEffect.SetActive(false);
        }
    }

    public Material GetMaterial(int constDataID)
    {
        // Ids greater than the number of item textures return null, which leaves the icon without
        // a material. Every other id goes to GetShopItemPic.
        if (constDataID > MainManage.GetAssetManager().itemTextures.Length)
        {
            return null;
        }
        return MainManage.GetAssetManager().GetShopItemPic(constDataID);
    }

    private void OnClickBuyButton(GameObject go)
    {
        // Clicks within DataSetting.BUY_ITEM_COLD_DOWN_SECONDS of the stored time are dropped. For
        // example, with a cooldown of 2 and a last buy at 10.0, a click at 11.5 is ignored. Only
        // item purchases restamp that time, so chest clicks are held back by it but never restart
        // it.
        if (Time.realtimeSinceStartup - SingletonSystem<GameData>.Instance.lastBuyItemTime < DataSetting.BUY_ITEM_COLD_DOWN_SECONDS)
        {
            return;
        }
        this.ConfirmToBuyGood();
    }

    private void ConfirmToBuyGood()
    {
        if (this.data is STORE_ITEM_SETTING)
        {
            // The time is stamped before the funds check, so a click that fails for lack of money
            // still starts the cooldown.
            SingletonSystem<GameData>.Instance.lastBuyItemTime = Time.realtimeSinceStartup;
            STORE_ITEM_SETTING sTORE_ITEM_SETTING = this.data as STORE_ITEM_SETTING;
            // Both currency checks must pass, and && skips the diamond check when gold already
            // falls short.
            if (UIManage.m_UIManageInstance.CheckEnoughMoney(CurrencyType.Golden, sTORE_ITEM_SETTING.n_NEED_GOLDEN) && UIManage.m_UIManageInstance.CheckEnoughMoney(CurrencyType.Diamond, sTORE_ITEM_SETTING.n_NEED_DIAMOND))
            {
                Singleton<ServerResultManager>.Instance.BuyItem(sTORE_ITEM_SETTING.n_ID, delegate(bool state, object datas)
                {
                    if (state)
                    {
                        // Only a successful reply redraws this row, and the redraw reloads the
                        // owned count from GameData.
                        this.UpdateList();
                    }
                });
            }
        }
        else
        {
            CHEST chestData = this.data as CHEST;
            bool flag = false;
            // Type 1 is compared with gold, and any other type is compared with gems.
            if (chestData.n_NEED_TYPE == 1)
            {
                if (SingletonSystem<GameData>.Instance.ActorData.Gold >= chestData.n_NEED_COST)
                {
                    flag = true;
                }
            }
            else if (SingletonSystem<GameData>.Instance.ActorData.Gem >= chestData.n_NEED_COST)
            {
                flag = true;
            }
            if (flag)
            {
                // On success, the server's remaining balance replaces the local gold or gem value
                // and the received chip count is applied. The chest id is then stored in
                // CommandSeq before the result goes to the success popup. A failed reply does
                // nothing here.
                BaseServerWork<ShoppingServerWork>.Instance.BuyChest(chestData.n_ID, delegate(ServerResultData resultData)
                {
                    if (resultData.isResultSuccess)
                    {
                        BuyChestResult buyChestResult = resultData.result as BuyChestResult;
                        if (buyChestResult.CostType == CurrencyType.Golden)
                        {
                            SingletonSystem<GameData>.Instance.ActorData.Gold = buyChestResult.value;
                        }
                        else if (buyChestResult.CostType == CurrencyType.Diamond)
                        {
                            // Gem is held as an int, so the server value is cast, while gold takes
                            // it unchanged.
                            SingletonSystem<GameData>.Instance.ActorData.Gem = (int)buyChestResult.value;
                        }
                        SingletonSystem<GameData>.Instance.UpdateChip(buyChestResult.ID, (short)buyChestResult.Num);
                        buyChestResult.CommandSeq = chestData.n_ID;
                        UIManage.m_UIManageInstance.PopUpUI(ViewState.UIChestBuySuccess, buyChestResult);
                    }
                });
            }
            else
            {
                // A shortage of either currency opens a prompt. Its first button has no action,
                // and its second opens the diamond purchase view.
                string message = ConstDataHelp.GetUIText(5);
                MainManage.GetMessageBoxManager().AddNewMessage("提示", message, new string[]
                {
                    "取消",
                    "确定"
                }, new Action[]
                {
                    null,
                    delegate
                    {
                        UIManage.m_UIManageInstance.ShowBuyDiamond();
                    }
                }, MessageBoxManager.MessageType.Normal);
            }
        }
    }

    private void UpdateList()
    {
        this.Redraw();
    }
}
