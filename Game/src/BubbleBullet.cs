/*
 * Enemy bubble that grows from its prefab scale to 1, then pulses and flashes until destroyed.
 * GrowUp does the scale-up, starts Flash, and then repeats Breathe with 0.1-second pauses between
 * breaths. Destruction freezes the rigidbody, plays a hit effect and drops the bubble 50 units.
 * Recover then restores the tint and original scale after half a second and pools it.
 */
using UnityEngine;
using System.Collections;

public class BubbleBullet : BaseBullet
{
    public MeshRenderer m_mrCache;
    public Rigidbody m_rigCache;
    
    Vector3 m_v3OriginalSize = Vector3.zero;

    protected override void ChildAwake()
    {
        // Stored once so that Recover can undo both growth and breathing each time the bubble
        // returns to the pool.
        m_v3OriginalSize = m_traCache.localScale;
    }

    public override void Init()
    {
        StartCoroutine(GrowUp());
        StartCoroutine("KillMySelf");
    }

    IEnumerator GrowUp()
    {
        Vector3 size = m_traCache.localScale;
        // Grows by 1 unit per second on every axis; for example, from a scale of 0.2 this takes
        // about 0.8 s.
        while(size.x<1.0f)
        {
            size += Vector3.one * Time.deltaTime;
            m_traCache.localScale = size;
            yield return null;
        }
        StartCoroutine(Flash());
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
            yield return StartCoroutine(Breathe());
        }
    }

    IEnumerator Breathe()
    {
        Vector3 size = m_traCache.localScale;
        // At 0.5 per second, swelling from 1.0 to 1.4 and back takes about 0.8 s each way, or 1.6
        // s per breath.
        while (size.x < 1.4f)
        {
            size += Vector3.one * Time.deltaTime * 0.5f;
            m_traCache.localScale = size;
            yield return null;
        }
        while (size.x > 1.0f)
        {
            size -= Vector3.one * Time.deltaTime * 0.5f;
            m_traCache.localScale = size;
            yield return null;
        }
    }

    IEnumerator Flash()
    {
        Color color=Color.white;
        // The sign flips every step, so green and blue drop from 1 to 0.31 and then return to 1.
        // This toggles the tint between white and red every 0.1 s.
        float fTemp=0.69f;
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
            color.g -= fTemp;
            color.b -= fTemp;
            fTemp *= -1;
            m_mrCache.material.SetColor("_TintColor", color);
        }
    }

    IEnumerator SlowMove()
    {
        while (true)
        {
            m_traCache.Translate(m_traCache.up * Time.deltaTime * m_speed * 0.3f);
            yield return null;
        }
    }


    IEnumerator Recover()
    {
        yield return new WaitForSeconds(0.5f);
        m_objCache.SetActive(false);
        m_mrCache.material.SetColor("_TintColor", Color.white);
        m_traCache.localScale = m_v3OriginalSize;
        m_bm.EnemyBulletsRemove(m_objCache);
        m_traCache.parent = m_bm.GetTransform();
        m_bm.BubbleBulletEnqueue(m_objCache);
    }

    protected override void DestroyBullet()
    {
        m_rigCache.useGravity = false;
        m_rigCache.isKinematic = true;
        MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position, Vector3.one, false);
        // Drops the bubble out of view while it stays active, so Recover can still run its delay.
        Vector3 v3 = m_traCache.position;
        v3.y -= 50;
        m_traCache.position=v3;
        StartCoroutine(Recover());
    }
}
