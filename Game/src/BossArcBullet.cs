/*
 * Boss bullet that plays its sound at launch and then moves every frame until the base KillMySelf
 * border check, or a call to BulletDestroy, calls DestroyBullet. That plays a hit effect, resets
 * the pose and pools the bullet.
 */
using UnityEngine;
using System.Collections;

public class BossArcBullet : BaseBullet
{
    protected override IEnumerator Move()
    {
        MainManage.GetAudioManage().PlayBossArcBulletSound();
        while (true)
        {
            m_traCache.Translate(m_traCache.up * Time.deltaTime * m_speed);
            yield return null;
        }
    }
    protected override void DestroyBullet()
    {
        MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position, Vector3.one, false);
        m_traCache.localPosition = Vector3.zero;
        // The pose is reset before pooling, so the next launch starts from a fixed rotation.
        m_traCache.eulerAngles = new Vector3(90, 0, 0);
        m_objCache.SetActive(false);
        m_bm.EnemyBulletsRemove(m_objCache);
        m_traCache.parent = m_bm.GetTransform();
        m_bm.BossArcBulletEnqueue(m_objCache);
    }

    void BulletDestroy()
    {
        // KillMySelf is stopped first so it cannot call DestroyBullet again.
        StopCoroutine("KillMySelf");
        DestroyBullet();
    }
}
