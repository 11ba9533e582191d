/*
 * Damage handler for a water drop whose type, read from the monster data, selects which colour
 * object is shown. For type 0, any hit whose type is not in the special set makes ToDamage return
 * false and briefly flashes the protect object. Hits of other types, and any hit on other types,
 * make ToDamage return true.
 */
using UnityEngine;
using System.Collections;

public class WaterDropDamage : BaseDamage {
    #region 資料變數
    public GameObject[] m_objColors; // 各種顏色
    public GameObject[] m_objProtect; // 各種物件

    // 子彈類別(和Monster內相同)
    private int m_nType;
    // 變色中
    private bool m_bIsChanging = false;
    // 變色時間
    private float m_fChangeColorTime;
    #endregion

    #region 基礎
    void Start() {
        // Registers the two bullet types that get through the type-0 check, and tints the flash
        // object blue.
        m_objProtect[1].renderer.material.SetColor("_TintColor", Color.blue);

        m_hashSpecialDamage.Add("LightningBullet", "LightningBullet");
        m_hashSpecialDamage.Add("MissileBullet", "MissileBullet");
    }
    protected override void ChildInitData() {
        // A missing MonsterType falls back to type 0. The type indexes m_objColors, so it must be
        // within that array.
        m_nType = m_hashMonsterData.Contains("MonsterType") ? (int)m_hashMonsterData["MonsterType"] : 0;

        foreach (var item in m_objColors)
            item.SetActive(false);
        m_objColors[m_nType].SetActive(true);
    }

    protected override void FirstBlood() {
        // 怪物初始化
        if (m_nCurHp == m_nTotalHp) {
            m_mh.Show();
        }
    }
    protected override bool ToDamage(DamageData dd) {
        if (m_nType == 0) {
            if (!m_hashSpecialDamage.Contains(dd.m_strType)) {
                // 記錄變色時間
                m_fChangeColorTime = 0.2f;
                // 當狀態為，無受傷狀態才去改變顏色
                if (!m_bIsChanging) {
                    // Each further hit resets the timer to 0.2 without starting a second
                    // coroutine, so continuous hits keep the flash on.
                    m_bIsChanging = true;
                    StartCoroutine(ChangeColor());
                }

                return false;
            }
        }

        return true;
    }

    private IEnumerator ChangeColor() {
        m_objProtect[0].SetActive(false);
        m_objProtect[1].SetActive(true);

        // 持續特定時間短暫的變色
        while (m_fChangeColorTime > 0f) {
            // Counts down in 0.1-second steps, so a timer of 0.2 holds the flash for about two
            // waits before the normal object returns.
            m_fChangeColorTime -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        m_objProtect[0].SetActive(true);
        m_objProtect[1].SetActive(false);
        m_bIsChanging = false;
    }
    #endregion

    #region 受傷
    protected override void HurtEvent(int nDamage) {
        m_nCurHp -= nDamage;
        m_mh.HpReduce(nDamage);
    }
    #endregion

    #region 回收
    public override void RecoverMonsterBD() {
        // Puts the protect objects back to their normal state before the object returns to the
        // pool.
        m_objProtect[0].SetActive(true);
        m_objProtect[1].SetActive(false);
        m_traCache.localPosition = Vector3.zero;
        m_traCache.parent = m_mm.GetParent();
        m_collider.enabled = true;
        m_mm.WaterDropMonsterEnqueue(m_objCache);
    }
    #endregion
}
