/*
 * Health bar attached to a monster. Init parents the bar under the monster, places it at a default
 * or given local offset and resets HP and the fill shader. HpRecover hides the bar before
 * returning it to the MonsterManage pool.
 */
using UnityEngine;

/// <summary>
/// 生命框
/// </summary>
public class MonsterHp : BaseHp
{
    #region public method

    public void Init(Transform parent, int total)
    {
        m_traCache.parent = parent;
        // The default offset puts the bar 0.3 units below the parent's origin in local space.
        m_traCache.localPosition = new Vector3(0f, -0.3f, 0f);

        m_nTotalHp = total;
        m_nCurHp = total;

        //初始化血量控制框
        m_mrCache.material.SetFloat("_Float", 0f);
    }

    public void Init(Transform parent, int total, Vector3 position)
    {
        m_traCache.parent = parent;
        m_traCache.localPosition = position;

        m_nTotalHp = total;
        m_nCurHp = total;

        //初始化血量控制框
        m_mrCache.material.SetFloat("_Float", 0f);
    }

    /// <summary>
    /// 回收至hpStack
    /// </summary>
    public override void HpRecover()
    {
        // Hiding first means the pooled bar stays invisible until Show is called again.
        Hide();
        m_mm.HpEnqueue(m_objCache);
    }
    #endregion
}
