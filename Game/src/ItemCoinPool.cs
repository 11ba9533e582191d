/*
 * Handles coins and star fragments placed by a coin pool, replacing ItemBase's drop lifecycle.
 * Each time the object is enabled it restarts a slow poll that recycles the coin once it falls
 * below the monster border. Magnet contact moves it out of the pool hierarchy before pulling it
 * toward the player. Recover deactivates it, re-parents it under the coin pool parent and enqueues
 * it immediately.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 星星碎片、金币对象池数据
/// </summary>
public class ItemCoinPool : ItemBase 
{
    /// <summary>
    /// 材质球缓存
    /// </summary>
    public MeshRenderer m_mrCache;

    #region MonoBehavior

    /// <summary>
    /// 每次调用时重置参数
    /// </summary>
    protected void OnEnable()
    {
        // OnEnable runs each time the pool reactivates the coin, so every reuse starts as new,
        // with a fresh confine poll.
        m_bNew = true;

        StartCoroutine(ConfinePosition());
    }

    protected override void MagnetEffect()
    {
        // Re-parenting to ItemManage's parent means the pull is not affected by the coin pool's
        // own transform.
        m_traCache.parent = m_im.GetParent();

        if (m_bNew)
        {
            StartCoroutine(Suck());
        }
    }

    protected override IEnumerator Recover()
    {
        // The coin is deactivated and moved back before it is enqueued, so the pool receives an
        // inactive object already in place.
        m_objCache.SetActive(false);

        m_traCache.parent = m_im.m_traCoinPoolParent;
        m_traCache.localPosition = Vector3.zero;

        m_im.CoinPoolEnqueue(m_objCache);

        yield return null;
    }

    protected override IEnumerator ConfinePosition()
    {
        // Checks every 0.1 s instead of every frame and applies no x clamp, unlike the base
        // version.
        while (m_traCache.position.y > m_gpu.m_v3MonsterBorderMin.y && m_bNew)
        {
            yield return new WaitForSeconds(0.1f);
        }

        m_bMagnet = false;
        m_bNew = false;

        StartCoroutine(Recover());
    }

    /// <summary>
    /// 金币池自转
    /// </summary>
    private IEnumerator Rotation()
    {
        // Random.Range with ints excludes the upper bound, so the spin is 140 to 159 degrees per
        // second about local up.
        int nRotationSpeed = Random.Range(140, 160);

        while (true)
        {
            m_traCache.Rotate(Vector3.up * nRotationSpeed * Time.deltaTime, Space.Self);

            yield return null;
        }
    }

    /// <summary>
    /// Unlike the base Suck, this version leaves the rigidbody's isKinematic setting alone.
    /// </summary>
    protected override IEnumerator Suck()
    {
        m_bMagnet = true;

        while (m_bCanSuck == false)
        {
            yield return null;
        }

        float fTime = 0f;

        while (m_bMagnet)
        {
            fTime += Time.deltaTime * m_fSuckSpeed;
            m_traCache.position = Vector3.Lerp(
                m_traCache.position, m_traPlayer.position, fTime);

            yield return null;
        }
    }

    #endregion
}
