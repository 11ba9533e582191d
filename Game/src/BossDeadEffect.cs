/*
 * Effect variant that returns itself to the boss-death pool when finished.
 */
using UnityEngine;

public class BossDeadEffect : BaseEffect {
    #region 回收
    protected override void RecoverEffect() {
        m_objCache.SetActive(false);
        m_em.BossDeadEffectEnqueue(m_objCache);
    }
    #endregion
}
