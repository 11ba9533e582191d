/*
 * Boss projectile that flies along its own up axis while a child mesh spins, and that returns
 * itself to the boss bullet pool when destroyed. OnEnable runs on every reactivation from the
 * pool, so the shared material is reassigned from the bullet manager and the spin coroutine
 * restarts each time. Destruction plays a hit effect, resets the transform under the manager, and
 * then enqueues the object.
 */
using System.Collections;
using UnityEngine;

public class BossBullet : BaseBullet
{
    public Transform m_traBullet;
    public GameObject m_objEffect;
    public MeshRenderer m_mrBullet;

    void OnEnable()
    {
        m_mrBullet.sharedMaterial = m_bm.GetBossBulleMaterial();
        StartCoroutine(RotateBullet());
    }

    IEnumerator RotateBullet()
    {
        while (true)
        {
            // Spins 500 degrees per second around the child's local up axis; scaling by deltaTime
            // keeps the rate independent of frame rate.
            m_traBullet.Rotate(Vector3.up * 500.0f * Time.deltaTime, Space.Self);
            yield return null;
        }
    }

    public override void NoEffect()
    {
        m_objEffect.SetActive(false);
    }

    protected override IEnumerator Move()
    {
        while (true)
        {
            m_traCache.Translate(m_traCache.up * Time.deltaTime * m_speed);
            yield return null;
        }
    }

    protected override void DestroyBullet()
    {
        StopCoroutine("S");
        MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position, Vector3.one, false);
        m_objCache.SetActive(false);
        m_objEffect.SetActive(true);
        // Reparenting comes before zeroing localPosition, so the bullet rests at the manager's
        // origin.
        m_traCache.parent = m_bm.GetTransform();
        m_traCache.localPosition = Vector3.zero;
        m_traCache.eulerAngles = new Vector3(90.0f, 0, 0);
        m_bm.EnemyBulletsRemove(m_objCache);
        m_traCache.parent = m_bm.GetTransform();
        m_bm.BossBulletEnqueue(m_objCache);
    }

    void BulletDestroy()
    {
        StopCoroutine("KillMySelf");
        DestroyBullet();
    }
}
