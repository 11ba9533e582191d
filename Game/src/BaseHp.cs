/*
 * Drives a world-space health bar from a MeshRenderer material. Damage is turned into a fill
 * fraction written to the material's "_Float" property. Awake caches the renderers and the
 * MonsterManage, so Init-style setup in subclasses and HpReduce must run after it. Update pins the
 * bar to a fixed world rotation every frame, and HpRecover hands the object back to the
 * MonsterManage HP pool.
 */
using UnityEngine;

/// <summary>
/// 生命框
/// </summary>
public class BaseHp : MonoBehaviour 
{    
    /// <summary>
    /// MonsterHp缓存
    /// </summary>
    protected Transform m_traCache;
    protected GameObject m_objCache;

    /// <summary>
    /// 总血量
    /// </summary>
    protected int m_nTotalHp = 10;

    /// <summary>
    /// 当前血量
    /// </summary>
    protected int m_nCurHp = 10;
    
    /// <summary>
    /// MonsterManage缓存
    /// </summary>
    protected MonsterManage m_mm;

    /// <summary>
    /// Transform的eulerAngles永久变量
    /// </summary>
    private Vector3 m_v3eulerAngles = new Vector3(90f, 0f, 0f);

    protected MeshRenderer m_mrCache;
    private MeshRenderer[] m_mrHp;

    #region public method

    /// <summary>
    /// 扣血
    /// </summary>
    /// <param name="nDamage">伤害值</param>
    public void HpReduce(int nDamage)
    {
        // No clamp is applied, so damage beyond the remaining HP drives m_nCurHp below zero and
        // the shader value above 1.
        m_nCurHp -= nDamage;

        // Example: total 10, current 10, damage 3 gives current 7 and fPercent 0.7, so "_Float"
        // becomes 0.3, which is the lost share of the bar.
        float fPercent = (float)m_nCurHp / (float)m_nTotalHp;

        // 血量控制框
        m_mrCache.material.SetFloat("_Float", 1f - fPercent);
    }

    /// <summary>
    /// 回收至hpStack
    /// </summary>
    public virtual void HpRecover()
    {
        m_mm.HpEnqueue(m_objCache);
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        // m_mrHp comes from GetComponentsInChildren, which includes this object's own renderer, so
        // the whole bar toggles together.
        for (int i = 0; i < m_mrHp.Length; ++i)
        {
            m_mrHp[i].enabled = true;
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        for (int i = 0; i < m_mrHp.Length; ++i)
        {
            m_mrHp[i].enabled = false;
        }
    }
    #endregion


    #region MonoBehavior

    protected virtual void Awake()
    {
        m_traCache = transform;
        m_objCache = gameObject;

        m_mm = MainManage.GetMonsterManage();
        m_mrCache = m_objCache.GetComponent<MeshRenderer>();
        // Collected once here, so renderers added to the hierarchy later are not affected by Show
        // or Hide.
        m_mrHp = m_objCache.GetComponentsInChildren<MeshRenderer>();
    }

    private void Update()
    {
        // Overwriting world rotation each frame keeps the bar facing (90, 0, 0) however its parent
        // monster turns.
        m_traCache.eulerAngles = m_v3eulerAngles;
    }
    #endregion
}
