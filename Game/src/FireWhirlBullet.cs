/*
 * Fire whirlwind that grows in and then lunges. Show plays both particle systems and ramps their
 * start sizes over one second, enabling the collider only at the end, so it cannot hit while
 * forming. Move steps 0.4 units along m_nDirection in half a second, pauses 0.1 s, then travels 20
 * units the opposite way. Destruction disables the collider, stops and clears the particles, and
 * pools the whirlwind.
 */
using UnityEngine;
using System.Collections;

public class FireWhirlBullet : BaseBullet
{
    public ParticleSystem m_psFire;
    public ParticleSystem m_psWhirl;

    Collider m_collider;
    int m_nDirection = 1;

    protected override void ChildAwake()
    {
        m_collider = collider;
    }

    public void SetDirection(int nDirection)
    {
        m_nDirection = nDirection;
    }

    public void ShowFireWhirl()
    {
        StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        m_psFire.Play();
        m_psWhirl.Play();
        float fTime = 0;
        while(fTime<1)
        {
            fTime += Time.deltaTime;
            // Ends with the fire near size 1 and the whirl near 0.5.
            m_psFire.startSize = fTime;
            m_psWhirl.startSize = fTime*0.5f;
            yield return null;
        }
        m_collider.enabled = true;
    }

    protected override IEnumerator Move()
    {
        Vector3 v3From = m_traCache.position;
        Vector3 v3To = v3From;
        // With a direction of 1 it moves 0.4 right, then 20 left, ending 19.6 left of where it
        // started.
        v3To.x += m_nDirection * 0.4f;
        float percent = 0;
        while (percent < 1)
        {
            percent += Time.deltaTime*2;
            m_traCache.position = Vector3.Lerp(v3From, v3To, percent);
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        percent = 0;
        v3From = v3To;
        v3To.x += m_nDirection * -20;
        while (percent < 1)
        {
            // At 0.4 per second, the long leg takes about 2.5 s.
            percent += Time.deltaTime*0.4f;
            m_traCache.position = Vector3.Lerp(v3From, v3To, percent);
            yield return null;
        }
    }

    protected override void DestroyBullet()
    {
        // Disabled again so the next Show enables it only after growing.
        m_collider.enabled = false;
        m_psFire.Stop();
        m_psFire.Clear();
        m_psWhirl.Stop();
        m_psWhirl.Clear();
        m_objCache.SetActive(false);
        m_traCache.localPosition = Vector3.zero;
        m_bm.EnemyBulletsRemove(m_objCache);
        m_bm.FireWhirlBulletEnqueue(m_objCache);
    }

    void BulletDestroy()
    {
        StopCoroutine("KillMySelf");
        DestroyBullet();
    }
}
