/*
 * Pooled laser that falls at 30 units per second, is clamped to y = 10 and keeps falling toward
 * -30. Meanwhile Small narrows its width at 5 per second; once x scale is at or below 0.1, Destroy
 * resets the scale and position recorded in Start and returns the laser to the bullet manager's
 * pool. Init replaces the base Init, so KillMySelf never runs for it. Example: a width of 1
 * shrinks to 0.1 in about 0.18 s.
 */
using UnityEngine;
using System.Collections;

public class BigLaser : BaseBullet
{
    private Vector3 m_v3OriginalSize = Vector3.zero;
    private Vector3 m_v3OriginalPosition = Vector3.zero;

    void Start()
    {
        m_v3OriginalSize = m_traCache.localScale;
        m_v3OriginalPosition = m_traCache.position;
    }

    public override void Init()
    {
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        Vector3 position = m_traCache.position;
        while (position.y > 10f)
        {
            position.y -= Time.deltaTime * 30;
            m_traCache.position = position;
            yield return null;
        }
        // Snapping to exactly 10 removes the last frame's overshoot before the shrinking starts.
        position.y = 10f;
        m_traCache.position = position;
        StartCoroutine(Small());

        while (position.y > -30f)
        {
            position.y -= Time.deltaTime * 30;
            m_traCache.position = position;
            yield return null;
        }
    }

    IEnumerator Small()
    {
        Vector3 size = m_traCache.localScale;
        while (size.x > 0.1f)
        {
            size.x -= Time.deltaTime * 5f;
            m_traCache.localScale = size;
            yield return null;
        }
        Destroy();
    }

    void Destroy()
    {
        m_objCache.SetActive(false);
        m_traCache.localScale = m_v3OriginalSize;
        m_traCache.position = m_v3OriginalPosition;
        // The laser leaves the enemy-bullet list before it is pooled, then is reparented back
        // under the manager.
        m_bm.EnemyBulletsRemove(m_objCache);
        m_traCache.parent = m_bm.GetTransform();
        m_bm.BigLaserEnqueue(this.gameObject);
    }
}
