/*
 * Sets up one reward slot in the UI. The first InitRewardItem shows a count with either a named
 * sprite or a texture material, chosen by reward type. The second shows an equipment item instead
 * and hides the sprite and clears the texture. Both overloads write the count label.
 */
using UnityEngine;

public class ItemOnlineReward : MonoBehaviour 
{
    public UILabel              rewardNum;
    public UITexture            rewardTex;
    public UISprite             rewardSp;
    public EquipItem            equipItem;

	public void InitRewardItem( int rewardCount, int rewradType, int typeID )
    {
        // Hidden first, so a slot reused after the equipment overload shows only the sprite or the
        // texture.
        equipItem.gameObject.SetActive( false );
        rewardNum.text = rewardCount.ToString();
        Transform texTr = rewardTex.transform;
        // Re-enabled on every call; the texture cases below hide it again.
        rewardSp.gameObject.SetActive( true );
        switch( rewradType )
        {
            case (int)REWARD_TYPE.REWARD_TYPE_COIN:
                // The sprite cases clear the texture material, so an earlier texture is not kept.
                rewardTex.material = null;
                rewardSp.spriteName = "Coin";
                rewardSp.MakePixelPerfect();
                break;
            case (int)REWARD_TYPE.REWARD_TYPE_DIAMOND:
                rewardTex.material = null;
                rewardSp.spriteName = "Texture_Diamond";
                rewardSp.MakePixelPerfect();
                break;
            case (int)REWARD_TYPE.REWARD_TYPE_FOOD:
                rewardTex.material = null;
                rewardSp.spriteName = "Texture_babyBottle";
                rewardSp.MakePixelPerfect();
                break;
            case (int)REWARD_TYPE.REWARD_TYPE_GODDESS:
                // The texture cases set the texture's scale directly: 78 units here and for shop
                // items, 100 for chips.
                texTr.localScale = new Vector3( 78, 78, 1 );
                rewardSp.gameObject.SetActive( false );
                rewardTex.material = MainManage.GetAssetManager().goddessValueMaterial;
                break;
            case (int)REWARD_TYPE.REWARD_TYPE_SHOP:
                texTr.localScale = new Vector3( 78, 78, 1 );
                rewardSp.gameObject.SetActive( false );
                rewardTex.material = MainManage.GetAssetManager().GetShopItemPic( typeID );
                break;
            case (int)REWARD_TYPE.REWARD_TYPE_CHIP:
                texTr.localScale = new Vector3( 100, 100, 1 );
                rewardSp.gameObject.SetActive( false );
                rewardTex.material = MainManage.GetAssetManager().GetChipByID( typeID );
                // The chip material is drawn with the shader taken from tearMaterial.
                rewardTex.material.shader = MainManage.GetAssetManager().tearMaterial.shader;
                break;
            case (int)REWARD_TYPE.REWARD_TYPE_GOD:
                // Leaves the sprite shown with its previous sprite name and the texture untouched.
                break;
            default:
                // Unknown types hide the whole slot; nothing in this class turns it back on.
                gameObject.SetActive( false );
                break;
        }

    }

    public void InitRewardItem( int rewardCount, EQUIP_ITEM_SETTING setting )
    {
        equipItem.gameObject.SetActive( true );
        // The equipment is enlarged 1.2 times and moved 5 units down within the slot.
        equipItem.transform.localScale = Vector3.one * 1.2f;
        equipItem.transform.localPosition = new Vector3( 0, -5, 0 );
        rewardTex.material = null;
        rewardSp.gameObject.SetActive( false );
        rewardNum.text = rewardCount.ToString();
        equipItem.SetData( setting );
    }
}
