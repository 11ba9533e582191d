/*
 * Fills a level's coin pools over several frames instead of all at once. StartInitialize launches
 * a coroutine that walks every CoinPoolStack and asks ItemManage to dequeue one pooled item per
 * recorded point, parented under this transform. Short waits inside and between stacks spread the
 * work out. Awake must have run first, because it fetches the ItemManage.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 金币池初始化组件
/// </summary>
public class CoinPoolInitialize : MonoBehaviour 
{
    /// <summary>
    /// 金币池栈，enable = false 掉
    /// </summary>
    public CoinPoolStack[] m_stacks;
    private Transform m_traCahce;

    /// <summary>
    /// itemManage的引用
    /// </summary>
    private ItemManage m_im;

    #region MonoBehavior

    private void Awake()
    {
        m_im = MainManage.GetItemManage();
        m_traCahce = transform;
    }
    #endregion

    #region 公共方法

    /// <summary>
    /// 开始Initialize Coin Pool.
    /// </summary>
    public void StartInitialize()
    {
        StartCoroutine(Initialize());
    }
    #endregion

    #region enumerator

    /// <summary>
    /// 金币池初始化
    /// </summary>
    /// <returns>The initialize.</returns>
    private IEnumerator Initialize()
    {
        int stacksLength = m_stacks.Length;
        for (int i = 0; i < stacksLength; ++i)
        {
            // Each stack's m_listItemType must hold at least as many entries as its point list,
            // because both are indexed by j.
            int coinCount = m_stacks[i].m_lsitCoinPoint.Count;
            for (int j = 0; j < coinCount; ++j)
            {
                m_im.CoinPoolDequeue(m_stacks[i].m_lsitCoinPoint[j], m_stacks[i].m_listItemType[j], m_traCahce);
                // The pause fires after j = 0, 5, 10 and so on. A stack of 12 points therefore
                // waits three times for 0.04 s, plus 0.05 s after the stack.
                if (j % 5 == 0)
                {
                    yield return new WaitForSeconds(0.04f);
                }
            }
            yield return new WaitForSeconds(0.05f);
        }
    }
    #endregion
}
