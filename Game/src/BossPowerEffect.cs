/*
 * Effect variant that returns itself to the boss-power pool once it finishes.
 */
using UnityEngine;

public class BossPowerEffect : BaseEffect {
    #region 回收
    protected override void RecoverEffect() {
        m_objCache.SetActive(false);
        m_em.BossPowerEffectEnqueue(m_objCache);
    }
    #endregion
}
