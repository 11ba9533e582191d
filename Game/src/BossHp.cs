/// <summary>
/// Boss blood bar.
/// </summary>
public class BossHp : BaseHp
{

    #region public method

    /// <summary>
    /// 初始化血量, total 总血量.
    /// </summary>
    public void Init(int total)
    {
        // Current HP is reset to the total, so a pooled bar starts full.
        m_nTotalHp = total;
        m_nCurHp = total;

        // 初始化血量控制框
        m_mrCache.material.SetFloat("_Float", 0f);
    }
    #endregion
}
