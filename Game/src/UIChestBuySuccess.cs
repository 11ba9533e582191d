/*
 * Shows the result popup after a chest purchase. Open takes a BuyChestResult, fills the chest,
 * reward and price labels, scales the panel in, and runs a coroutine that shakes the chest before
 * revealing the reward text. The buy-again button closes the popup, buys the same chest through
 * ShoppingServerWork, writes the new currency and item or chip count into GameData, and reopens
 * the popup with the new result. The chest ID travels in the result's CommandSeq, which OnClickBuy
 * sets and UpdateData reads back.
 */
using UnityEngine;
using System.Collections;
using Dravalix.MWKShareLib;
using ConstData = ConstDataHelp;

public class UIChestBuySuccess : UIList
{
    /// <summary>
    /// Duration of both the open and close scale tweens, and the delay before Close deactivates the
    /// object.
    /// </summary>
    public const float OPEN_UI_SECONDS = 0.2f;
    public const float SHOW_MESSAGE_SECONDS = 1f;

    public GameObject mainContentGroup;
    public GameObject textContentGroup;
    public GameObject effectGameObject;

    public UIButton buyButton;
    public UIButton cancelButton;
    public UIButton itemNumButton;

    public UILabel chestNameLabel;
    public UILabel itemNameLabel;
    public UILabel itemNumberLabel;
    public UILabel priceLabel;
    public UILabel buysuccessLabel;
    public UILabel buyagainBtnLabel;
    public UILabel cancelBtnLabel;

    public UITexture itemTexture;
    public UISprite priceSpreite;
    public UITexture chestSpreite;

    private int chestID;
    BuyChestResult chestResult;

    private GameObject effectObj;

    public void Awake()
    {
        UIEventListener.Get(buyButton.gameObject).onClick += OnClickBuy;
        UIEventListener.Get(cancelButton.gameObject).onClick += OnClickCancel;

        // One effect instance is made per popup and kept under the item texture at its origin, so
        // it follows the reward icon.
        effectObj = Instantiate(effectGameObject) as GameObject;
        effectObj.transform.parent = itemTexture.transform;
        effectObj.transform.localPosition = new Vector3(0f, 0f, 0f);

        buysuccessLabel.text = ConstDataHelp.Get101UIText(21);
        buyagainBtnLabel.text = ConstDataHelp.Get101UIText(22);
        cancelBtnLabel.text = ConstDataHelp.Get101UIText(3);
    }

    

    public void Open(object param)
    {
        // The cast throws if param is not a BuyChestResult.
        chestResult = (BuyChestResult)param;

        // Reward text stays hidden until ShakeChest reveals it.
        textContentGroup.gameObject.SetActive(false);

        gameObject.SetActive(true);

        UpdateData();


        // Scales from zero to full size over OPEN_UI_SECONDS.
        mainContentGroup.transform.localScale = Vector3.zero;
        TweenScale.Begin(mainContentGroup, OPEN_UI_SECONDS, Vector3.one);

        StartCoroutine(ShakeChest());
    }

    /// <summary>
    /// Timeline: a 0.1s pause, a 1s shake, then a 1.1s wait so the shake finishes with 0.1s to
    /// spare. After that the open sound plays, and 0.1s later the chest hides and the text appears.
    /// That is about 1.3s in all.
    /// </summary>
    IEnumerator ShakeChest()
    {
        chestSpreite.gameObject.transform.localPosition = new Vector3(0f,115f,0f);
        chestSpreite.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);

        iTween.ShakePosition(chestSpreite.gameObject, new Vector3(0.03f,0.05f,0f),1f);
        yield return new WaitForSeconds(1.1f);
        MainManage.GetAudioManage().PlayOpenChestSound();
        yield return new WaitForSeconds(0.1f);
        chestSpreite.gameObject.SetActive(false);
        textContentGroup.SetActive(true);

