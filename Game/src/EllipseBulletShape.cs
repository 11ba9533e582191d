/*
 * Builds a boss pattern only when the bullet count is 10. The emitter can first face the player,
 * then spawns eight bullets at 45° steps. The bullets get 0, +0.1 or +0.2 extra speed, so the ring
 * stretches into an oval as it flies. The emitter drifts along its up axis and slows until it
 * reaches m_v3End's height or its speed hits zero. It keeps moving after that and recovers once it
 * has no child bullets left. Follow must be set before Init to take effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// boss椭圆弹幕
/// </summary>
public class EllipseBulletShape : BaseBulletShape
{
    private bool m_bMoveFollow;

    private Vector3 m_v3End = Vector3.zero;			//结束位置

    //生成弹幕
    protected override void CreateShape()
    {
        // Any other count starts nothing, so the emitter is neither moved nor recovered.
        if (m_nBulletCount == 10)
        {
            StartCoroutine("TenEllipseShape");
        }
    }

    void Start()
    {
        // The stop height comes from GamePlayUI.ComputePoint(0, 0.3f); only its y is compared.
        m_v3End = m_gpu.ComputePoint(0, 0.3f);
    }

    /// <summary>
    /// 设置子弹对象是否跟随
    /// </summary>
    /// <param name="bMoveFollow"></子弹对象是否跟随>
    public void Follow(bool bMoveFollow)
    {
        m_bMoveFollow = bMoveFollow;
    }

    /// <summary>
    /// 十弹幕
    /// </summary>
    private IEnumerator TenEllipseShape()
    {
        //是否跟随
        if (m_bMoveFollow)
        {
            m_traCache.LookAt(m_traPlayer, m_traPlayer.forward);
        }

        // Eight bullets are spawned, independent of the count of 10 that selected this shape.
        for (int i = 0; i < 8; i++)
        {
            Transform traBullet = InitBullet(m_traCache.position, true);

            m_listTraBullets.Add(traBullet);
        }

		// Bullets at 0°/180° keep the base speed, diagonals get +0.1 and 90°/270° get +0.2; with
		// base 2 the speeds run 2, 2.1, 2.2, 2.1, so the 90°/270° pair travels farthest.
		m_listTraBullets[0].Rotate(Vector3.up * 0);
		m_listBB[0].m_speed = m_fSpeedBullet + 0;

        m_listTraBullets[1].Rotate(Vector3.up * 45);
		m_listBB[1].m_speed = m_fSpeedBullet + 0.1f;

        m_listTraBullets[2].Rotate(Vector3.up * 90);
		m_listBB[2].m_speed = m_fSpeedBullet + 0.2f;

        m_listTraBullets[3].Rotate(Vector3.up * 135);
		m_listBB[3].m_speed = m_fSpeedBullet + 0.1f;

        m_listTraBullets[4].Rotate(Vector3.up * 180);
		m_listBB[4].m_speed = m_fSpeedBullet + 0;

        m_listTraBullets[5].Rotate(Vector3.up * 225);
		m_listBB[5].m_speed = m_fSpeedBullet + 0.1f;

        m_listTraBullets[6].Rotate(Vector3.up * 270);
		m_listBB[6].m_speed = m_fSpeedBullet + 0.2f;

        m_listTraBullets[7].Rotate(Vector3.up * 315);
		m_listBB[7].m_speed = m_fSpeedBullet + 0.1f;
		
		while(m_traCache.position.y > m_v3End.y && m_fSpeedCache > 0)
		{
			// Speed falls by 1 per second, so a start speed of 1.5 ends the first phase after
			// about 1.5 s unless the height test ends it sooner.
			m_fSpeedCache -= Time.deltaTime * 1;

			m_traCache.Translate(m_traCache.up * Time.deltaTime * m_fSpeedCache);

			yield return null;
		}
		
        while (true)
        {
            //判断是否所有子弹发射结束，结束才能改变子弹对象的父对象
            if (m_traCache.childCount <= 0)
            {
				//回收
				Recover();
            }

			m_traCache.Translate(m_traCache.up * Time.deltaTime * m_fSpeedCache);

            yield return null;
        }
    }

    /// <summary>
    /// 回收
    /// </summary>
    private void Recover()
    {
		//基类回收
		BaseRecover();

		//角度重置
		m_traCache.eulerAngles = m_v3EulerAngles;

        //入队
        m_bm.EllipseBulletEnqueue(m_objCache);
    }

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>

    public override void GoddessBomb()
    {
        // Spawned bullets are reparented to the regular root so deactivating the emitter leaves
        // them in play.
        StopCoroutine("TenEllipseShape");

        for (int i = 0; i < m_listTraBullets.Count; i++)
        {
            m_listTraBullets[i].parent = m_bm.GetTransform();
        }

        Recover();
    }
}
