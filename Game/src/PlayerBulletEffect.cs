using UnityEngine;

public class PlayerBulletEffect : BaseEffect {
    #region 回收
    /// <summary>
    /// Returns to the player bullet effect pool.
    /// </summary>
    protected override void RecoverEffect() {
        m_objCache.SetActive(false);
        m_em.PlayerBulletEffectEnqueue(m_objCache);
    }
    #endregion
}
