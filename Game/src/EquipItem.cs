/*
 * Renders one equipment cell: a rank-colored frame and icon from the equipment's settings row, an
 * upgrade "+N" label, a full-level mark, a worn badge and a selection highlight. There are two
 * entry points, one for an owned piece (EquipmentCoreData plus the role that may wear it) and one
 * for a bare settings row. Both share SetSetting for the frame and icon, and both clear the
 * selection only when the bound object changes, so redrawing the same item keeps it selected.
 */
using System;
using UnityEngine;

//装备列表里的item
public class EquipItem : MonoBehaviour
{
    public UISprite iconSprite;
    public GameObject groupHasWore;
    public GameObject groupLevel;
    public UILabel levelLabel;
    public UISprite levelRankFrame;
    public UISprite frameSprite;
    public UISprite fullLevelSprite;
    public GameObject passiveGroup;
    public UISprite selectSprite;

    private EquipmentCoreData mData;
    private EQUIP_ITEM_SETTING mEquipSetting;
    private Transform mCacheTransform;

    /// <summary>
    /// Both name arrays are indexed by rank minus one, so ranks 1 to 4 map to copper, silver, gold
    /// and color.
    /// </summary>
    private string[] frameLevelSpriteName = {"copperUpperCorner", "sliverUpperCorner", "goldenUpperCorner", "colorUpperCorner"};
    private string[] frameSpriteName = {"copperBox", "silverBox", "goldenBox", "colorBox"};
    public Transform cacheTransform
    {
        get
        {
            if (mCacheTransform == null)
            {
                mCacheTransform = transform;
            }
            return mCacheTransform;
        }
    }

    private bool mIsSelect;
    public bool isSelect
    {
        get
        {
            return mIsSelect;
        }
        set
        {
            // Setting the property toggles the highlight at once; SetData writes mIsSelect
            // directly and shows it at its end instead.
            mIsSelect = value;
            selectSprite.gameObject.SetActive(mIsSelect);
        }
    }

    public void SetData(EquipmentCoreData data, RoleData roleData, bool isShowWearStatus = true)
    {
        // Selection survives a redraw with the same data reference; binding a different piece
        // deselects.
        if (mData != data)
        {
            mIsSelect = false;
            mData = data;
        }
        EQUIP_ITEM_SETTING setting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>((int)ConstTableID.EQUIP_ITEM_SETTING, data.mEquipData.EquipNo);
        SetSetting(setting);
        groupLevel.SetActive(mData.mEquipData.EquipLevel > 0);
        // Level 1 is the base and gets no label; level 3 shows "+2".
        if (mData.mEquipData.EquipLevel > 1)
        {
            groupLevel.SetActive(true);
            levelLabel.text = "+" + (mData.mEquipData.EquipLevel - 1);
        }
        else
        {
            groupLevel.SetActive(false);
        }
        fullLevelSprite.gameObject.SetActive(mData.mEquipData.EquipLevel >= DataSetting.MAX_EQUIP_LEVEL);
        if (isShowWearStatus)
        {
            // The worn badge needs a role whose slot list holds this piece's SeqID; a null role or
            // null list counts as not worn.
            bool isWore = roleData != null && roleData.EquipSlotList != null && roleData.EquipSlotList.Contains(data.mEquipData.SeqID);
            groupHasWore.SetActive(isWore);
        }
        else
        {
            groupHasWore.SetActive(false);
        }
        selectSprite.gameObject.SetActive(mIsSelect);
    }

    private void SetSetting(EQUIP_ITEM_SETTING setting)
    {
        // n_RANK must be 1 to 4; rank 2 picks "sliverUpperCorner" and "silverBox".
        levelRankFrame.spriteName = frameLevelSpriteName[setting.n_RANK - 1];
        frameSprite.spriteName = frameSpriteName[setting.n_RANK - 1];
        // An equipment type of 0 shows the passive marker.
        passiveGroup.SetActive(setting.n_EQUIP_TYPE == 0);
        iconSprite.spriteName = setting.s_PHOTO;
    }

    public void SetData(EQUIP_ITEM_SETTING setting)
    {
        if (mEquipSetting != setting)
        {
            mIsSelect = false;
            mEquipSetting = setting;
        }

        SetSetting(setting);
        // A settings row carries no level, owner or selection, so every state group is hidden,
        // including the passive marker SetSetting may just have shown.
        groupLevel.SetActive(false);
        fullLevelSprite.gameObject.SetActive(false);
        groupHasWore.SetActive(false);
        passiveGroup.SetActive(false);
        selectSprite.gameObject.SetActive(false);
    }
}
