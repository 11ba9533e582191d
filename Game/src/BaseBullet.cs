/*
 * Base behaviour for pooled bullets. Awake caches the bullet's own GameObject and Transform, the
 * game-play UI and the bullet manager, then calls the ChildAwake hook so subclasses can add setup
 * without replacing Awake. Init runs the overridable Move coroutine alongside KillMySelf, which
 * waits until the bullet leaves the UI's bullet border and then calls DestroyBullet. GoddessBomb
 * ends a bullet early and stops KillMySelf first, so DestroyBullet does not run a second time.
 * MoveS adds an S-shaped turn on top of whatever Move does.
 */
using UnityEngine;
using System.Collections;

public class BaseBullet : MonoBehaviour
{
    protected Transform m_traCache;
    protected GameObject m_objCache;
    protected GamePlayUI m_gpu;
    protected BulletManage m_bm;

    public float m_speed = 10f;
    /// <summary>
    /// Side for the S curve; S reads it once when it starts, so it must be set before that
    /// coroutine begins, as MoveS does.
    /// </summary>
    private bool m_bLeft = true;

    protected void Awake()
    {
        m_objCache = gameObject;
        m_traCache = transform;
        m_gpu = MainManage.GetGamePlayUI();
        m_bm = MainManage.GetBulletManage();
        ChildAwake();
    }

    protected virtual void ChildAwake()
    { }

    #region 无特效
    public virtual void NoEffect()
    { }
    public virtual void Init()
    {
        StartCoroutine(Move());
        // Started by name so that StopCoroutine("KillMySelf") in GoddessBomb and subclasses can
        // stop it; a coroutine started from an IEnumerator cannot be stopped by name.
        StartCoroutine("KillMySelf");
    }
    #endregion

    protected virtual IEnumerator Move()
    {
        yield return null;
    }

    #region S轨迹移动
    public void MoveS(bool bLeft)
    {
        m_bLeft = bLeft;
        StartCoroutine("S");
    }

    protected IEnumerator S()
    {
        // Worked trace for the left side (nDirection 1), in yaw degrees: -35, then 45 steps of
        // +1.5 to +32.5, then 65 steps of -1.5 to -65, then 45 steps of +1.1 to -15.5. The right
        // side mirrors every sign. The 155 steps wait at least 0.03 s each, so the curve takes
        // about 4.65 s or longer.
        int nDirection = 1;
        if (!m_bLeft)
        {
            nDirection = -1;
        }
        m_traCache.Rotate(Vector3.down * 35 * nDirection);
        float fTime = 0;
        while (fTime < 45f)
        {
            fTime += 1f;
            m_traCache.Rotate(Vector3.up * nDirection * 1.5f);
            yield return new WaitForSeconds(0.03f);
        }
        fTime = 0;
        while (fTime < 65f)
        {
            fTime += 1f;
            m_traCache.Rotate(Vector3.down * nDirection * 1.5f);
            yield return new WaitForSeconds(0.03f);
        }
        fTime = 0;
        while (fTime < 45f)
        {
            fTime += 1f;
            m_traCache.Rotate(Vector3.up * nDirection * 1.1f);
            yield return new WaitForSeconds(0.03f);
        }
        yield return null;
    }
    #endregion

    protected virtual void OnTriggerEnter(Collider other)
    {
    }

    public virtual void GoddessBomb()
    {
        StopCoroutine("KillMySelf");
        DestroyBullet();
    }

    protected virtual void DestroyBullet()
    { }

    protected virtual IEnumerator KillMySelf()
    {
        if (m_gpu != null)
        {
            // The bounds are strict and test only x and y, so a bullet exactly on the border
            // counts as outside.
            while (
                m_traCache.position.x > m_gpu.m_v3BulletBorderMin.x &&
                m_traCache.position.y > m_gpu.m_v3BulletBorderMin.y &&
                m_traCache.position.x < m_gpu.m_v3BulletBorderMax.x &&
                m_traCache.position.y < m_gpu.m_v3BulletBorderMax.y)
            {
                yield return null;
            }
        }
        else
        {
            // With no game-play UI there are no bounds to test, so the bullet is simply given one
            // second to live.
            yield return new WaitForSeconds(1f);
        }
        DestroyBullet();
    }

}
