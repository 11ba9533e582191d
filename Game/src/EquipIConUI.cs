/*
 * Shows the current role's equipped items as a row of icons. ShowEquips gathers the equipment data
 * of every occupied slot into a compacted list, so icon i shows the i-th equipped item rather than
 * slot i. It then sets each shown icon's picture, rank frames and level label, and shifts the
 * whole row left according to how many items are worn.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class EquipIConUI : MonoBehaviour {
    public GameObject[] m_objEquipICon;
    public GameObject[] m_objLevel;
    public UISprite[] m_spriteICon;
    public UISprite[] m_spriteFrame;
    public UISprite[] m_spriteLevelFrame;
    public UILabel[] m_labLevel;

    private string[] frameLevelSpriteName = {"copperUpperCorner","sliverUpperCorner", "goldenUpperCorner","colorUpperCorner"};
    private string[] frameSpriteName = {"copperBox","silverBox","goldenBox", "colorBox"};
    List<EquipmentCoreData> m_listEquipDatas = new List<EquipmentCoreData>();
    private Vector3[] m_baseIConPos;

    public void ShowEquips()
    {
        RoleData roleData = SingletonSystem<GameData>.Instance.CurrentRole;
        m_listEquipDatas.Clear();

        for (int i = 0; i < m_objEquipICon.Length; i++)
        {
            RoleWearEquipSlotStatus slotStatus = SingletonSystem<GameData>.Instance.CheckRoleWearStatus(i + 1, roleData);
            if (slotStatus == RoleWearEquipSlotStatus.HasEquip)
            {
                // The list is rebuilt on every call, one entry per equipped slot.
                m_listEquipDatas.Add(SingletonSystem<GameData>.Instance.GetEquipDataByRoleSlot(roleData, i + 1));
            }
        }

        Vector3 pos = Vector3.zero;

        // Base positions are captured once, on the first call, so the shift below always starts
        // from the layout position instead of stacking on earlier shifts.
        if (m_baseIConPos == null)
        {
            m_baseIConPos = new Vector3[m_objEquipICon.Length];
            for (int i = 0; i < m_objEquipICon.Length; i++)
                m_baseIConPos[i] = m_objEquipICon[i].transform.localPosition;
        }

        for (int i = 0; i < m_objEquipICon.Length; i++)
        {
            pos = m_baseIConPos[i];
            // Every icon moves 250 units left per equipped item beyond the first: three items give
            // a 500-unit shift, and zero or one give none.
            pos.x -= 250 * Mathf.Max(m_listEquipDatas.Count - 1, 0);
            m_objEquipICon[i].transform.localPosition = pos;

            if (m_listEquipDatas.Count > i)
            {
                m_objEquipICon[i].SetActive(true);

                EQUIP_ITEM_SETTING equipSetting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(
                    41, m_listEquipDatas[i].mEquipData.EquipNo);

                m_spriteICon[i].spriteName = equipSetting.s_PHOTO;
                // Rank is 1-based and indexes the four frame names, so rank 1 picks the copper
                // frames and rank 4 the colour frames.
                m_spriteLevelFrame[i].spriteName = frameLevelSpriteName[equipSetting.n_RANK - 1];
                m_spriteFrame[i].spriteName = frameSpriteName[equipSetting.n_RANK - 1];

                if (m_listEquipDatas[i].mEquipData.EquipLevel > 1)
                {
                    m_objLevel[i].SetActive(true);
                    // Level 1 shows no label; higher levels show the upgrades above 1, so level 3
                    // reads "+2".
                    m_labLevel[i].text = "+" + (m_listEquipDatas[i].mEquipData.EquipLevel - 1).ToString();
                }
                else
                {
                    m_objLevel[i].SetActive(false);
                }
            }
        }
    }
}
