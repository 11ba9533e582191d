/*
 * Straight-flying boss bullet whose child mesh spins at 500 degrees per second. Destruction plays
 * a hit effect, resets position and rotation, and returns the bullet to the ellipse pool. The spin
 * starts inside Move, so it begins only once the bullet moves.
 */
using System.Collections;
using UnityEngine;

public class EllipseBullet : BaseBullet
{
    public Transform m_traBullet;

    IEnumerator RotateBullet()
    {
        while (true)
        {
            m_traBullet.Rotate(Vector3.up * 500.0f * Time.deltaTime, Space.Self);
            yield return null;
        }
    }

    protected override IEnumerator Move()
    {
        StartCoroutine(RotateBullet());
        while (true)
        {
            m_traCache.Translate(m_traCache.up * Time.deltaTime * m_speed);
            yield return null;
        }
    }

    protected override void DestroyBullet()
    {
        MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position, Vector3.one, false);
        m_objCache.SetActive(false);
        m_traCache.localPosition = Vector3.zero;
        // Uses the same 90 degree x reset as the other pooled boss bullets.
        m_traCache.eulerAngles = new Vector3(90.0f, 0, 0);
        m_bm.EnemyBulletsRemove(m_objCache);
        m_bm.EllipseBossBulletEnqueue(m_objCache);
    }

    void BulletDestroy()
    {
        StopCoroutine("KillMySelf");
        DestroyBullet();
    }
}
