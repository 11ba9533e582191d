/*
 * Boss laser that charges, then sweeps. Init shows an energy ball, and after one second enables
 * the collider and starts ShootLasers. ShootLasers fades the shader's "_Float" from 1 to 0 while
 * sliding the beam, then clears m_bShowEnergyBall so EnergyBallFlash hides the ball. It then moves
 * the beam at m_fSpeed until its world y falls to -11. Destruction turns the collider off at once,
 * then waits half a second before restoring the beam position, shader value and rotation and
 * returning the object to the laser pool.
 */
using System.Collections;
using UnityEngine;

public class BossLaser : BaseBullet
{
    public GameObject m_objEnergyBall;
    public Transform m_traLaser;
    public MeshRenderer m_mrLaser;
    public Collider m_colliderCache;
    public Laser m_laser;

    Vector3 m_v3OriginalPosition;
    Vector3 m_v3OriginalEulerAngles;
    float m_fSpeed = 12.0f;
    bool m_bShowEnergyBall = true;

    void Start()
    {
        m_colliderCache.enabled = false;
        // Captured once here, so every pooled reuse can put the beam back at this spot in
        // DelayDestroy.
        m_v3OriginalPosition = m_traLaser.localPosition;
        m_laser.Init(this);
    }

    public override void Init()
    {
        m_bShowEnergyBall = true;
        StartCoroutine("EnergyBallFlash");
    }

    public void SetSpeed(float speed)
    {
        m_fSpeed = speed;
    }

    IEnumerator EnergyBallFlash()
    {
        m_objEnergyBall.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        m_colliderCache.enabled = true;
        StartCoroutine(ShootLasers());
        while (m_bShowEnergyBall)
        {
            yield return null;
        }
        m_objEnergyBall.SetActive(false);
    }

    IEnumerator ShootLasers()
    {
        float display = 1.0f;
        m_mrLaser.enabled = true;
        while (display > 0)
        {
            // Fading by 4.5 per second from 1 lasts about 0.22 s (1 / 4.5). During the fade the
            // beam moves at a fixed 12 units per second rather than at m_fSpeed.
            display -= Time.deltaTime * 4.5f;
            m_traLaser.Translate(Vector3.left * Time.deltaTime * 12.0f);
            m_mrLaser.material.SetFloat("_Float", display);
            yield return null;
        }
        m_bShowEnergyBall = false;
        // The exit test uses world y, while the motion is along the laser's local left axis. The
        // loop ends only once that motion carries the beam down to -11.
        while (m_traLaser.position.y > -11)
        {
            m_traLaser.Translate(Vector3.left * Time.deltaTime * m_fSpeed);
            yield return null;
        }
        DestroyBullet();
    }

    protected override void DestroyBullet()
    {
        m_colliderCache.enabled = false;
        StartCoroutine(DelayDestroy());
    }

    IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(0.5f);
        m_traLaser.localPosition = m_v3OriginalPosition;
        m_traCache.eulerAngles = new Vector3(90.0f, 0, 0);
        m_mrLaser.material.SetFloat("_Float", 1.0f);
        m_objCache.SetActive(false);

        m_bm.EnemyBulletsRemove(m_objCache);
        m_traCache.parent = m_bm.GetTransform();
        m_bm.BossLaserEnqueue(m_objCache);
    }

    public void BulletDestroy()
    {
        // Hides the beam at once, because DelayDestroy only resets it after half a second. The
        // renderer is switched back on the next time ShootLasers runs.
        m_mrLaser.enabled = false;
        m_colliderCache.enabled = false;
        StopCoroutine("EnergyBallFlash");
        StopCoroutine("ShootLasers");
        m_objEnergyBall.SetActive(false);
        DestroyBullet();
    }

    /// <summary>
    /// A bomb goes through the same forced teardown as an external destroy.
    /// </summary>
    public override void GoddessBomb()
    {
        BulletDestroy();
    }
}
