/*
 * Effect variant that returns itself to the boss-shoot pool once it finishes.
 */
using UnityEngine;

public class BossShootEffect : BaseEffect {
    #region 回收
    protected override void RecoverEffect() {
        m_objCache.SetActive(false);
        m_em.BossShootEffectEnqueue(m_objCache);
    }
    #endregion
}
