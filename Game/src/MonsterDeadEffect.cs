using UnityEngine;

public class MonsterDeadEffect : BaseEffect {
    #region 回收
    /// <summary>
    /// Returns to the monster death effect pool.
    /// </summary>
    protected override void RecoverEffect() {
        m_objCache.SetActive(false);
        m_em.MonsterDeadEffectEnqueue(m_objCache);
    }
    #endregion
}
