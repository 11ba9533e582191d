/*
 * A list row that shows one store setting's bonus amount, bonus percent, count and price. When a
 * product list arrives from the purchase manager, the price is replaced with the platform
 * product's price string. Clicking the row selects it in its owning list, and the selection setter
 * shows or hides a highlight sprite.
 */
using System;
using UnityEngine;

public class ShopItem : UIListItem
{
    public UILabel m_labSellNum;
    public UILabel m_labSellPrice;
    public UILabel m_labNumDiscount;
    public UILabel m_labNumGiving;
    public UISprite selectSprite;
    private CHINAMOBILE_STORE_SETTING mStoreSetting;
    private SKProduct mSkProduct;

    public override bool isSelect
    {
        get
        {
            return base.isSelect;
        }
        set
        {
            base.isSelect = value;
            // Keeps the highlight sprite visible only while the row is selected.
            this.selectSprite.gameObject.SetActive(base.isSelect);
        }
    }

    public void Awake()
    {
        // Combine keeps any click handlers already attached to this row's object.
        UIEventListener.Get(base.gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(base.gameObject).onClick, new UIEventListener.VoidDelegate(this.OnClickSelf));
        // Plain assignment replaces the shared callback, so the row whose Awake runs last is the
        // one that receives product-list results.
        InAppPurchaseManager.purchaseResult.getPurchaseListCallback = new PurchaseResult.GetPurchaseListCallback(this.GetPurchaseListCallback);
    }

    public override void Redraw()
    {
        this.mStoreSetting = this.data as CHINAMOBILE_STORE_SETTING;
        int n_REWARD_N = this.mStoreSetting.n_REWARD_N;
        float n_REWARD_P = this.mStoreSetting.n_REWARD_P;
        // With n_REWARD_N 50 and n_REWARD_P 10 the labels read "+50" and "送10%". A zero or
        // negative count hides both labels instead.
        if (n_REWARD_N > 0)
        {
            this.m_labNumDiscount.text = "+" + n_REWARD_N;
            this.m_labNumGiving.text = "送" + n_REWARD_P + "%";
        }
        else
        {
            this.m_labNumDiscount.gameObject.SetActive(false);
            this.m_labNumGiving.gameObject.SetActive(false);
        }
        this.m_labSellNum.text = this.mStoreSetting.n_NUMBER.ToString();
        this.m_labSellPrice.text = "¥" + this.mStoreSetting.f_NEED_COST;
    }

    private void OnClickSelf(GameObject go)
    {
        base.viewList.SelectIndex = base.index;
    }

    private void GetPurchaseListCallback(SKGetProductResult result)
    {
        // Only the first returned product is used, and its price string overwrites the "¥" price
        // set in Redraw.
        if (result != null && result.products.Count > 0)
        {
            this.mSkProduct = result.products[0];
            this.m_labSellPrice.text = this.mSkProduct.price;
        }
    }
}
