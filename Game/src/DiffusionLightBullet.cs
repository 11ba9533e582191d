/*
 * Timed beam attack with two side margins, driven entirely by tweens. ChildAwake records the
 * margins' rest rotations and their rotations when tilted ±6.8 degrees around z. Shoot stretches
 * the object to 30 along y, widens the beam to 10 along x while tilting the margins, and holds. It
 * then shrinks the beam, returns the margins to rest, and pools the object 3.6 s after starting.
 */
using System.Collections;
using UnityEngine;

public class DiffusionLightBullet : BaseBullet
{
    public GameObject m_objBullet;
    public Transform m_traLeftMragin;
    public Transform m_traRightMragin;

    GameObject m_objLeftMragin;
    GameObject m_objRightMragin;

    Quaternion m_qLeftFrom=new Quaternion();
    Quaternion m_qRightFrom = new Quaternion();
    Quaternion m_qLeftTo = new Quaternion();
    Quaternion m_qRightTo = new Quaternion();

    protected override void ChildAwake()
    {
        m_objLeftMragin = m_traLeftMragin.gameObject;
        m_objRightMragin = m_traRightMragin.gameObject;
        m_qLeftFrom = m_traLeftMragin.localRotation;
        m_qRightFrom = m_traRightMragin.localRotation;
        // Setting euler angles and then reading localRotation turns the ±6.8 degree tilts into
        // quaternions for TweenRotation.
        m_traLeftMragin.localEulerAngles = new Vector3(0,0,-6.8f);
        m_traRightMragin.localEulerAngles = new Vector3(0, 0, 6.8f);
        m_qLeftTo = m_traLeftMragin.localRotation;
        m_qRightTo = m_traRightMragin.localRotation;
    }

    public override void Init()
    {
        // Starts the margins flat. The closing tweens later bring them back to the rotation
        // captured in ChildAwake.
        m_traLeftMragin.localEulerAngles = Vector3.zero;
        m_traRightMragin.localEulerAngles = Vector3.zero;
        StartCoroutine(Shoot());
    }        

    IEnumerator Shoot()
    {
        //子弹出现
        Vector3 to = Vector3.one;
        to.y = 30;
        TweenScale.Begin(m_objCache, 0.5f, to);
        yield return new WaitForSeconds(0.5f);
        //护盾抖动、子弹发射
        to = Vector3.one*0.1f;
        to.x = 10;
        TweenScale.Begin(m_objBullet, 1, to);
        TweenRotation.Begin(m_objLeftMragin, 1, m_qLeftTo);
        TweenRotation.Begin(m_objRightMragin, 1, m_qRightTo);
        // Waits one second past the one-second tweens, so the beam holds at full width.
        yield return new WaitForSeconds(2);
        //子弹和护盾缩放回去
        TweenScale.Begin(m_objBullet, 1, Vector3.one * 0.1f);
        TweenRotation.Begin(m_objLeftMragin, 1, m_qLeftFrom);
        TweenRotation.Begin(m_objRightMragin, 1, m_qRightFrom);
        // Waits 0.1 s beyond the tween duration so the shrink finishes before deactivation.
        yield return new WaitForSeconds(1.1f);
        Destroy();
    }

    void Destroy()
    {
        m_objCache.SetActive(false);
        // Undoes the y stretch of 30 applied by the first tween.
        m_traCache.localScale = Vector3.one;
        m_bm.EnemyBulletsRemove(m_objCache);
        m_bm.DiffusionLightBulletEnqueue(m_objCache);
    }
}