        itemNumButton.transform.localPosition = new Vector3(0f, -3.5f, 0f);
        // Slides the count button from x 0 to x 45 over 0.4s.
        TweenPosition.Begin(itemNumButton.gameObject, 0.4f, new Vector3(45f, -3.5f, 0f));
        
    }

    public void Close()
    {
        ResetUI();

        TweenScale.Begin(mainContentGroup, OPEN_UI_SECONDS, Vector3.zero);

        // Deactivation waits the same OPEN_UI_SECONDS as the tween, so the shrink animation
        // finishes before the object hides.
        StartWaitForCall(OPEN_UI_SECONDS, () =>
        {
            gameObject.SetActive(false);
        });

        textContentGroup.SetActive(false);
    }

    public void CloseWitchoutScale()
    {
        ResetUI();

        // A zero-duration tween resets the scale immediately, so the next Open starts from zero.
        TweenScale.Begin(mainContentGroup, 0f, Vector3.zero);

        gameObject.SetActive(false);

        textContentGroup.SetActive(false);
    }

    void UpdateData()
    {
        itemNumberLabel.text = chestResult.AddNum.ToString(); 

        // CommandSeq carries the chest ID set by OnClickBuy, not a command sequence.
        chestID = chestResult.CommandSeq;

        CHEST currentChestConst = ConstDataHelp.Get<CHEST>(ConstData.eType.CHEST, chestID);

        // If no CHEST row is found, the name and price labels keep their previous text.
        if (currentChestConst != null)
        {
            chestNameLabel.text = ConstDataHelp.Get101UIText(currentChestConst.n_NAME);
            priceLabel.text = currentChestConst.n_NEED_COST.ToString();
        }

        // Role and pet chips both use the chip table and get the chip texture. Item rewards change
        // only the name label, leaving the texture as it was.
        if (chestResult.RewardType == ChestRewardType.RoleChip || chestResult.RewardType == ChestRewardType.PetChip)
        {
            CHIP chipConst = ConstDataHelp.Get<CHIP>(ConstData.eType.CHIP, chestResult.ID);

            if (chipConst != null)
            {
                string chiptext = ConstDataHelp.Get101UIText(chipConst.n_NAME);
                string descText = ConstDataHelp.Get101UIText(26);
                itemNameLabel.text = string.Format(descText, chiptext);
                Material chipMaterial = MainManage.GetAssetManager().GetChipByID(chestResult.ID);
                itemTexture.material = chipMaterial;
            }

        }
        else if (chestResult.RewardType == ChestRewardType.Item)
        {
            ITEM_SETTING itemSetting = ConstDataHelp.Get<ITEM_SETTING>(ConstData.eType.ITEM_SETTING, chestResult.ID);
            if (itemSetting != null)
                itemNameLabel.text = ConstDataHelp.Get101UIText(itemSetting.n_NAME);
        }

        if (chestResult.CostType == CurrencyType.GOLD)
        {
            priceSpreite.spriteName = "Coin";
        }
        else if (chestResult.CostType == CurrencyType.GEM)
        {
            priceSpreite.spriteName = "Texture_Diamond";
        }
    }

    void OnClickCancel(GameObject go)
    {
       
        Close();
    }

    void OnClickBuy(GameObject go)
    {
        // Closes right away, without waiting for the server. On failure, nothing reopens.
        UIManage.m_UIManageInstance.CloseUI(ViewState.UIChestBuySuccess, true);
        BaseServerWork<ShoppingServerWork>.Instance.BuyChest(chestID, (resultData) =>
             {
               if(resultData.isResultSuccess)
                {                
                    BuyChestResult mChestBuy = resultData.result as BuyChestResult;
                    if (mChestBuy.CostType == CurrencyType.GOLD)
                    {
                        // The server returns currency balances, not deltas. The gem balance is
                        // narrowed to int.
                        GameData.Instance.ActorData.Gold = mChestBuy.value;
                    }
                    else if (mChestBuy.CostType == CurrencyType.GEM)
                    {
                        GameData.Instance.ActorData.Gem = (int)mChestBuy.value;
                    }
                    // Num is narrowed to short.
                    if (mChestBuy.RewardType == ChestRewardType.Item) GameData.Instance.UpdateItem(mChestBuy.ID, (short)mChestBuy.Num);
                    else GameData.Instance.UpdateChip(mChestBuy.ID, (short)mChestBuy.Num);
                    // Stamps the chest ID so the reopened popup's UpdateData, and the next
                    // buy-again, use the same chest.
                    mChestBuy.CommandSeq = chestID;
                    UIManage.m_UIManageInstance.PopUpUI(ViewState.UIChestBuySuccess, mChestBuy);
                }
             });
    }
}
