/*
 * Frog bubble that grows to double size while drifting along its negative up axis. Player bullets
 * do not pop it. Each hit refreshes a half-second shake timer, and if no shake is running, starts
 * one that swaps in the hit material. Touching the character disables the collider, sends a Damage
 * message worth 1, and destroys the bubble. Any other contact also destroys it. Destruction
 * restores the material, the small scale and the collider before pooling.
 */
using System.Collections;
using UnityEngine;

public class FrogBubbleBullet : BaseBullet
{
    public GameObject m_objBubble;
    public MeshRenderer m_mrBubble;
    public Material m_matOriginal;
    public Material m_matHit;

    float m_fShakeTime;
    bool m_bIsShake=false;
    Collider m_colliderCache;

    DamageData m_dd = new DamageData();

    protected override void ChildAwake()
    {
        m_dd.m_strType = "FrogBubbleBullet";
        m_dd.m_nDamage = 1;
        m_colliderCache = collider;
    }
    
    protected override IEnumerator Move()
    {
        TweenScale.Begin(m_objCache, 1, Vector3.one * 2);
        while (true)
        {
            m_traCache.Translate(-m_traCache.up * Time.deltaTime * m_speed);
            yield return null;
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("PlayerBullet"))
        {
            // Refreshing the timer while a shake runs extends that shake instead of starting
            // another coroutine.
            m_fShakeTime = 0.5f;
            if(!m_bIsShake)
            {
                m_bIsShake = true;
                // Coroutines cannot be started on an inactive object.
                if(m_objCache.activeSelf)
                {
                    StartCoroutine(BubbleShake());
                }
            }
            return;
        }

        if(other.CompareTag("Character"))
        {
            // The collider is switched off first, and DestroyBullet switches it back on before
            // pooling.
            m_colliderCache.enabled = false;
            other.SendMessage("Damage", m_dd, SendMessageOptions.RequireReceiver);
        }
        DestroyBullet();
    }

    IEnumerator BubbleShake()
    {
        m_mrBubble.material = m_matHit;
        while (m_fShakeTime> 0.01f)
        {
            // Starting from 0.5, the loop shakes twice: 0.5 to 0.25, then 0.25 to 0. Zero fails
            // the 0.01 test, so the shake lasts 0.5 s.
            m_fShakeTime -= 0.25f;
            iTween.ShakeScale(m_objBubble, Vector3.one * 0.2f,0.25f);
            yield return new WaitForSeconds(0.25f);
        }
        m_bIsShake = false;
        m_mrBubble.material = m_matOriginal;
    }

    protected override void DestroyBullet()
    {
        m_fShakeTime = 0;
        m_bIsShake = false;
        m_mrBubble.material = m_matOriginal;
        MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position, Vector3.one, false);
        m_traCache.parent = m_bm.GetTransform();
        m_traCache.localPosition = Vector3.zero;
        // Returned to 0.1 so the next Move's tween grows the bubble from small to 2.
        m_traCache.localScale = Vector3.one*0.1f;
        m_objCache.SetActive(false);
        m_colliderCache.enabled = true;
        m_bm.EnemyBulletsRemove(m_objCache);
        m_bm.FrogBubbleEnqueue(m_objCache);
    }

    void BulletDestroy()
    {
        StopCoroutine("KillMySelf");
        DestroyBullet();
    }
}
