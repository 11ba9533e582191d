using UnityEngine;

public class GoddessBombEffect : BaseEffect {
    #region 回收
    /// <summary>
    /// Returns to the goddess bomb effect pool.
    /// </summary>
    protected override void RecoverEffect() {
        m_objCache.SetActive(false);
        m_em.GoddessBombEffectEnqueue(m_objCache);
    }
    #endregion
}
