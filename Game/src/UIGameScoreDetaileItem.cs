/*
 * A score-breakdown row that shows one bonus source and its percent. Data carries the source type
 * and the percent. Redraw shows at most one matching visual: the level, friend-cheer or team icon,
 * the pet or role texture, or an equipment item for slots 1 to 3 of the current role. The
 * equipment item is created under equipParentTrans the first time it is needed and is reused on
 * later redraws.
 */
using Dravalix.MWKShareLib;
using UnityEngine;

public class UIGameScoreDetaileItem : UIListItemComponent
{
    public class Data
    {
        public UIGameScoreDetaileItem.ItemType itemType;

        public float percent;
    }

    /// <summary>
    /// Order sets the values: PlayerLevel is 0 and Equip3 is 7, so count is 8, the number of
    /// sources before it.
    /// </summary>
    public enum ItemType
    {
        PlayerLevel,
        RoleSpecial,
        PetSpecail,
        FriendChearUp,
        Team,
        Equip1,
        Equip2,
        Equip3,
        count
    }

    public enum DetaileStyle
    {
        Score,
        Coin,
        Exp
    }

    private const int FRIEND_ADD_VALUE_TITLE = 41;

    public UISprite iconPlayerLevel;

    public UISprite iconFriendChear;

    public UISprite iconTeam;

    public UITexture petTexture;

    public Transform equipParentTrans;

    public UILabel addValueLabel;

    /// <summary>
    /// Stays null until a row with equipment data is drawn.
    /// </summary>
    private EquipItem mEquipItems;

    public override void Redraw()
    {
        base.Redraw();
        UIGameScoreDetaileItem.Data data = this.data as UIGameScoreDetaileItem.Data;
        // Hides any equipment item left from a previous draw before choosing which widget to show.
        if (this.mEquipItems != null)
        {
            this.mEquipItems.gameObject.SetActive(false);
        }
        this.iconPlayerLevel.gameObject.SetActive(data.itemType == UIGameScoreDetaileItem.ItemType.PlayerLevel);
        this.iconFriendChear.gameObject.SetActive(data.itemType == UIGameScoreDetaileItem.ItemType.FriendChearUp);
        this.iconTeam.gameObject.SetActive(data.itemType == UIGameScoreDetaileItem.ItemType.Team);
        // Pet and role sources share one texture and differ only in the material loaded in the
        // switch.
        bool flag = data.itemType == UIGameScoreDetaileItem.ItemType.PetSpecail || data.itemType == UIGameScoreDetaileItem.ItemType.RoleSpecial;
        this.petTexture.gameObject.SetActive(flag);
        // A percent of 12.5 is shown as "12.5%".
        this.addValueLabel.text = data.percent + "%";
        EquipmentCoreData equipmentCoreData = null;
        switch (data.itemType)
        {
            case UIGameScoreDetaileItem.ItemType.PetSpecail:
                this.petTexture.material = MainManage.GetAssetManager().GetPetIconMaterial(SingletonSystem<GameData>.Instance.ActorData.UsePetID);
                break;
            case UIGameScoreDetaileItem.ItemType.RoleSpecial:
                this.petTexture.material = MainManage.GetAssetManager().GetRoleIconMaterial(SingletonSystem<GameData>.Instance.ActorData.UseRoleID);
                break;
            case UIGameScoreDetaileItem.ItemType.Equip1:
                // Equip1 to Equip3 map to slots 1 to 3 of the current role. A null result leaves
                // the equipment item hidden.
                equipmentCoreData = SingletonSystem<GameData>.Instance.GetEquipDataByRoleSlot(SingletonSystem<GameData>.Instance.CurrentRole, 1);
                break;
            case UIGameScoreDetaileItem.ItemType.Equip2:
                equipmentCoreData = SingletonSystem<GameData>.Instance.GetEquipDataByRoleSlot(SingletonSystem<GameData>.Instance.CurrentRole, 2);
                break;
            case UIGameScoreDetaileItem.ItemType.Equip3:
                equipmentCoreData = SingletonSystem<GameData>.Instance.GetEquipDataByRoleSlot(SingletonSystem<GameData>.Instance.CurrentRole, 3);
                break;
        }
        // The equipment item is created once and reused, and shown again here after being hidden
        // above.
        if (equipmentCoreData != null)
        {
            if (this.mEquipItems == null)
            {
                this.mEquipItems = UIManage.m_UIManageInstance.GreateEquipItem(this.equipParentTrans);
            }
            this.mEquipItems.gameObject.SetActive(true);
            this.mEquipItems.SetData(equipmentCoreData, SingletonSystem<GameData>.Instance.CurrentRole, true);
        }
    }
}
