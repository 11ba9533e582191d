/*
 * Card-shaped enemy bullet that flies along its up axis in one of two modes: a spinning card with
 * shield and tail hidden, or a still card that shows both. m_bCanDestroy gates the bomb, destroy
 * and external-destroy paths, so a card with the flag cleared survives all three. Destruction
 * plays a hit effect, resets the card's rotation and the bullet's transform, clears the spin flag
 * and pools the card.
 */
using System.Collections;
using UnityEngine;

public class CardBullet : BaseBullet
{
    public UVAnimation m_uvCard;
    public UVAnimation m_uvShield;
    public bool m_bCardRotate = false;
    public ParticleSystem m_psTail;

    Transform m_traCard;              
    GameObject m_objCard;
    GameObject m_objShield;
    GameObject m_objTail;
    public bool m_bCanDestroy = true;
    protected override void ChildAwake()
    {
        m_objCard = m_uvCard.gameObject;
        m_objShield = m_uvShield.gameObject;
        m_objTail = m_psTail.gameObject;
        m_traCard = m_objCard.transform;
    }

    public void SetBulletColor(Color color)
    {
        m_uvCard.SetUVColor(color);
        // The card keeps full alpha, while the tail and shield get the same hue at half alpha.
        color.a = 0.5f;
        m_psTail.startColor = color;
        // Clears particles already emitted in the old colour.
        m_psTail.Clear();
        m_uvShield.SetUVColor(color);
    }

    public Color GetBulletColor()
    {
        return m_uvCard.m_color;
    }
    
    protected override IEnumerator Move()
    {
        m_objShield.SetActive(!m_bCardRotate);
        m_objTail.SetActive(!m_bCardRotate);
        if (m_bCardRotate)
        {
            StartCoroutine(CardRotate());;
        }
        while (true)
        {
            m_traCache.Translate(m_traCache.up * Time.deltaTime * m_speed);
            yield return null;
        }
    }

    IEnumerator CardRotate()
    {
        while (true)
        {
            // Spins at 1000 degrees per second.
            m_traCard.Rotate(Vector3.up * Time.deltaTime * 1000);
            yield return null;
        }
    }

    public override void GoddessBomb()
    {
        if(!m_bCanDestroy)
        {
            return;
        }
        StopCoroutine("KillMySelf");
        DestroyBullet();
    }

    protected override void DestroyBullet()
    {
        if (!m_bCanDestroy)
        {
            return;
        }
        // Reset so a pooled card starts without spin unless the spawner sets the flag again before
        // Move runs.
        m_bCardRotate = false;
        // Restores the card's resting orientation after spinning.
        m_traCard.localEulerAngles = new Vector3(-90, 0, 0);
        MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position, Vector3.one, false);
        m_objCache.SetActive(false);
        m_objShield.SetActive(false);
        m_objTail.SetActive(false);
        m_traCache.localPosition = Vector3.zero;
        m_traCache.eulerAngles = new Vector3(90.0f, 0, 0);
        m_bm.EnemyBulletsRemove(m_objCache);
        m_bm.CardBulletEnqueue(m_objCache);
    }
    
    void BulletDestroy()
    {
        if (!m_bCanDestroy)
        {
            return;
        }
        StopCoroutine("KillMySelf");
        DestroyBullet();
    }
}
