/*
 * Effect variant that returns itself to the boss-jump pool when finished.
 */
using UnityEngine;

public class BossJumpEffect : BaseEffect {
    #region 回收
    protected override void RecoverEffect() {
        m_objCache.SetActive(false);
        m_em.BossJumpEffectEnqueue(m_objCache);
    }
    #endregion
}
