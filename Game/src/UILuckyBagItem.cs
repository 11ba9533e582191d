/*
 * A list row for one lucky bag setting. It shows the bag's name, explanation and icon, a
 * background chosen by the bag id, a coin, diamond or chip sprite chosen by sale type, and the
 * sale amount. The exchange button sends "OpenToBuy" with the setting up the hierarchy, then stays
 * disabled for three seconds.
 */
using System;
using UnityEngine;

public class UILuckyBagItem : UIListItemComponent
{
    /// <summary>
    /// The numeric values match the n_SALE_TYPE numbers Redraw compares: Gold 1, Diamond 2, Chip 3.
    /// </summary>
    public enum SaleType
    {
        None,
        Gold,
        Diamond,
        Chip
    }

    public UISprite backgroundSprite;

    public UISprite iconSprite;

    public UILabel nameLabel;

    public UILabel infoLabel;

    public UILabel moneyValueLabel;

    public UIButton exchangeButton;

    public UISprite coinSprite;

    public UISprite diamondSprite;

    public UISprite chipSprite;

    /// <summary>
    /// Indexed by bag id minus 1, so ids 1 to 4 are covered. Id 3 picks the green background.
    /// </summary>
    private string[] backgrounds = new string[]
    {
        "Background_LockyBagBlue",
        "Background_LockyBagPink",
        "Background_LockyBagGreen",
        "Background_LockyBagYellow"
    };

    private void Awake()
    {
        UIEventListener.Get(this.exchangeButton.gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(this.exchangeButton.gameObject).onClick, new UIEventListener.VoidDelegate(this.ClickExchangeButton));
    }

    public override void Redraw()
    {
        base.Redraw();
        // Null data leaves the row showing its previous contents.
        if (this.data != null)
        {
            LUCKY_BAG_SETTING lUCKY_BAG_SETTING = this.data as LUCKY_BAG_SETTING;
            this.nameLabel.text = ConstDataHelp.GetUIText(lUCKY_BAG_SETTING.n_NAME);
            this.infoLabel.text = ConstDataHelp.GetUIText(lUCKY_BAG_SETTING.n_EXPLAIN);
            this.iconSprite.spriteName = lUCKY_BAG_SETTING.s_PHOTO;
            this.backgroundSprite.spriteName = this.backgrounds[lUCKY_BAG_SETTING.n_ID - 1];
            this.coinSprite.gameObject.SetActive(lUCKY_BAG_SETTING.n_SALE_TYPE == 1);
            this.diamondSprite.gameObject.SetActive(lUCKY_BAG_SETTING.n_SALE_TYPE == 2);
            this.chipSprite.gameObject.SetActive(lUCKY_BAG_SETTING.n_SALE_TYPE == 3);
            this.moneyValueLabel.text = lUCKY_BAG_SETTING.n_SALE_NUMBER.ToString();
        }
    }

    private void ClickExchangeButton(GameObject btn)
    {
        // Disabling the collider blocks further clicks, and Invoke re-enables it through
        // ResetButton after 3 seconds.
        this.exchangeButton.collider.enabled = false;
        base.Invoke("ResetButton", 3f);
        LUCKY_BAG_SETTING data = this.data as LUCKY_BAG_SETTING;
        // DontRequireReceiver avoids an error when no parent handles OpenToBuy.
        base.SendMessageUpwards("OpenToBuy", data, SendMessageOptions.DontRequireReceiver);
    }

    private void ResetButton()
    {
        this.exchangeButton.collider.enabled = true;
    }
}
