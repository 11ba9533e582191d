/*
 * Physics-driven boss bullet that keeps turning to face the point it occupied a moment earlier.
 * When destroyed, it freezes its rigidbody, plays a hit effect and drops 50 units out of view.
 * After half a second it deactivates and returns to the physics bullet pool. The player transform
 * is fetched once in ChildAwake and used as the LookAt up reference.
 */
using UnityEngine;
using System.Collections;

public class BossPhysicsBullet : BaseBullet
{
    public Rigidbody m_rigCache;

    Transform m_traPlayer;

    protected override void ChildAwake()
    {
        m_traPlayer= MainManage.GetPlayer();
    }

    public override void Init()
    {
        StartCoroutine(KillMySelf());
        StartCoroutine(RotateEffect());
    }

    protected override void DestroyBullet()
    {
        StopCoroutine("KillMySelf");
        StartCoroutine(Recover());
    }

    IEnumerator Recover()
    {
        m_rigCache.useGravity = false;
        m_rigCache.isKinematic = true;
        MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position, Vector3.one, false);
        Vector3 v3Pos = m_traCache.position;
        // Moving the bullet out of view hides it without deactivating it. Deactivating would stop
        // this coroutine before the 0.5 s wait finishes.
        v3Pos.y -= 50;
        m_traCache.position = v3Pos;
        yield return new WaitForSeconds(0.5f);
        m_objCache.SetActive(false);
        m_traCache.parent = m_bm.GetTransform();
        m_bm.EnemyBulletsRemove(m_objCache);
        m_bm.BossPhysicsBulletEnqueue(m_objCache);
    }

    IEnumerator RotateEffect()
    {
        Vector3 v3Pos=Vector3.zero;
        while(true)
        {
            v3Pos = m_traCache.position;
            yield return new WaitForSeconds(0.02f);
            // Faces the position sampled 0.02 s earlier, using the player's forward as the up
            // vector.
            m_traCache.LookAt(v3Pos,m_traPlayer.forward);
        }
    }
}
