/*
 * A list row that shows a ChestItemData's name, description and price with a coin or diamond icon,
 * and buys the chest when its button is clicked. The click compares the player's balance in the
 * chest's currency with the price. If the balance is short, or the server reports failure, a
 * prompt offers to go buy more of that currency. A successful purchase stores the server's new
 * balance, applies the reward as an item or a chip, tags the result with the chest id and opens
 * the success popup. Redraw must run before any click, because the click reads the item data that
 * Redraw stores.
 */
using System;
using Dravalix.MWKShareLib;
using UnityEngine;

public class UIChestItem : UIListItem
{
    public UILabel nameLabel;

    public UILabel descLabel;

    public UILabel priceLabel;

    public UISprite iconSprite;

    public UISprite priceSprite;

    public UIButton buyButton;

    private ChestItemData itemData;

    public void Awake()
    {
        // Combine keeps any handlers already attached to the buy button.
        UIEventListener.Get(this.buyButton.gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(this.buyButton.gameObject).onClick, new UIEventListener.VoidDelegate(this.OnClickBuyChest));
    }

    public override void Redraw()
    {
        base.Redraw();
        this.itemData = (this.data as ChestItemData);
        this.nameLabel.text = this.itemData.m_Name;
        this.descLabel.text = this.itemData.m_Desc;
        this.priceLabel.text = this.itemData.m_Price.ToString();
        // Any other currency leaves the sprite name from the previous draw in place.
        if (this.itemData.m_Currency == CurrencyType.Golden)
        {
            this.priceSprite.spriteName = "Coin";
        }
        else if (this.itemData.m_Currency == CurrencyType.Diamond)
        {
            this.priceSprite.spriteName = "Texture_Diamond";
        }
    }

    private void OnClickBuyChest(GameObject go)
    {
        string no = ConstDataHelp.Get101UIText(3);
        string yes = ConstDataHelp.Get101UIText(4);
        // num stays 0 for a currency other than gold or diamond, so any positive price counts as
        // unaffordable.
        long num = 0L;
        string currency = string.Empty;
        if (this.itemData.m_Currency == CurrencyType.Golden)
        {
            num = SingletonSystem<GameData>.Instance.ActorData.Gold;
            currency = ConstDataHelp.Get101UIText(20301);
        }
        else if (this.itemData.m_Currency == CurrencyType.Diamond)
        {
            num = (long)SingletonSystem<GameData>.Instance.ActorData.Gem;
            currency = ConstDataHelp.Get101UIText(20101);
        }
        // With Gem 40 and a price of 50, 40 < 50 opens the prompt, while Gem 50 goes on to the
        // server call.
        if (num < (long)this.itemData.m_Price)
        {
            // The message is the currency name followed by UI text 23, and the second button runs
            // ShowBuyCurrencyHandler.
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, currency + ConstDataHelp.Get101UIText(23), new string[]
            {
                no,
                yes
            }, new Action[]
            {
                null,
                new Action(this.ShowBuyCurrencyHandler)
            }, MessageBoxManager.MessageType.Normal);
            return;
        }
        BaseServerWork<ShoppingServerWork>.Instance.BuyChest(this.itemData.m_ConstID, delegate(ServerResultData resultData)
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
                    // Gem is held as an int, so the server value is cast.
                    SingletonSystem<GameData>.Instance.ActorData.Gem = (int)buyChestResult.value;
                }
                // The reward type decides whether the count goes to items or chips, and the count
                // is narrowed to short either way.
                if (buyChestResult.RewardType == ChestRewardType.Item) SingletonSystem<GameData>.Instance.UpdateItem(buyChestResult.ID, (short)buyChestResult.Num);
                else SingletonSystem<GameData>.Instance.UpdateChip(buyChestResult.ID, (short)buyChestResult.Num);
                buyChestResult.CommandSeq = this.itemData.m_ConstID;
                UIManage.m_UIManageInstance.PopUpUI(ViewState.UIChestBuySuccess, buyChestResult);
            }
            else
            {
                // Any failed reply shows the same shortage prompt as the local check, whatever the
                // cause.
                MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, currency + ConstDataHelp.Get101UIText(23), new string[]
                {
                    no,
                    yes
                }, new Action[]
                {
                    null,
                    new Action(this.ShowBuyCurrencyHandler)
                }, MessageBoxManager.MessageType.Normal);
            }
        });
    }

    private void ShowBuyCurrencyHandler()
    {
        // The chest view is closed first, then the gold exchange or diamond purchase view opens
        // depending on the chest's currency.
        UIManage.m_UIManageInstance.CloseUI(ViewState.UIChest, true);
        if (this.itemData.m_Currency == CurrencyType.Golden)
        {
            UIManage.m_UIManageInstance.PopUpUI(ViewState.UIGoldExchange, null);
        }
        else if (this.itemData.m_Currency == CurrencyType.Diamond)
        {
            UIManage.m_UIManageInstance.ShowBuyDiamond();
        }
    }
}
