/*
 * Popup that shows one reward from a lucky bag. Open first hides all four reward visuals, then
 * turns on the one that matches the item type and fills in the name and count labels. For shop
 * items and equipment the name comes from settings lookups. The callback passed to Open is kept
 * and run after the popup closes through the back button.
 */
using UnityEngine;

public class UILuckyBagResult : UIPopUpWindow
{
    public enum ItemType { Coin = 0, ShopItem, Chip, Equip }

    public UIButton backButton;
    public UITexture itemTexture;
    public UISprite coinSprite;
    public UISprite chipSprite;
    public UILabel nameLabel;
    public UILabel countLabel;
    public Transform equipParent;

    private EquipItem mEquipItem;
    private System.Action mCloseCallback;
	void Awake () 
	{
        UIEventListener.Get(backButton.gameObject).onClick += ClickBackButton;	
	}

    void OnDestroy()
    {
        UIEventListener.Get(backButton.gameObject).onClick -= ClickBackButton;	
    }
	
	void Update () 
	{
		
	}

    public void Open(int itemType,int ItemID,int ItemCount,System.Action closeCallback)
    {
        base.Open();
        darkBackgroundPanel.gameObject.layer = LayerMask.NameToLayer("Default");
        mCloseCallback = closeCallback;

        // All four visuals are hidden first, so an item type outside 0–3 shows no visual and an
        // empty name, but still shows the count.
        itemTexture.gameObject.SetActive(false);
        coinSprite.gameObject.SetActive(false);
        chipSprite.gameObject.SetActive(false);
        equipParent.gameObject.SetActive(false);

        string title = string.Empty;
        if (itemType == (int)ItemType.Coin)
        {
            coinSprite.gameObject.SetActive(true);

            title = "金币";
        }
        else if (itemType == (int)ItemType.ShopItem)
        {
            itemTexture.gameObject.SetActive(true);

            STORE_ITEM_SETTING mSetting = ConstDataHelp.Get<STORE_ITEM_SETTING>(28, ItemID);
            itemTexture.material = MainManage.GetAssetManager().GetShopItemPic(mSetting.n_ID);

            title = ConstDataHelp.GetUIText(mSetting.n_NAME);
        }
        else if (itemType == (int)ItemType.Chip)
        {
            chipSprite.gameObject.SetActive(true);

            title = "碎片";
        }
        else if (itemType == (int)ItemType.Equip)
        {
            equipParent.gameObject.SetActive(true);

            EQUIP_ITEM_SETTING setting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, ItemID);
            // The equipment view is created under equipParent on the first equipment reward and
            // reused afterward, with SetData replacing its content.
            if (mEquipItem == null)
            {
                mEquipItem = UIManage.m_UIManageInstance.GreateEquipItem(equipParent);
            }
            mEquipItem.SetData(setting);

            title = ConstDataHelp.GetUIText(setting.n_NAME);
        }
        nameLabel.text = title;
        countLabel.text = ItemCount.ToString();
    }

    private void ClickBackButton(GameObject go)
    {
        Close();

        // Runs the callback from the most recent Open, after Close has already been called.
        if (mCloseCallback != null)
            mCloseCallback();
    }
}
