/*
 * Basic damage handler. It shows the health bar on the first hit at full health, subtracts each
 * hit from health and from the bar, and returns to the red turtle pool on recovery.
 */
using UnityEngine;

public class RedTurtleDamage : BaseDamage {
    #region 基礎
    protected override void FirstBlood() {
        // 怪物初始化
        if (m_nCurHp == m_nTotalHp) {
            m_mh.Show();
        }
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
        m_traCache.localPosition = Vector3.zero;
        m_traCache.parent = m_mm.GetParent();
        m_collider.enabled = true;
        m_mm.RedTurtleMonsterEnqueue(m_objCache);
    }
    #endregion
}
